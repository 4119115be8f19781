/*
 * Hides the waypoint mesh at start unless traffic debug mode is on.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour {

	// Use this for initialization
	void Start () {

        if (!Traffic.Instance.debugModeWaypoint)
        {
            GetComponent<MeshRenderer>().enabled = false;
        }
	}
	
}
