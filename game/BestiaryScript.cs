/*
 * Component with empty Update and Main that holds no state.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class BestiaryScript : MonoBehaviour
{
	public virtual void Update()
	{
	}
	
	public virtual void Main()
	{
	}
}
