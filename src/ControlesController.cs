using UnityEngine;

public class ControlesController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Escape, also raised by the Android back button, returns to the main menu.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			OnBack ();
		}
	}

	public void OnBack()
	{
		UnityManager.GetActiveUnityManager.LoadSceneMute("Menu_pizza");
	}
}
