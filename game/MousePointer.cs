/*
 * Replaces the system cursor with a texture drawn in OnGUI at the mouse position, sized relative
 * to a 1080-pixel-high reference screen.
 */
using UnityEngine;

[System.Serializable]
public class MousePointer : MonoBehaviour
{
	public Texture2D originalCursor;
	public float cursorSizeX = 55;
	public float cursorSizeY = 75;
	private bool drawCursor = true;
	/// <summary>
	/// Static, so it shows or hides the cursor for every instance, while drawCursor applies to one
	/// instance only.
	/// </summary>
	public static bool showOriginal = true;
	private float originalSizeX;
	private float originalSizeY;
	
	//Native screen Value
	private float nativeY = 1080;
	
	public virtual void  Start (){
		Screen.showCursor = false;
		originalSizeX = cursorSizeX;
		originalSizeY = cursorSizeY;
	}
	
	public virtual void  OnGUI (){
		if(showOriginal == true && drawCursor == true) {
			float scaleFactorY;
			// Example: at 720 pixels high the factor is about 0.667, so the 55 by 75 cursor draws
			// at about 36.7 by 50.
			scaleFactorY = Screen.height / nativeY;
			
			cursorSizeX = originalSizeX*scaleFactorY;
			cursorSizeY = originalSizeY*scaleFactorY;
			
			GUI.DrawTexture(new Rect(Input.mousePosition.x - cursorSizeX/2+cursorSizeX/2,Screen.height - Input.mousePosition.y - cursorSizeY/2+cursorSizeY/2,cursorSizeX,cursorSizeY),originalCursor);
		}
	}
	
	public virtual void  ShowPointer (){
		drawCursor = true;
	}
	
	public virtual void  HidePointer (){
		drawCursor = false;
	}
}
