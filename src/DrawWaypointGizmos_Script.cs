/*
 * Draws a one-unit sphere gizmo at this object and at each active descendant.
 */
using UnityEngine;

public class DrawWaypointGizmos_Script : MonoBehaviour {
	void OnDrawGizmos () {
		Transform[] arrayTransform = gameObject.GetComponentsInChildren<Transform> ();

		foreach (Transform transform in arrayTransform) {
			Gizmos.DrawSphere (transform.position, 1f);
		}
	}
}
