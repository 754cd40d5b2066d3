// A small working replacement for the PolyNav navigation plug-in's agent, written from the game's calls.
using UnityEngine;

/// <summary>
/// Walks its transform along paths from the scene's PolyNav2D map. The events are raised from
/// Update, never from inside SetDestination.
/// </summary>
public class PolyNavAgent : MonoBehaviour {

	public float maxSpeed = 1f;
	public float stoppingDistance = 0.05f;

	public event System.Action OnDestinationReached;
	public event System.Action OnDestinationInvalid;

	private PolyNav2D map;
	private Vector2[] path;
	private int pathIndex;
	private bool canMove = true;
	private bool destinationInvalid;
	private int lastRequest;
	private int lastAnswered;

	/// <summary>
	/// The path arrives a frame later; until then the old one is followed. An answer older than one
	/// already taken is dropped.
	/// </summary>
	public void SetDestination (Vector2 goal) {
		if (map == null) {
			map = FindObjectOfType<PolyNav2D>();
		}

		lastRequest++;
		int request = lastRequest;
		map.FindPath(transform.position, goal, (points, found) => OnPathFound(request, points, found));
	}

	public void CanMove (bool _canMove) {
		canMove = _canMove;
	}

	void OnPathFound (int request, Vector2[] points, bool found) {
		if (request <= lastAnswered) {
			return;
		}
		lastAnswered = request;

		if (found && points.Length > 0) {
			path = points;
			// The first point is where the agent stood when it asked.
			pathIndex = 1;
			destinationInvalid = false;
		} else {
			path = null;
			destinationInvalid = true;
		}
	}

	void Update () {
		if (destinationInvalid) {
			destinationInvalid = false;
			if (OnDestinationInvalid != null) {
				OnDestinationInvalid();
			}
			return;
		}

		if (!canMove || path == null) {
			return;
		}

		Vector2 position = transform.position;
		float step = maxSpeed * Time.deltaTime;
		while (step > 0f && pathIndex < path.Length) {
			float distance = Vector2.Distance(position, path[pathIndex]);
			if (distance <= step) {
				position = path[pathIndex];
				step -= distance;
				pathIndex++;
			} else {
				position += (path[pathIndex] - position) * (step / distance);
				step = 0f;
			}
		}
		transform.position = new Vector3(position.x, position.y, transform.position.z);

		if (Vector2.Distance(position, path[path.Length - 1]) <= stoppingDistance) {
			path = null;
			if (OnDestinationReached != null) {
				OnDestinationReached();
			}
		}
	}
}
