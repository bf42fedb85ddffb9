/*
 * Follows one finger across frames: the constructor records the first touch and the main camera,
 * each Update stores the latest touch, marks the tracker dirty and adds to the elapsed time, and
 * Clean clears the dirty flag once the touch has been handled.
 */
using UnityEngine;

[System.Serializable]
public class TouchTracker
{
	public int				fingerId;
	public Touch			touch;
	public bool				isDirty;
	public float			totalTime = 0.0f;
	
	public Touch			firstTouch;
	
	private Transform		cube;
	private Camera			cameraC;
	
	//
	//	Constructor
	//
	public TouchTracker(Touch firstTouch)
	{
		fingerId		= firstTouch.fingerId;
		this.firstTouch	= firstTouch;
		Begin();
		Update(firstTouch);
	}
	
	//
	//	Store the touch, set the flags
	//
	public virtual void Update(Touch touch)
    {
		this.touch	= touch;
		isDirty		= true;
		// One frame's delta is added per call, and the constructor's own call counts as the first.
		totalTime	+= Time.deltaTime;
	}
	
    public virtual void Clean()
    {
        isDirty = false;
    }

    public virtual void Begin()
    {
        cameraC = Camera.main;
    }

    public virtual void End()
    {
        Vector2		positionSinceBegin;

        positionSinceBegin = touch.position - firstTouch.position;

        positionSinceBegin	/= totalTime;			// divide by time to get speed
    }
	
}
