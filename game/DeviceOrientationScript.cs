/*
 * Each frame after Update, turns the screen to whichever landscape side the device faces, leaving
 * it unchanged for portrait, flat or unknown orientations.
 */
using UnityEngine;

[System.Serializable]
public class DeviceOrientationScript : MonoBehaviour
{
	public virtual void Start () {

	}

	public virtual void Update () {

	}

	public virtual void LateUpdate()
	{
		if(Input.deviceOrientation == DeviceOrientation.LandscapeRight)
			Screen.orientation = ScreenOrientation.LandscapeRight;
		else if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
			Screen.orientation = ScreenOrientation.LandscapeLeft;
	}
}
