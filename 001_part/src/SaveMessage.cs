public class SaveMessage
{
	public int iIndex;			// Saves which message is saved
	public int iLevelNum;		// Saves what level the message was saved on
	
	public SaveMessage(int index, int levelNum)
	{
		iIndex = index;
		iLevelNum = levelNum;
	}
}
