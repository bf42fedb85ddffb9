/*
 * Declares a Unity component with three private object fields and lifecycle methods that are all
 * empty, so attaching it adds no behavior.
 */
using UnityEngine;

[System.Serializable]
public class ConversationScript : MonoBehaviour 
{
	//Private variables
	private GameObject convoText;
	private GameObject portrait;
	private GameObject ezGUI;

	//Constructor
	public ConversationScript()
	{
	}

	//Awake
	public virtual void Awake()
	{
	}

	//Start
	public virtual void Start()
	{

	}

	//OnEnable
	public virtual void OnEnable()
	{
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
