// Stands in for the Prime31 Google Play Game Services plugin (Prime31.PlayGameServices): signed out, records nothing.
namespace Prime31
{
	public static class PlayGameServices
	{
		public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
		{
		}

		public static void incrementAchievement(string achievementId, int numSteps)
		{
		}

		public static void showAchievements()
		{
		}
	}
}
