// A small working replacement for the PolyNav navigation plug-in, written from the game's calls.
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scene's navigation map. The BoxCollider2Ds of its children are the obstacles; nodes stand
/// just outside their corners and are linked when they see each other.
/// </summary>
public class PolyNav2D : MonoBehaviour {

	public float inflateRadius = 0.1f;

	private List<Vector2> obstacleMin;
	private List<Vector2> obstacleMax;
	private PathNode[] graphNodes;

	/// <summary>
	/// A node of the map, as A* searches it. Links are indices into the node array.
	/// </summary>
	public class PathNode : IHeapItem<PathNode> {
		public Vector2 pos;
		public List<int> links;
		public float gCost, hCost;
		public float fCost { get { return gCost + hCost; } }
		public PathNode parent;
		public int heapIndex { get; set; }

		public PathNode (Vector2 pos) {
			this.pos = pos;
			links = new List<int>();
		}

		/// <summary>
		/// Positive when this node ranks higher: lower fCost first, then lower hCost.
		/// </summary>
		public int CompareTo (PathNode other) {
			int compare = fCost.CompareTo(other.fCost);
			if (compare == 0) {
				compare = hCost.CompareTo(other.hCost);
			}
			return -compare;
		}
	}

	/// <summary>
	/// Answers through the callback: the points from start to end and true, or an empty array and
	/// false. Every request gets its own nodes, since the search finishes a frame later.
	/// </summary>
	public void FindPath (Vector2 start, Vector2 end, System.Action<Vector2[], bool> callback) {
		if (graphNodes == null) {
			BuildGraph();
		}

		if (PointInObstacle(end)) {
			callback(new Vector2[0], false);
			return;
		}

		int count = graphNodes.Length;
		PathNode[] nodes = new PathNode[count + 2];
		for (int i = 0; i < count; i++) {
			nodes[i] = new PathNode(graphNodes[i].pos);
			nodes[i].links.AddRange(graphNodes[i].links);
		}
		PathNode startNode = new PathNode(start);
		PathNode endNode = new PathNode(end);
		nodes[count] = startNode;
		nodes[count + 1] = endNode;

		for (int i = 0; i < count; i++) {
			if (Sees(start, nodes[i].pos)) {
				startNode.links.Add(i);
				nodes[i].links.Add(count);
			}
			if (Sees(end, nodes[i].pos)) {
				endNode.links.Add(i);
				nodes[i].links.Add(count + 1);
			}
		}
		if (Sees(start, end)) {
			startNode.links.Add(count + 1);
			endNode.links.Add(count);
		}

		StartCoroutine(AStar.CalculatePath(startNode, endNode, nodes, callback));
	}

	/// <summary>
	/// Reads the obstacles from the children's BoxCollider2Ds and links the corner nodes.
	/// </summary>
	void BuildGraph () {
		obstacleMin = new List<Vector2>();
		obstacleMax = new List<Vector2>();
		foreach (BoxCollider2D box in GetComponentsInChildren<BoxCollider2D>()) {
			if (box.gameObject == gameObject) {
				continue;
			}
			Vector3 scale = box.transform.lossyScale;
			Vector2 center = (Vector2)box.transform.position + new Vector2(box.offset.x * scale.x, box.offset.y * scale.y);
			Vector2 half = new Vector2(box.size.x * Mathf.Abs(scale.x), box.size.y * Mathf.Abs(scale.y)) * 0.5f;
			obstacleMin.Add(center - half);
			obstacleMax.Add(center + half);
		}

		List<Vector2> points = new List<Vector2>();
		for (int i = 0; i < obstacleMin.Count; i++) {
			for (int corner = 0; corner < 4; corner++) {
				float sx = corner % 2 == 0 ? -1f : 1f;
				float sy = corner < 2 ? -1f : 1f;
				Vector2 point = new Vector2(
					(sx < 0 ? obstacleMin[i].x : obstacleMax[i].x) + sx * inflateRadius,
					(sy < 0 ? obstacleMin[i].y : obstacleMax[i].y) + sy * inflateRadius);
				if (!PointInObstacle(point)) {
					points.Add(point);
				}
			}
		}

		graphNodes = new PathNode[points.Count];
		for (int i = 0; i < points.Count; i++) {
			graphNodes[i] = new PathNode(points[i]);
		}
		for (int i = 0; i < graphNodes.Length; i++) {
			for (int j = i + 1; j < graphNodes.Length; j++) {
				if (Sees(graphNodes[i].pos, graphNodes[j].pos)) {
					graphNodes[i].links.Add(j);
					graphNodes[j].links.Add(i);
				}
			}
		}
	}

	bool PointInObstacle (Vector2 point) {
		for (int i = 0; i < obstacleMin.Count; i++) {
			if (point.x > obstacleMin[i].x && point.x < obstacleMax[i].x && point.y > obstacleMin[i].y && point.y < obstacleMax[i].y) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True when the segment crosses the inside of no obstacle. Touching an edge is allowed.
	/// </summary>
	bool Sees (Vector2 a, Vector2 b) {
		for (int i = 0; i < obstacleMin.Count; i++) {
			if (SegmentCrosses(a, b, obstacleMin[i], obstacleMax[i])) {
				return false;
			}
		}
		return true;
	}

	// Clips the segment against the rect (Liang-Barsky); it crosses when a piece of it is left.
	static bool SegmentCrosses (Vector2 a, Vector2 b, Vector2 min, Vector2 max) {
		Vector2 d = b - a;
		float[] p = { -d.x, d.x, -d.y, d.y };
		float[] q = { a.x - min.x, max.x - a.x, a.y - min.y, max.y - a.y };
		float tEnter = 0f;
		float tExit = 1f;
		for (int i = 0; i < 4; i++) {
			if (p[i] == 0f) {
				if (q[i] <= 0f) {
					return false;
				}
			} else {
				float t = q[i] / p[i];
				if (p[i] < 0f) {
					tEnter = Mathf.Max(tEnter, t);
				} else {
					tExit = Mathf.Min(tExit, t);
				}
			}
		}
		return tEnter < tExit;
	}
}
