using UnityEngine;

// toggle camera control settings based upon quality setting
[System.Serializable]
public class CameraToggle : MonoBehaviour
{

	DungeonMaster gDM;
	public bool enable_iOS;	
	public bool enable_Android;	
	
	// Use this for initialization
	public virtual void Awake()
	{
	    // set my reference to the DungeonMaster script
	    GameObject go = GameObject.Find("Dungeon");
	    gDM = go.GetComponent(typeof(DungeonMaster)) as DungeonMaster;
		
		if( enable_iOS) {			
			// disable parts included in the SD
			gameObject.SetActive(false);
		}
	}

	// Update is called once per frame
	public virtual void Update()
	{
		
	}
}
