// Stands in for the Steam achievements receiver on the "Steam Manager" object: signed out, reaches no server; it keeps
// the ids it was sent.
using System.Collections.Generic;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	public List<int> sent = new List<int>();

	public void UnlockAchievement(int id)
	{
		sent.Add(id);
	}
}
