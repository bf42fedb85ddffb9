/*
 * Serializable record holding a path's points, target, transform and three status flags.
 */
using UnityEngine;



[System.Serializable()]

public class CachedPath {



 public Vector3[] pathPoints;

 public Vector3 pathTarget;

 public Transform pathTransform;

 public bool pathValid;

 public bool pathBlocked;

 public bool pathOutOfRange;



}
