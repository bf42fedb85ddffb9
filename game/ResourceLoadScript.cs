/*
 * Logs once on wake and once on start, Awake's message always before Start's.
 */
using UnityEngine;

[System.Serializable]
public class ResourceLoadScript : MonoBehaviour {
	
	public virtual void  Awake ( ){
		Debug.Log("CUBE AWAKE()");
	}
	public virtual void  Start ( ){
		Debug.Log("CUBE START()");
	}
	public virtual void  Update ( ){
	}
	public virtual void  Main ( ){
	}
}
