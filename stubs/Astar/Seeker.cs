// Stand-in for the A* Pathfinding Project 2.x Seeker: searches its grid and reports the path by message the next frame.
using System.Collections;
using UnityEngine;

public class Seeker : MonoBehaviour
{
	public int grid;

	// Sends PathComplete(Vector3[]) (node centres, the start's first; empty when the end cannot be reached),
	// or PathError() when start or end is off the grid.
	public void StartPath(Vector3 start, Vector3 end)
	{
		Vector3[] path = AstarPath.active.FindPath(start, end, grid);
		StartCoroutine(Deliver(path));
	}

	IEnumerator Deliver(Vector3[] path)
	{
		yield return null;
		if (path == null) SendMessage("PathError", SendMessageOptions.DontRequireReceiver);
		else SendMessage("PathComplete", path, SendMessageOptions.DontRequireReceiver);
	}
}
