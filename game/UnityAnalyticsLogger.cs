/*
 * Each Track method builds a payload with a fixed event name and passes it to SendEvent. The
 * payload holds a given level index, the scene loaded now, or an arena wave, and is otherwise
 * empty. SendEvent submits the payload as a custom event and logs the name with the result.
 */
using UnityEngine;
using System.Collections.Generic;

// Sends the game's analytics events (Unity Analytics custom events). Sits on "Analytics Object".
[System.Serializable]
public class UnityAnalyticsLogger : MonoBehaviour
{
	public virtual void TrackLevelComplete(int levelIndex)
	{
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("level", levelIndex);
		SendEvent("LevelComplete", eventData);
	}
	
	public virtual void TrackGameCompletedEvent()
	{
		SendEvent("GameCompleted", new Dictionary<string, object>());
	}
	
	public virtual void TrackChallengeMap()
	{
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		// Records the index of the scene loaded now, not a level passed in.
		eventData.Add("level", Application.loadedLevel);
		SendEvent("ChallengeMap", eventData);
	}
	
	public virtual void TrackArenaEvent(int wave)
	{
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("wave", wave);
		SendEvent("Arena", eventData);
	}
	
	public virtual void TrackMoreGamesEvent()
	{
		SendEvent("MoreGames", new Dictionary<string, object>());
	}
	
	public virtual void TrackFacebookJalroniaEvent()
	{
		SendEvent("FacebookJalronia", new Dictionary<string, object>());
	}
	
	public virtual void TrackFacebookDMEvent()
	{
		SendEvent("FacebookDM", new Dictionary<string, object>());
	}
	
	public virtual void TrackTwitterJalroniaEvent()
	{
		SendEvent("TwitterJalronia", new Dictionary<string, object>());
	}
	
	public virtual void TrackTwitterDMEvent()
	{
		SendEvent("TwitterDM", new Dictionary<string, object>());
	}
	
	public virtual void ProjectGreenlight()
	{
		SendEvent("ProjectGreenlight", new Dictionary<string, object>());
	}
	
	public virtual void VideoThankYou()
	{
		SendEvent("VideoThankYou", new Dictionary<string, object>());
	}
	
	/// <summary>
	/// The result is only logged; nothing is retried, and callers get nothing back.
	/// </summary>
	public virtual void SendEvent(string eventName, Dictionary<string, object> eventData)
	{
		UnityAnalytics.AnalyticsResult result = UnityAnalytics.UnityAnalytics.CustomEvent(eventName, eventData);
		Debug.Log("Analytics: " + eventName + " - " + result);
	}
}
