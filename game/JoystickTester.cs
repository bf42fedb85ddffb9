/*
 * Shows which game controllers are present and how the first one is being used. A coroutine
 * started in Awake checks the controller list every second and logs only when the count changes
 * between zero and nonzero. Start writes a numbered list of names into the joysticks text once, so
 * later plug-ins do not refresh it. OnGUI redraws the button and axis readings of controller one
 * on every GUI event.
 */
using UnityEngine;
using System.Collections;

public class JoystickTester : MonoBehaviour {
	
	public TextMesh joysticks;
	public TextMesh[] inputText;
	public TextMesh[] buttonText;
	
	/// <summary>
	/// Set once by Start to the number of names it listed.
	/// </summary>
	public int numSticks;
	
	/// <summary>
	/// True while the last check saw at least one controller; starting false makes a controller
	/// present at launch log Connected on the first check.
	/// </summary>
	bool connected = false;
	
	IEnumerator CheckForControllers(){
		while(true){
			string[] controlers = Input.GetJoystickNames();
			// Only changes between none and some are logged: going from one controller to two logs
			// nothing.
			if (!connected && controlers.Length > 0)
			{
				connected = true;
				Debug.Log("Connected");
			}
			else if (connected && controlers.Length == 0)
			{
				connected = false;
				Debug.Log("Disconnected");
			}
			// Checks once per second rather than every frame.
			yield return new WaitForSeconds(1f);
		}
		
	}
	
	void Awake(){
		StartCoroutine(CheckForControllers());
	}
	
	void Start () {
		
		int sticks = 0;
		string text = "Joysticks\n";
		Debug.Log("Found # Joysticks: " + Input.GetJoystickNames().Length);
		foreach(string name in Input.GetJoystickNames())
		{
			Debug.Log("Found Joystick: " + name);
			// Two names A and B give the text "Joysticks\n0:A\n1:B\n".
			text += sticks + ":" + name + "\n";
			sticks++;
			
		}
		
		
		joysticks.text = text;
		this.numSticks = sticks;
	}
	
	void OnGUI () {
		// Each bool prints as True or False before its button number, so held button 0 shows
		// True0. Every axis name here must exist in the Input Manager, or GetAxis throws.
		GUI.Label(new Rect(10, 10, 200, 900),
			 "HandleCursorMovement: " + Input.GetKey(KeyCode.Joystick1Button0) + "0\n" + 
			 Input.GetKey(KeyCode.Joystick1Button1) + "1\n" +
			 Input.GetKey(KeyCode.Joystick1Button2) + "2\n" +
			 Input.GetKey(KeyCode.Joystick1Button3) + "3\n" +
			 Input.GetKey(KeyCode.Joystick1Button4) + "4\n" +
			 Input.GetKey(KeyCode.Joystick1Button5) + "5\n" +
			 Input.GetKey(KeyCode.Joystick1Button6)+ "6\n" +
			 Input.GetKey(KeyCode.Joystick1Button7)+ "7\n" +
			 Input.GetKey(KeyCode.Joystick1Button8)+ "8\n" +
			 Input.GetKey(KeyCode.Joystick1Button9)+ "9\n" +
			 Input.GetKey(KeyCode.Joystick1Button10)+ "10\n" +
			 Input.GetKey(KeyCode.Joystick1Button11)+ "11\n" +
			 Input.GetKey(KeyCode.Joystick1Button12)+ "12\n" +
			 Input.GetKey(KeyCode.Joystick1Button13)+ "13\n" +
			 Input.GetKey(KeyCode.Joystick1Button14)+ "14\n" +
			 Input.GetKey(KeyCode.Joystick1Button15)+ "15\n" +
			 Input.GetKey(KeyCode.Joystick1Button16)+ "16\n" +
			 Input.GetKey(KeyCode.Joystick1Button17)+ "17\n" +
			 Input.GetKey(KeyCode.Joystick1Button18)+ "18\n" +
			 Input.GetKey(KeyCode.Joystick1Button19)+ "19\n" + 
			 " Axis 1, " + Input.GetAxis("Joy1 Axis 1") + 
			 " Axis 2, " + Input.GetAxis("Joy1 Axis 2") + "\n" +
			 " Axis 3, " + Input.GetAxis("Joy1 Axis 3") + " Axis 4, " + Input.GetAxis("Joy1 Axis 4") + "\n" + 
			 " Axis 5, " + Input.GetAxis("Joy1 Axis 5") + " Axis 6, " + Input.GetAxis("Joy1 Axis 6") + 
			 " Axis 7, " + Input.GetAxis("Joy1 Axis 7") + " Axis 8, " + Input.GetAxis("Joy1 Axis 8") + "\n" + 
			 " Axis 9, " +Input.GetAxis("Joy1 Axis 9") + " Axis 10, " + Input.GetAxis("Joy1 Axis 10") + "\n" +
			 " Axis 12, " + Input.GetAxis("Joystick Axis 12") + " Axis 13, " + Input.GetAxis("Joystick Axis 13") + "\n" +
			 
			 "Horizontal: " + Input.GetAxis("Horizontal") + ", Vertical: " + Input.GetAxis("Vertical")
			  );
		
		
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
