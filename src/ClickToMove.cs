/*
 * While the left mouse button is held, each frame sends the agent to the cursor's world position;
 * the agent is fetched once and cached.
 */
using UnityEngine;

[RequireComponent(typeof(PolyNavAgent))]
public class ClickToMove : MonoBehaviour {
    private PolyNavAgent _agent;

    public PolyNavAgent agent {
        get {
            if (!_agent) {
                _agent = GetComponent<PolyNavAgent>();
            }
            return _agent;
        }
    }

    void Update() {
        if (Input.GetMouseButton(0)) {
            agent.SetDestination( Camera.main.ScreenToWorldPoint( Input.mousePosition ) );
        }
    }
}
