using UnityEngine;

// Base of the Easy Save savers: each one saves and loads its own object's state
[System.Serializable]
public class ESComponent : MonoBehaviour
{
	public virtual void Awake()
	{
	}
	
	// Gathers the information to save
	public virtual void InitInfos()
	{
	}
	
	public virtual void EasySave(SaveMessage saveMessage)
	{
	}
	
	public virtual void EasyLoad(SaveMessage saveMessage)
	{
	}
	
	public virtual void Main()
	{
	}
}
