using UnityEngine;




[System.Serializable]
public class ChallengeMapScroll : MonoBehaviour
{
	public RectTransform scrollRect;
	
	public float scrollRate;
	public float initScrollPos;
	float scrollAmount;
	
	// Use this for initialization
	public virtual void Start()
	{
		Vector3 startPos = scrollRect.localPosition;
		startPos.y = initScrollPos;		// start at the start position.
		scrollRect.localPosition = startPos;
	}

	// Update is called once per frame
	public virtual void Update()
	{
	    scrollAmount = Time.deltaTime * scrollRate;
	
	    Vector3 scrollPos = scrollRect.localPosition;
	    scrollPos.y -= scrollAmount;
	    scrollRect.localPosition = scrollPos;
	}
	
	public virtual void StartOver()
	{
	}

	public virtual void OnEnable()
	{
	}
}
