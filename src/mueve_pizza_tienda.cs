using UnityEngine;

public class mueve_pizza_tienda : MonoBehaviour
{
	private Transform pizza;

	// Use this for initialization
	void Start ()
	{
		pizza = gameObject.transform;	
	}
	
	// Update is called once per frame
	void Update ()
	{
		rotacion ();
	}

	void rotacion()
	{
		// Turns by a fixed 0.7 degrees each frame, so the spin speed follows the frame rate.
		pizza.Rotate (new Vector3 (0f, 0.7f, 0f));
	}

}
