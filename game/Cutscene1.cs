/*
 * Runs a two-camera cutscene. Start shows Camera1, sets every animation state on Camera2 to speed
 * zero so its animation stays frozen, and finds the object that PlayRayAttackAnim later uses to
 * play "Attack". The CutTo methods swap which camera is enabled.
 */
using UnityEngine;

[System.Serializable]
public class Cutscene1 : MonoBehaviour 
{
	//Public variables
	public Camera Camera1;
	public Camera Camera2;
	public string[] Conversations;
	public GameObject RayStandz;

	//Start
	public virtual void Start()
	{
		Debug.Log("Starting");
		Camera1.enabled = true;
		Camera2.enabled = false;
		#pragma warning disable 219
		AnimationState state;
		#pragma warning restore 219
		
		var Enumerator1 = (Camera2.animation).GetEnumerator();
		while (Enumerator1.MoveNext())
		{
			var temp_state = ((AnimationState)(Enumerator1.Current));
			state = temp_state;
			state.speed = 0;
		}
		// Overwrites any inspector value and becomes null if no object exists at this path, so
		// PlayRayAttackAnim then fails.
		RayStandz = GameObject.Find("Dungeon/Dynamic/Obj_1");
	}

	//Cut Camera 1
	public virtual void CutToCamera1()
	{
		Debug.Log("Hello 1?" + this.gameObject.name);
		Camera1.enabled = true;
		Camera2.enabled = false;
	}

	//Cut Camera 2
	public virtual void CutToCamera2()
	{
		Debug.Log("Hello 2? " + this.gameObject.name);
		Camera1.enabled = false;
		Camera2.enabled = true;
	}


	//Next Conversation
	public virtual void NextConversation()
	{
	}

	//Play Ray attack sequence
	public virtual void PlayRayAttackAnim()
	{
		RayStandz.animation.Play("Attack");
	}

	//Update
	public virtual void Update()
	{
	}

	//Main
	public virtual void Main()
	{
	}
}
