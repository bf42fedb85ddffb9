/*
 * Hides a UI element on platforms where it is flagged invisible. Awake sorts the runtime into one
 * platform, and OnEnable, which Unity calls after Awake, deactivates the object and its children
 * when that platform's visible flag is false.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PlatformElementToggle : MonoBehaviour
{

	public bool visibleIOS = true;
	public bool visibleAndroid = true;
	public bool visibleOuya = true;
	public bool visibleAmazon = true;
	public bool visiblePC = true;
	public bool visibleMac = true;
	public bool visibleBlackberry = true;

	private bool platformIOS = false;
	private bool platformAndroid = false;
	private bool platformOuya = false;
	private bool platformAmazon = false;
	private bool platformPC = false;
	private bool platformMac = false;
	private bool platformBlackberry = false;

	public virtual void  Awake (){
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			platformIOS = true;
		} else if(Application.platform == RuntimePlatform.Android) {
			// Android is split by device model: OUYA is checked before Amazon, and only devices
			// matching neither stay plain Android.
			platformAndroid = true;
			if(SystemInfo.deviceModel.Contains("OUYA")) {
				platformAndroid = false;
				platformOuya = true;
			} else if(SystemInfo.deviceModel.Contains("Amazon")) {
				platformAndroid = false;
				platformAmazon = true;
			}

		} else if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor) {
			platformMac = true;
		} else if(Application.platform == RuntimePlatform.BB10Player) {
			platformBlackberry = true;
		} else {
			// Anything unmatched, including the Windows editor, counts as PC, so exactly one
			// platform flag is set.
			platformPC = true;
		}
	}

	public virtual void  OnEnable (){
		if(platformIOS) {
			if(!visibleIOS)
				gameObject.SetActiveRecursively(false);
		}else if(platformAndroid) {
			if(!visibleAndroid)
				gameObject.SetActiveRecursively(false);
		}else if(platformOuya) {
			if(!visibleOuya)
				gameObject.SetActiveRecursively(false);
		} else if(platformAmazon) {
			if(!visibleAmazon)
				gameObject.SetActiveRecursively(false);
		} else if(platformPC) {
			if(!visiblePC)
				gameObject.SetActiveRecursively(false);
		} else if(platformMac) {
			if(!visibleMac)
				gameObject.SetActiveRecursively(false);
		} else if(platformBlackberry) {
			if(!visibleBlackberry)
				gameObject.SetActiveRecursively(false);
		}

		// On OUYA, the object named Button Gold is also hidden in every scene except build index
		// 0, whatever its flags say.
		if(SystemInfo.deviceModel.Contains("OUYA") && gameObject.name == "Button Gold" && Application.loadedLevel > 0) {
			Debug.Log("Disabling buy gold button");
			gameObject.SetActiveRecursively(false);
		}
	}


}
