using System;
using UnityEngine;

[Serializable]
public class DungeonIcon : MonoBehaviour
{
    /// <summary>
    /// Not serialized by Unity, so this stays null until code assigns it.
    /// </summary>
    [NonSerialized]
    public DungeonItem gItem;
}
