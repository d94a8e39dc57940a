/*
 * Runs one round of the pizza delivery game. Start resets the shared Global state, sets the round
 * length from Global.modo_juego, shows the chosen motorbike and the first target, and starts the
 * music. Update watches Global.pedido_realizado, which is raised outside this class. Each time it
 * is raised, Update pays the reward, updates the counters and calls establece_pedido, which hides
 * every target and activates the next one. In mode 1 every arrival is a delivery; in mode 2
 * arrivals alternate between a pickup point and a delivery.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class JuegoController : MonoBehaviour
{
	public GameObject panel_pausa;
	public GameObject quad_pizza;
	public Texture normal;	
	public GameObject moto1;
	public GameObject moto2;
	public GameObject moto3;
	public GameObject moto4;
	public Text text_extratime;
	public GameObject cuerpaso_go;

	private bool esta_cargado;
	public Text dinerito;
	private int moneyActual;

	public AudioSource musica;
	public AudioSource entregado_sound;

	public Helper helperArrow;
	public Text text_num_pizzas;

	public WheelCollider rueda_delante_a;
	public WheelCollider rueda_delante_b;

	/// <summary>
	/// Delivery targets; establece_pedido keeps at most one of them active at a time.
	/// </summary>
	public GameObject[] pedidos = new GameObject[60];

	public GameObject pizza_recoger;

	public Image pizza_pantalla;
	public Sprite ima_pizza;
	public Sprite ima_vacida;

	/// <summary>
	/// Counts targets issued in mode 2. Its parity tells pickup from delivery, both when a target
	/// is chosen and when one is reached.
	/// </summary>
	private int contador_pasadas;
	private bool es_primera_pasada = true;

	// Use this for initialization
	void Start () 
	{

		this.contador_pasadas = 0;

		inicia_modo ();
		// Money persists across rounds in PlayerPrefs under dineroFull, defaulting to 0 on first
		// run.
		moneyActual = PlayerPrefs.GetInt ("dineroFull", 0);  
		dinerito.text = moneyActual.ToString () + "$";

		// Time.timeScale is global and survives scene loads, so it is reset here in case the
		// previous scene left it at 0.
		Time.timeScale = 1;

		Global.num_pizzas = 0;

		inicia_cuerpo ();

		// Any other mode leaves Global.tiempo_juego at whatever value it already had.
		if(Global.modo_juego == 1)
		{
			Global.tiempo_juego = 180;
		}else if(Global.modo_juego == 2)
		{
			Global.tiempo_juego = 240;
		}

		Global.juego_pausado = false;
		Global.juego_completado = false;

		establece_pedido ();

		WaitMusic(0.1f);

	}



	/// <summary>
	/// A sound that is already playing is stopped first, so every call restarts it from the
	/// beginning. Nothing plays when Global.sonido is off.
	/// </summary>
	void reproduce_sonido(AudioSource soni)
	{
		if (Global.sonido) {
			if (soni.isPlaying) {
				soni.Stop ();
			}
			soni.Play ();
		}
	}

	void detiene_sonido(AudioSource soni)
	{
		if (soni.isPlaying) {
			soni.Stop ();
		}
	}


	void oculta_todos_pedidos()
	{

		pizza_recoger.SetActive (false);

		// SetActive is called on every slot, so each element of pedidos must be assigned.
		for (int i = 0; i < pedidos.Length; i++) {
			pedidos [i].SetActive (false);
		}
	}


	void establece_pedido()
	{
		oculta_todos_pedidos ();

		if (Global.modo_juego == 1) {
			// Random.Range with int bounds excludes the max, so aleatorio is 1..Length and the
			// index is 0..Length-1.
			int aleatorio = Random.Range (1,pedidos.Length + 1);
			Global.pos_pedido_act = aleatorio - 1;
			pedidos [Global.pos_pedido_act].SetActive (true);

		}else if(Global.modo_juego == 2)
		{
			// The counter is tested before it is incremented. From Start, 0 shows the pickup, 1
			// shows a random delivery, 2 the pickup again, and so on.
			if (contador_pasadas % 2 == 0) {
				pizza_recoger.SetActive (true);
				pizza_pantalla.sprite = ima_vacida;
			} else {
				pizza_recoger.SetActive (false);
				int aleatorio = Random.Range (1,pedidos.Length + 1);
				Global.pos_pedido_act = aleatorio - 1;
				pedidos [Global.pos_pedido_act].SetActive (true);
			}

			contador_pasadas++;
		}

		// Runs after the new target is activated so the arrow can find it.
		helperArrow.getNewTarget();
	}


	void inicia_cuerpo()
	{
		// Values outside 1 to 4 match no case and leave the bodies as the scene had them.
		switch (Global.moto_act) {
			case 1: 
					desactiva_todos_cuerpos ();
					moto1.SetActive (true);
					break;

			case 2: 
					desactiva_todos_cuerpos ();
					moto2.SetActive (true);
					break;

			case 3: 
					desactiva_todos_cuerpos ();
					moto3.SetActive (true);
			break;

			case 4: 
					desactiva_todos_cuerpos ();
					moto4.SetActive (true);
			break;
		}
	}


	void desactiva_todos_cuerpos()
	{
		moto1.SetActive (false);
		moto2.SetActive (false);
		moto3.SetActive (false);
		moto4.SetActive (false);
	}

	void inicia_modo()
	{
		

		if (Global.modo_juego == 1) {
			pizza_recoger.SetActive (false);
			pizza_pantalla.sprite = ima_vacida;
		} else if (Global.modo_juego == 2) {
			pizza_recoger.SetActive (true);
			pizza_pantalla.sprite = ima_vacida;		
		}
	}


	// Update is called once per frame
	void Update () 
	{

		if (Input.GetKeyUp (KeyCode.Escape)) {
			if (Global.juego_pausado == false) {
				pausa_juego ();
			} else if(Global.juego_pausado == true) {
				restaura_juego ();
			}
		}


		// The flag is cleared at once so that each arrival is handled in only one frame.
		if (Global.pedido_realizado) {
			reproduce_sonido (entregado_sound);
			Global.pedido_realizado = false;
			Global.ha_pasado_trigger = false;

			quad_pizza.GetComponent<MeshRenderer> ().material.mainTexture = normal;

			if (Global.modo_juego == 1) {
				Global.num_pizzas += 1;

				// Money is re-read from PlayerPrefs before adding, so the stored value stays the
				// source of truth.
				moneyActual = PlayerPrefs.GetInt ("dineroFull", 0);  
				moneyActual += 25;

				PlayerPrefs.SetInt ("dineroFull", moneyActual); 
				dinerito.text = moneyActual.ToString () + "$";
				

			}else if(Global.modo_juego == 2)
			{
				// By now establece_pedido has already incremented the counter, so the parity is
				// the reverse of when the target was chosen. An even count means a delivery was
				// reached: for example, counter 2 pays 25, adds 10 seconds and shows the
				// extra-time text. An odd count means the pizza was picked up, which switches the
				// HUD icon to ima_pizza.
				if (contador_pasadas % 2 == 0) {
					Global.num_pizzas += 1;

					moneyActual = PlayerPrefs.GetInt ("dineroFull", 0);  
					moneyActual += 25;

					PlayerPrefs.SetInt ("dineroFull", moneyActual); 
					dinerito.text = moneyActual.ToString () + "$";

					Global.tiempo_juego += 10;
					text_extratime.text = "EXTRA TIME !";

					Global.tiene_extratime = true;

					Wait_extra (0.5f);
				} else {
					pizza_pantalla.sprite = ima_pizza;
					text_extratime.text = string.Empty;
				}
			}




			text_num_pizzas.text = "" + Global.num_pizzas;

			establece_pedido ();
		}
	}

	public void NextCamera()
	{
		Object.FindObjectOfType<CameraSwitch>().NextCamera();
	}

	public void haz_caballito()
	{
		// Enlarging both front wheel colliders from 0.335 to 0.885 lifts the front;
		// quita_caballito restores 0.335.
		rueda_delante_a.radius = 0.885f;
		rueda_delante_b.radius = 0.885f;
	}

	public void quita_caballito()
	{
		rueda_delante_a.radius = 0.335f;
		rueda_delante_b.radius = 0.335f;
	}

	public void pausa_juego()
	{
		Global.juego_pausado = true;
		// A timeScale of 0 freezes physics and scaled coroutine waits until restaura_juego sets it
		// back to 1.
		Time.timeScale = 0;
		if (Global.sonido) {
			AudioListener.volume = 0;
		}

		if (Global.vibracion) {
			Vibration.Vibrate (100);
		}

		panel_pausa.SetActive (true);

	}

	public void restaura_juego()
	{
		Global.juego_pausado = false;
		Time.timeScale = 1;
		if (Global.sonido) {
			AudioListener.volume = 1;
		}

		panel_pausa.SetActive (false);

	}

	public void reinicia_juego()
	{
		Time.timeScale = 1;
		if (Global.sonido) {
			AudioListener.volume = 1;
		}
		// Reloading the active scene restarts the round, and Start then reinitialises the Global
		// state.
		SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);  
	}

	public void exit()
	{
		Time.timeScale = 1;
		if (Global.sonido) {
			AudioListener.volume = 1;
		}
		SceneManager.LoadSceneAsync("Inicio_pizza");  
	}


	public void Wait(float seconds)
	{
		StartCoroutine(_wait(seconds));
	}

	IEnumerator _wait(float time)
	{
		yield return new WaitForSeconds(time);
		esta_cargado = true;
	}

	public void Wait_extra(float seconds)
	{
		StartCoroutine(_wait_extra(seconds));
	}

	IEnumerator _wait_extra(float time)
	{
		// The waits total 2 seconds of scaled time, so the blinking halts while the game is
		// paused. Global.tiene_extratime is cleared only after the last step.
		yield return new WaitForSeconds(0.25f);
		text_extratime.text = string.Empty;

		yield return new WaitForSeconds(0.25f);
		text_extratime.text = "EXTRA TIME !";
		yield return new WaitForSeconds(0.5f);
		text_extratime.text = string.Empty;
		yield return new WaitForSeconds(0.25f);
		text_extratime.text = "EXTRA TIME !";
		yield return new WaitForSeconds(0.25f);
		text_extratime.text = string.Empty;

		yield return new WaitForSeconds(0.25f);
		text_extratime.text = "EXTRA TIME !";
		yield return new WaitForSeconds(0.25f);
		text_extratime.text = string.Empty;


		Global.tiene_extratime = false;
	}

	public void WaitMusic(float seconds)
	{
		StartCoroutine(_waitmusic(seconds));
	}

	IEnumerator _waitmusic(float time)
	{
		yield return new WaitForSeconds(time);
		reproduce_sonido (musica);
	}
}
