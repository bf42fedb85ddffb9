using UnityEngine;




[System.Serializable]
public class ChallengeMapHandler : MonoBehaviour
{
	// Use this for initialization
	public virtual void Start()
	{
	}
}
