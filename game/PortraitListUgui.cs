using UnityEngine;

// A list of portrait or icon sprites that the HUD picks from by index
[System.Serializable]
public class PortraitListUgui : MonoBehaviour
{
	public Sprite[] portraitList;
}
