using UnityEngine;

public class ChocaVibra : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnCollisionEnter(Collision col)
	{
		// Only hits on objects tagged "trafico" vibrate, and only while vibration is enabled.
		if(col.gameObject.tag == "trafico")
		{
			if ( Global.vibracion) {
				Vibration.Vibrate (100);
			}
		}
	}
}
