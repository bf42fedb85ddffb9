/*
 * In Start, shows or hides the Complete_Text child according to a saved completion flag for this
 * challenge.
 */
using UnityEngine;




[System.Serializable]
public class ChallengeMapAdjustNameScript : MonoBehaviour
{
	
	public int levelNumSD;
	public int levelNumHD;
	public int textID;
	public int challengeMapNum;
	
	// Use this for initialization
	public virtual void Start()
	{
		// For challengeMapNum 3 the key is challengeCompleted3.
		string challengeCompleteBoolStr = "challengeCompleted" + challengeMapNum;
		bool challengeCompleted = PlayerPrefsX.GetBool(challengeCompleteBoolStr);
		Transform completeText = transform.Find("Challenge Map/Complete_Text");
		completeText.gameObject.SetActive(challengeCompleted);
	}
}
