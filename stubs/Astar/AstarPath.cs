// Stand-in for the A* Pathfinding Project 2.x AstarPath component: the grids, their nodes, and the path search.
using System.Collections.Generic;
using AstarClasses;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;

	public AstarClasses.Grid[] grids = new AstarClasses.Grid[0];

	public virtual void Awake()
	{
		active = this;
	}

	// Makes the nodes of every grid and links the walkable neighbours.
	public void Scan()
	{
		active = this;
		for (int g = 0; g < grids.Length; g++)
		{
			AstarClasses.Grid grid = grids[g];
			grid.nodes = new Node[grid.width, grid.depth];
			for (int x = 0; x < grid.width; x++)
				for (int z = 0; z < grid.depth; z++)
				{
					Node node = new Node();
					node.pos = new Int3(x, g, z);
					node.vectorPos = grid.offset + new Vector3((x + 0.5f) * grid.nodeSize, 0f, (z + 0.5f) * grid.nodeSize);
					node.walkable = grid.isWalkable == null || grid.isWalkable(node.vectorPos);
					grid.nodes[x, z] = node;
				}
			foreach (Node node in grid.nodes) RecalcNeighbours(node);
		}
	}

	// The node index of a world position in a grid, or (-1, -1, -1) when it is outside the grid.
	public static Int3 ToLocal(Vector3 position, int grid)
	{
		AstarClasses.Grid g = active.grids[grid];
		int x = Mathf.FloorToInt((position.x - g.offset.x) / g.nodeSize);
		int z = Mathf.FloorToInt((position.z - g.offset.z) / g.nodeSize);
		if (x < 0 || z < 0 || x >= g.width || z >= g.depth) return new Int3(-1, -1, -1);
		return new Int3(x, grid, z);
	}

	public static Node GetNode(Int3 pos)
	{
		if (active == null || pos.y < 0 || pos.y >= active.grids.Length) return null;
		AstarClasses.Grid g = active.grids[pos.y];
		if (g.nodes == null || pos.x < 0 || pos.z < 0 || pos.x >= g.width || pos.z >= g.depth) return null;
		return g.nodes[pos.x, pos.z];
	}

	// The node and the nodes around it, up to 1 + extra steps away in x and z.
	public Node[] GetSurroundingNodes(Node node, int extra)
	{
		List<Node> list = new List<Node>();
		int r = 1 + extra;
		for (int dx = -r; dx <= r; dx++)
			for (int dz = -r; dz <= r; dz++)
			{
				Node n = GetNode(new Int3(node.pos.x + dx, node.pos.y, node.pos.z + dz));
				if (n != null) list.Add(n);
			}
		return list.ToArray();
	}

	static readonly int[] stepX = { 1, -1, 0, 0 };
	static readonly int[] stepZ = { 0, 0, 1, -1 };

	public void RecalcNeighbours(Node node)
	{
		List<Node> list = new List<Node>();
		for (int i = 0; i < 4; i++)
		{
			Node n = GetNode(new Int3(node.pos.x + stepX[i], node.pos.y, node.pos.z + stepZ[i]));
			if (n != null && n.walkable) list.Add(n);
		}
		node.neighbours = list.ToArray();
	}

	// A* over the neighbour links from start to end; the start node need not be walkable.
	// Returns the node centres from start to end, an empty array when end cannot be reached, null when off the grid.
	public Vector3[] FindPath(Vector3 start, Vector3 end, int grid)
	{
		if (grid < 0 || grid >= grids.Length) return null;
		Int3 a = ToLocal(start, grid), b = ToLocal(end, grid);
		if (a == new Int3(-1, -1, -1) || b == new Int3(-1, -1, -1)) return null;
		Node from = GetNode(a), to = GetNode(b);
		if (from == null || to == null) return null;
		Dictionary<Node, Node> cameFrom = new Dictionary<Node, Node>();
		Dictionary<Node, int> cost = new Dictionary<Node, int>();
		List<Node> open = new List<Node>();
		HashSet<Node> closed = new HashSet<Node>();
		cost[from] = 0;
		open.Add(from);
		while (open.Count > 0)
		{
			// The open node with the lowest cost + distance estimate; the earliest added wins ties.
			int best = 0, bestF = int.MaxValue;
			for (int i = 0; i < open.Count; i++)
			{
				Node n = open[i];
				int f = cost[n] + Mathf.Abs(n.pos.x - to.pos.x) + Mathf.Abs(n.pos.z - to.pos.z);
				if (f < bestF) { bestF = f; best = i; }
			}
			Node current = open[best];
			open.RemoveAt(best);
			if (current == to)
			{
				List<Vector3> path = new List<Vector3>();
				for (Node n = to; n != from; n = cameFrom[n]) path.Add(n.vectorPos);
				path.Add(from.vectorPos);
				path.Reverse();
				return path.ToArray();
			}
			closed.Add(current);
			foreach (Node n in current.neighbours)
			{
				if (!n.walkable || closed.Contains(n)) continue;
				int c = cost[current] + 1;
				int old;
				if (cost.TryGetValue(n, out old) && old <= c) continue;
				cost[n] = c;
				cameFrom[n] = current;
				if (!open.Contains(n)) open.Add(n);
			}
		}
		return new Vector3[0];
	}
}
