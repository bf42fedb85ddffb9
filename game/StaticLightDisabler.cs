/*
 * Component holding one inspector flag, gLightsOn, which is true by default.
 */
using UnityEngine;

[System.Serializable]
public class StaticLightDisabler : MonoBehaviour
{
	public bool			gLightsOn = true;
}
