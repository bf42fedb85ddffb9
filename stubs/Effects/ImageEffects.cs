// Stand-in for the camera image effects: plain components holding the values the game sets; nothing is drawn.
using UnityEngine;

public class ColorCorrectionCurves : MonoBehaviour
{
	public float saturation = 1f;
}

public class Vignetting : MonoBehaviour
{
}
