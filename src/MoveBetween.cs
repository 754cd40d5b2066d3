/*
 * Moves the agent among waypoints at random, choosing a new one each time a destination is reached
 * or rejected as invalid.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Script for preset characters to move between a set of given waypoints in the scene
/// </summary>


[RequireComponent(typeof(PolyNavAgent))]
public class MoveBetween : MonoBehaviour {
	public GameObject[] wayPoints;

	private PolyNavAgent _agent;

	public PolyNavAgent agent {
		get {
			if (!_agent) {
				_agent = GetComponent<PolyNavAgent>();
			}
			return _agent;
		}
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps a disabled object from reacting to
	/// agent events.
	/// </summary>
	void OnEnable() {
		agent.OnDestinationReached += MoveRandom;
		agent.OnDestinationInvalid += MoveRandom;
	}

	void OnDisable() {
		agent.OnDestinationReached -= MoveRandom;
		agent.OnDestinationInvalid -= MoveRandom;
	}

	IEnumerator Start() {
		yield return new WaitForSeconds(1);

        // If none are assigned in the inspector, objects tagged "WayPoints" are used, and with
        // none found the agent stays put.
        if (wayPoints.Length <= 0)
        {
            Debug.LogWarning("Random Waypoints picked!!");

            wayPoints = GameObject.FindGameObjectsWithTag("WayPoints");
        }

        if (wayPoints.Length > 0) {
            MoveRandom();
        }

	}

	void MoveRandom() {
		// Random.Range with integers excludes the maximum, so the index runs from 0 to Length-1,
		// and the same waypoint can be picked twice in a row.
		agent.SetDestination( wayPoints[Random.Range(0, wayPoints.Length)].transform.position );
	}
}
