// Stand-in for the FingerGestures recognizers: plain components holding the message target the game sets.
using UnityEngine;

public class DragRecognizer : MonoBehaviour
{
	public GameObject EventMessageTarget;
}

public class TwistRecognizer : MonoBehaviour
{
	public GameObject EventMessageTarget;
}

public class PinchRecognizer : MonoBehaviour
{
	public GameObject EventMessageTarget;
}
