// Stands in for the Prime31 Google Play Game Services plugin (Prime31.PlayGameServices): signed out, reaches no server;
// it keeps the list of what it was sent.
using System.Collections.Generic;

namespace Prime31
{
	public static class PlayGameServices
	{
		public static readonly List<string> Sent = new List<string>();

		public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
		{
			Sent.Add("unlock " + achievementId);
		}

		public static void incrementAchievement(string achievementId, int numSteps)
		{
			Sent.Add("increment " + achievementId + " " + numSteps);
		}

		public static void showAchievements()
		{
		}
	}
}
