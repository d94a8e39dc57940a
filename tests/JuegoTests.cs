/*
 * xUnit tests that play the pizza game through the Juego helpers. Each test starts with Nuevo,
 * which resets the shared world, sets the mode and bike, and opens a scene. The test then calls
 * the scripts' public methods, delivers through Escenas.Entrega, and advances game time with
 * Frames. It checks Global, PlayerPrefs, the scene objects and the captured console output.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Vehicles.Car;
using Xunit;
using static Juego;

public class JuegoTests
{
	/// <summary>
	/// Looked up afresh on each use, so after a scene reload it gives the new controller.
	/// </summary>
	static JuegoController Partida => Get<JuegoController> ();

	[Fact]
	public void A_run_starts_with_the_chosen_bike_money_time_and_music ()
	{
		Nuevo ("Menu_pizza", 1, 3);
		// Money is set before Game_pizza opens so the run reads 40 when it starts.
		PlayerPrefs.SetInt ("dineroFull", 40);
		Escenas.Abre ("Game_pizza");
		Assert.True (Partida.moto3.activeSelf);
		Assert.False (Partida.moto1.activeSelf || Partida.moto2.activeSelf || Partida.moto4.activeSelf);
		Assert.Equal ("40$", Partida.dinerito.text);
		Assert.Equal (180, Global.tiempo_juego, 0);
		Assert.Contains (Objetivo, Partida.pedidos);
		Assert.False (Partida.musica.isPlaying);
		// Music is silent on load and playing after 0.1 s, five frames of 0.02 s.
		Frames (0.1f);
		Assert.True (Partida.musica.isPlaying);

		Nuevo ("Game_pizza", 2);
		Assert.Equal (240, Global.tiempo_juego, 0);
		Assert.Same (Partida.pizza_recoger, Objetivo);
		Global.sonido = false;
		Partida.reinicia_juego ();
		Frames (0.2f);
		Assert.False (Partida.musica.isPlaying);
	}

	[Fact]
	public void Deliveries_pay_and_show_the_next_target ()
	{
		Nuevo ("Game_pizza");
		Entrega ();
		Assert.Equal (25, PlayerPrefs.GetInt ("dineroFull", 0));
		Assert.Equal ("1", Partida.text_num_pizzas.text);
		Assert.Single (Partida.pedidos, p => p.activeSelf);

		// In mode 2 the first target is the pizza pickup: it pays nothing and shows the pizza
		// sprite. The next delivery pays 25 and adds 10 s.
		Nuevo ("Game_pizza", 2);
		Entrega ();
		Assert.Equal (0, PlayerPrefs.GetInt ("dineroFull", 0));
		Assert.Equal ("ima_pizza", Partida.pizza_pantalla.sprite.name);
		float tiempo = Global.tiempo_juego;
		Entrega ();
		Assert.Equal (25, PlayerPrefs.GetInt ("dineroFull", 0));
		// The frame Entrega runs after delivering also takes one Step, 0.02 s, off the clock.
		Assert.Equal (tiempo + 10 - PlayerLoop.Step, Global.tiempo_juego, 3);
		Assert.Equal ("EXTRA TIME !", Partida.text_extratime.text);
		Assert.Same (Partida.pizza_recoger, Objetivo);
		Frames (2.1f);
		Assert.Equal ("", Partida.text_extratime.text);
	}

	[Fact]
	public void Every_one_of_the_60_targets_is_shown ()
	{
		Nuevo ("Game_pizza");
		var vistos = new HashSet<GameObject> { Objetivo };
		// Deliveries continue until all 60 targets have been shown; the 3000 cap keeps a failing
		// run finite.
		for (int i = 0; i < 3000 && vistos.Count < 60; i++) {
			Entrega ();
			vistos.Add (Objetivo);
		}
		Assert.Equal (60, vistos.Count);
	}

	[Fact]
	public void The_clock_ends_the_run_and_keeps_the_best ()
	{
		Nuevo ("Game_pizza");
		Entrega ();
		Entrega ();
		Partida.pausa_juego ();
		float tiempo = Global.tiempo_juego;
		Frames (5);
		Assert.Equal (tiempo, Global.tiempo_juego);
		Partida.restaura_juego ();
		// Two delivery frames (0.04 s) plus 170 s leaves about 9.96 s of the 180; ten more seconds
		// pass zero.
		Frames (170);
		Assert.False (Global.juego_completado);
		Frames (10);
		Assert.True (Global.juego_completado);
		Assert.Equal (0, Time.timeScale);
		Assert.True (Get<TiempoController> ().panel_fin.activeSelf);
		Assert.Equal ("0", Get<TiempoController> ().text_tiempo.text);
		Partida.exit ();
		Frames ();
		Assert.Equal ("Inicio_pizza", Escena);
		Escenas.Abre ("Modo_pizza");
		Assert.Equal ("best: 2 pizzas", Get<ModeController> ().txt_mejor_classic.text);

		// A second run with one delivery must not lower the stored best of 2.
		Escenas.Abre ("Game_pizza");
		Entrega ();
		Frames (181);
		Assert.True (Global.juego_completado);
		Assert.Equal (2, PlayerPrefs.GetInt ("best_classic", 0));
	}

	[Fact]
	public void Pause_holds_time_and_sound_until_resume ()
	{
		Nuevo ("Game_pizza");
		Escape ();
		Assert.Equal (0, Time.timeScale);
		Assert.Equal (0, AudioListener.volume);
		Assert.True (Partida.panel_pausa.activeSelf);
		Assert.Contains ("[vibrate] 100 ms", salida.ToString ());
		// A frame while paused keeps the music silent.
		Frames (1);
		Assert.False (Partida.musica.isPlaying);
		Escape ();
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (1, AudioListener.volume);
		Assert.False (Partida.panel_pausa.activeSelf);

		JuegoController antes = Partida;
		Partida.reinicia_juego ();
		Frames ();
		Assert.NotSame (antes, Partida);
		Assert.Equal ("Game_pizza", Escena);
		Partida.exit ();
		Frames ();
		Assert.Equal ("Inicio_pizza", Escena);
	}

	[Fact]
	public void Wheelie_and_cameras ()
	{
		Nuevo ("Game_pizza");
		// The wheelie grows both front wheels from radius 0.335 to 0.885, and quita_caballito
		// shrinks them back.
		Partida.haz_caballito ();
		Assert.Equal (0.885f, Partida.rueda_delante_a.radius);
		Assert.Equal (0.885f, Partida.rueda_delante_b.radius);
		Partida.quita_caballito ();
		Assert.Equal (0.335f, Partida.rueda_delante_a.radius);
		Assert.Equal (0.335f, Partida.rueda_delante_b.radius);

		GameObject[] camaras = Get<CameraSwitch> ().objects;
		// With three cameras, one call activates the second, and three calls wrap back to the
		// first.
		Partida.NextCamera ();
		Assert.Equal (new [] { false, true, false }, Array.ConvertAll (camaras, c => c.activeSelf));
		Partida.NextCamera ();
		Partida.NextCamera ();
		Assert.Equal (new [] { true, false, false }, Array.ConvertAll (camaras, c => c.activeSelf));
	}

	[Fact]
	public void The_arrow_turns_to_the_target_hides_near_it_and_shows_on_the_next ()
	{
		Nuevo ("Game_pizza");
		Helper flecha = Get<Helper> ();
		MeshRenderer malla = flecha.GetComponentInChildren<MeshRenderer> ();
		Frames ();
		Vector3 hacia = Objetivo.transform.position - flecha.transform.position;
		// The arrow's yaw must match atan2(x, z) in degrees toward the target, to two decimals.
		Assert.Equal (Math.Atan2 (hacia.x, hacia.z) * 180 / Math.PI, flecha.transform.rotation.eulerAngles.y, 2);

		Get<CarController> ().transform.position = Objetivo.transform.position;
		Frames ();
		Assert.False (malla.enabled);
		Entrega ();
		Assert.True (malla.enabled);
	}

	[Fact]
	public void Buttons_and_axes_reach_the_bike ()
	{
		Nuevo ("Game_pizza");
		CarUserControl mandos = Get<CarUserControl> ();
		CarController moto = Get<CarController> ();
		mandos.Throttle ();
		Frames ();
		Assert.Equal (1, moto.acceleration);
		mandos.Brake ();
		Frames ();
		Assert.Equal (-1, moto.acceleration);
		mandos.BrakeRelease ();
		mandos.Steer (true);
		Frames ();
		Assert.True (moto.steering > 0);
		mandos.SteerRelease ();

		// A handle value of 1 on the vertical bar gives acceleration 1, and 0 on the other bar
		// gives steering -1.
		foreach (InputAxisScrollbar barra in UnityEngine.Object.FindObjectsOfType<InputAxisScrollbar> ())
			barra.HandleInput (barra.axis == "Vertical" ? 1 : 0);
		Frames ();
		Assert.Equal (1, moto.acceleration);
		Assert.Equal (-1, moto.steering);
		Assert.Single (UnityEngine.Object.FindObjectsOfType<EventSystem> ());
	}

	[Fact]
	public void Only_traffic_crashes_vibrate ()
	{
		Nuevo ("Game_pizza");
		// A crash into an untagged object does not vibrate; one tagged trafico vibrates for 100 ms
		// unless vibracion is off.
		Assert.True (Escenas.Choca ("Untagged"));
		Assert.DoesNotContain ("[vibrate]", salida.ToString ());
		Assert.True (Escenas.Choca ("trafico"));
		Assert.Contains ("[vibrate] 100 ms", salida.ToString ());

		// Clearing the captured output makes the next check see only the third crash.
		salida.GetStringBuilder ().Clear ();
		Global.vibracion = false;
		Escenas.Choca ("trafico");
		Assert.DoesNotContain ("[vibrate]", salida.ToString ());
	}

	[Fact]
	public void The_shop_pizza_spins_and_waypoints_draw_gizmos ()
	{
		Nuevo ("Game_pizza", 2);
		Transform pizza = Get<mueve_pizza_tienda> ().transform;
		float antes = pizza.rotation.eulerAngles.y;
		Frames (0.2f);
		// Ten frames of 0.02 s turn the shop pizza 7 degrees.
		Assert.Equal (antes + 7, pizza.rotation.eulerAngles.y, 3);

		PlayerLoop.DrawGizmos ();
		// Four gizmo spheres of radius 1 are expected, counted in the printed lines.
		Assert.Equal (4, salida.ToString ().Split ("radius 1").Length - 1);
	}
}
