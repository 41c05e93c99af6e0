// Stand-in for the A* Pathfinding Project (namespace Pathfinding, the AstarPath component and
// OnVoidDelegate), written for this project from the game's calls: a flat grid graph the host builds
// (new GridGraph { width, depth, nodeSize, center } then Scan(), or the constructor that scans), nearest
// node look-up, graph updates that set the walkability and tag of the nodes inside the bounds, and
// safe updates that run at once. No paths are searched.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	// A position in millimetres, as the graph nodes keep it.
	public struct Int3
	{
		public const int Precision = 1000;
		public int x, y, z;
		public Int3(int x, int y, int z) { this.x = x; this.y = y; this.z = z; }
		public static explicit operator Vector3(Int3 p) { return new Vector3(p.x / (float)Precision, p.y / (float)Precision, p.z / (float)Precision); }
		public static explicit operator Int3(Vector3 v)
		{
			return new Int3(Mathf.RoundToInt(v.x * Precision), Mathf.RoundToInt(v.y * Precision), Mathf.RoundToInt(v.z * Precision));
		}
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public class Node
	{
		public Int3 position;
		public bool walkable = true;
		public int tags;
		internal int nodeIndex;
		public int GetNodeIndex() { return nodeIndex; }
	}

	public class NNConstraint
	{
		public bool constrainWalkability = true;
		public bool walkable = true;
		public virtual bool Suitable(Node node) { return !constrainWalkability || node.walkable == walkable; }
	}

	public struct NNInfo
	{
		public Node node;
		public NNInfo(Node node) { this.node = node; }
	}

	public class Path { }

	public class GraphUpdateObject
	{
		public Bounds bounds;
		public bool updatePhysics = true;
		public bool requiresFloodFill = true;
		public bool modifyWalkability;
		public bool setWalkability;
		public bool modifyTag;
		public int setTag;
		public GraphUpdateObject() { }
		public GraphUpdateObject(Bounds b) { bounds = b; }

		internal void Apply(Node node)
		{
			if (modifyWalkability) node.walkable = setWalkability;
			if (modifyTag) node.tags = setTag;
		}
	}

	public abstract class NavGraph
	{
		public Node[] nodes;
		public abstract void Scan();
	}

	// Nodes lie in the XZ plane at center.y, node (x, z) has index z * width + x.
	public class GridGraph : NavGraph
	{
		public int width = 10, depth = 10;
		public float nodeSize = 1f;
		public Vector3 center;
		public int[] neighbourOffsets = new int[8];

		public GridGraph() { }
		public GridGraph(int width, int depth, float nodeSize, Vector3 center)
		{
			this.width = width; this.depth = depth; this.nodeSize = nodeSize; this.center = center;
			Scan();
		}

		// Makes width * depth nodes, all walkable with tag 0.
		public override void Scan()
		{
			neighbourOffsets = new[] { -width, 1, width, -1, -width + 1, width + 1, width - 1, -width - 1 };
			nodes = new Node[width * depth];
			for (int z = 0; z < depth; z++)
				for (int x = 0; x < width; x++)
				{
					var p = new Vector3(center.x + (x - width * 0.5f + 0.5f) * nodeSize, center.y, center.z + (z - depth * 0.5f + 0.5f) * nodeSize);
					nodes[z * width + x] = new Node { position = (Int3)p, nodeIndex = z * width + x };
				}
		}
	}
}

public delegate void OnVoidDelegate();

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;
	public Pathfinding.NavGraph[] graphs = new Pathfinding.NavGraph[0];

	void Awake()
	{
		active = this;
		foreach (Pathfinding.NavGraph g in graphs)
			if (g != null && g.nodes == null) g.Scan();
	}

	void OnDestroy() { if (ReferenceEquals(active, this)) active = null; }

	IEnumerable<Pathfinding.Node> AllNodes()
	{
		foreach (Pathfinding.NavGraph g in graphs)
			if (g != null && g.nodes != null)
				foreach (Pathfinding.Node n in g.nodes)
					if (n != null) yield return n;
	}

	public Pathfinding.NNInfo GetNearest(Vector3 position, Pathfinding.NNConstraint constraint)
	{
		Pathfinding.Node best = null;
		float bestDist = float.PositiveInfinity;
		foreach (Pathfinding.Node n in AllNodes())
		{
			if (constraint != null && !constraint.Suitable(n)) continue;
			float d = ((Vector3)n.position - position).sqrMagnitude;
			if (d < bestDist) { bestDist = d; best = n; }
		}
		return new Pathfinding.NNInfo(best);
	}

	public void UpdateGraphs(Pathfinding.GraphUpdateObject ob)
	{
		foreach (Pathfinding.Node n in AllNodes())
			if (ob.bounds.Contains((Vector3)n.position)) ob.Apply(n);
	}

	// No physics is re-checked: the nodes inside are left as they are.
	public void UpdateGraphs(Bounds bounds) { UpdateGraphs(new Pathfinding.GraphUpdateObject(bounds)); }

	public static void RegisterSafeUpdate(OnVoidDelegate callback, bool threadSafe)
	{
		if (callback != null) callback();
	}
}
