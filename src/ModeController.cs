/*
 * Mode picker: shows the stored best pizza counts for each mode and writes Global.modo_juego,
 * which JuegoController later reads for timing and target rules.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ModeController : MonoBehaviour
{
	public Text txt_mejor_classic;
	public Text txt_mejor_new;

	private int mejor_classic;
	private int mejor_new;

	// Use this for initialization
	void Start ()
	{
		// Both scores default to 0 when no best has been saved yet.
		mejor_classic = PlayerPrefs.GetInt ("best_classic", 0);
		mejor_new = PlayerPrefs.GetInt ("best_new", 0);

		txt_mejor_classic.text = "best: " + mejor_classic + " pizzas";
		txt_mejor_new.text = "best: " + mejor_new + " pizzas";
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyUp (KeyCode.Escape)) 
		{
			OnBack ();
		}
	}

	public void OnBack()
	{
		UnityManager.GetActiveUnityManager.LoadSceneMute("Menu_pizza");
	}

	public void pulsa_classic_mode()
	{
		// Mode 1 gives a 180-second round with deliveries only.
		Global.modo_juego = 1;
		Debug.Log ("Modo clasico");
		SceneManager.LoadScene ("SeleccionMoto_pizza");
	}

	public void pulsa_new_mode()
	{
		Global.modo_juego = 2;
				Debug.Log ("Modo nuevo");
		SceneManager.LoadScene ("SeleccionMoto_pizza");
	}
}
