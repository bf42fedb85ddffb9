using UnityEngine;

// An actor of a cutscene: the name and portrait its conversation lines show
[System.Serializable]
public class ActorInfo : MonoBehaviour
{
	public string characterName;
	public Sprite portraitUgui;
}
