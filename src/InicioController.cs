using UnityEngine;
using UnityEngine.SceneManagement;

public class InicioController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Missing keys default to 1, so sound and vibration start on before any save.
		if (PlayerPrefs.GetInt ("sonido", 1) == 1) {
			Global.sonido = true;
		} else {
			Global.sonido = false;
		}

		if (PlayerPrefs.GetInt ("vibracion", 1) == 1) {
			Global.vibracion = true;
		} else {
			Global.vibracion = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void start ()
	{
		SceneManager.LoadScene ("Menu_pizza");
	}

}
