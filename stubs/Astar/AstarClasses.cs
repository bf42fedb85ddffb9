// Stand-in for the A* Pathfinding Project 2.x data classes (namespace AstarClasses): Int3, Node and the grid settings.
using UnityEngine;

namespace AstarClasses
{
	// A node's place: x and z index in its grid, y the grid's index.
	public struct Int3
	{
		public int x, y, z;

		public Int3(int x, int y, int z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static bool operator ==(Int3 a, Int3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }

		public static bool operator !=(Int3 a, Int3 b) { return !(a == b); }

		public override bool Equals(object o) { return o is Int3 && this == (Int3)o; }

		public override int GetHashCode() { return (x * 73856093) ^ (y * 19349663) ^ (z * 83492791); }

		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public class Node
	{
		public Int3 pos;
		public Vector3 vectorPos;
		public bool walkable = true;
		// The walkable nodes next to this one (4 directions), as of the last scan or RecalcNeighbours.
		public Node[] neighbours = new Node[0];
	}

	// One grid, set up by the host. Node (x, z) covers world x in offset.x + [x, x+1) * nodeSize and world z in
	// offset.z + [z, z+1) * nodeSize; its centre (vectorPos) is at height offset.y.
	[System.Serializable]
	public class Grid
	{
		public int width;
		public int depth;
		public float nodeSize = 1f;
		public Vector3 offset;
		// Asked by Scan for each node centre (the host's stand-in for the obstacle test); null means all walkable.
		public System.Predicate<Vector3> isWalkable;

		internal Node[,] nodes;
	}
}
