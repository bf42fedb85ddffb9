// Google Play Games achievement ids
public class GPGManager
{
	/// <summary>
	/// Each field holds one achievement id string. The fields are public, static and not readonly,
	/// so any code can read or replace them at run time.
	/// </summary>
	public static string destiny_island__mushrooms = "YOUR_ACHIEVEMENT_ID_DESTINY_ISLAND";
	public static string railhead_run__mushrooms = "YOUR_ACHIEVEMENT_ID_RAILHEAD_RUN";
	public static string hunters_edge__mushrooms = "YOUR_ACHIEVEMENT_ID_HUNTERS_EDGE";
	public static string whisperwood__mushrooms = "YOUR_ACHIEVEMENT_ID_WHISPERWOOD";
	public static string talisman_of_ascension__mushrooms = "YOUR_ACHIEVEMENT_ID_TALISMAN_OF_ASCENSION";
}
