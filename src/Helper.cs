/*
 * Turns this object to face the first object tagged "Objetivo", keeping only its yaw. Its child
 * mesh is hidden once the object comes within DistanceToHide.
 */
using System.Collections;
using UnityEngine;

public class Helper : MonoBehaviour
{
	GameObject Target;
	public float DistanceToHide;
	bool Started;

	IEnumerator Start ()
	{
		// Update does nothing until this delay ends and the target has been looked up.
		yield return new WaitForSeconds (0.02f);

		Started = true;

        Target = GameObject.FindGameObjectWithTag("Objetivo");

    }

	void Update ()
	{
		if (Started) {
			// Pitch and roll are zeroed before LookAt, so any tilt LookAt adds is removed on the
			// next frame.
			Vector3 currentRot = transform.rotation.eulerAngles;
			currentRot.x = 0;
			currentRot.z = 0;

			transform.rotation = Quaternion.Euler (currentRot);

			if (Target) {
				if (Vector3.Distance (transform.position, Target.transform.position) <= DistanceToHide) {
					GetComponentInChildren<MeshRenderer> ().enabled = false;
				} else {
					transform.LookAt (Target.transform.position);
				}
			}
		}
	}

	/// <summary>
	/// A hidden mesh stays hidden until this call shows it and finds the target again.
	/// </summary>
	public void getNewTarget(){
		GetComponentInChildren<MeshRenderer> ().enabled = true;

		Target = GameObject.FindGameObjectWithTag ("Objetivo");
	}
}
