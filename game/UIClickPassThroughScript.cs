/*
 * Empty MonoBehaviour: its Start, Update and Main do nothing when attached.
 */
using UnityEngine;

[System.Serializable]
public class UIClickPassThroughScript : MonoBehaviour
{

    public UIClickPassThroughScript()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }

}
