/*
 * Finds a path between two navigation nodes with A* and hands it to a callback as points, start
 * first. Nodes are expanded from a heap into a closed set until the end node comes out, with
 * neighbours reached by index through each node's links. Path costs and parents are written onto
 * the shared node objects, and the path is read back from those parents. The whole search runs
 * before the coroutine's one yield, so the callback fires on the next resumption.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal static class AStar {

	/// <summary>
	/// Calculates the path between two nodes
	/// </summary>
	/// <returns>The path.</returns>
	/// <param name="startNode">Start node.</param>
	/// <param name="endNode">End node.</param>
	/// <param name="allNodes">All nodes.</param>
	/// <param name="callback">Callback.</param>
	public static IEnumerator CalculatePath(PolyNav2D.PathNode startNode, PolyNav2D.PathNode endNode, PolyNav2D.PathNode[] allNodes, System.Action<Vector2[], bool> callback) {
		Heap<PolyNav2D.PathNode> openList = new Heap<PolyNav2D.PathNode>(allNodes.Length);
		HashSet<PolyNav2D.PathNode> closedList = new HashSet<PolyNav2D.PathNode>();
		bool success = false;
		
		openList.Add(startNode);
		
		while(openList.Count > 0) {
			
			PolyNav2D.PathNode currentNode = openList.RemoveFirst();
			closedList.Add(currentNode);

			if(currentNode == endNode) {
				success = true;
				break;
			}
			
			// Each link is an index into allNodes.
			foreach(PolyNav2D.PathNode neighbour in currentNode.links.Select(y=> allNodes[y])) {
				if(closedList.Contains(neighbour)) continue;
				
				float costToNeighbour = currentNode.gCost + GetDistance(currentNode, neighbour);

				// A neighbour is updated when it is first seen or when this route is cheaper. Its
				// heuristic is the straight-line distance to the end node, and its parent is set
				// so RetracePath can follow the route back.
				if(costToNeighbour < neighbour.gCost || !openList.Contains(neighbour)) {
					neighbour.gCost = costToNeighbour;
					neighbour.hCost = GetDistance(neighbour, endNode);
					neighbour.parent = currentNode;
					
					if(!openList.Contains(neighbour)) {
						openList.Add(neighbour);
					}
					openList.UpdateItem(neighbour);
				}
			}
		}

        yield return null;

        if (success)
        {
            callback(RetracePath(startNode, endNode), true);
        }
        else
        {
            // On failure the callback gets an empty array and false.
            callback(new Vector2[0], false);
        }
	}
	
	static Vector2[] RetracePath(PolyNav2D.PathNode startNode, PolyNav2D.PathNode endNode) {
		List<Vector2> path = new List<Vector2>();
		PolyNav2D.PathNode currentNode = endNode;
		
		// Walks parents back from the end node. If start equals end, the result is the single
		// start point.
		while(currentNode != startNode) {
			path.Add(currentNode.pos);
			currentNode = currentNode.parent;
		}
		path.Add(startNode.pos);
		path.Reverse();
		
		return path.ToArray();
	}
	
	/// <summary>
	/// Euclidean distance, used for both the step cost and the heuristic.
	/// </summary>
	static float GetDistance(PolyNav2D.PathNode a, PolyNav2D.PathNode b) {
		return (a.pos - b.pos).magnitude;
	}
}
