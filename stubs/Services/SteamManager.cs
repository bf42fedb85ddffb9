// Stands in for the Steam achievements receiver on the "Steam Manager" object: signed out, records nothing.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	public void UnlockAchievement(int id)
	{
	}
}
