public class SaveMessage
{
	// The values of iIndex: the level's own save (DTSQ), the auto save and the user's save
	public enum SaveType {DungeonSave, AutoSave, UserSave}
	
	public int iIndex;			// Saves which message is saved
	public int iLevelNum;		// Saves what level the message was saved on
	
	public SaveMessage(int index, int levelNum)
	{
		iIndex = index;
		iLevelNum = levelNum;
	}
}
