using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the run's clock down and, at 0, ends the run and keeps the mode's best pizza count.
/// </summary>
public class TiempoController : MonoBehaviour
{
	public Text text_tiempo;
	public GameObject panel_fin;

	// Update is called once per frame
	void Update ()
	{
		if (Global.juego_completado) {
			return;
		}

		// Scaled time, so a pause (timeScale 0) holds the clock.
		Global.tiempo_juego -= Time.deltaTime;
		if (Global.tiempo_juego <= 0) {
			Global.tiempo_juego = 0;
			termina_juego ();
		}
		text_tiempo.text = "" + Mathf.CeilToInt (Global.tiempo_juego);
	}

	void termina_juego ()
	{
		Global.juego_completado = true;
		Time.timeScale = 0;

		string mejor = Global.modo_juego == 1 ? "best_classic" : "best_new";
		if (Global.num_pizzas > PlayerPrefs.GetInt (mejor, 0)) {
			PlayerPrefs.SetInt (mejor, Global.num_pizzas);
			PlayerPrefs.Save ();
		}

		panel_fin.SetActive (true);
	}
}
