/*
 * Exercises the bike selection scene: browsing with OnIzq and OnDer, unlocking bikes with money
 * held in the "dineroFull" PlayerPrefs key and per-bike "mNLock" keys, earning money from videos,
 * and the delayed start of the game. Escenas.Abre reopens the scene after prefs are changed, so
 * the new controller reads them. Locked bikes show a "b" sprite with GO disabled and the unlock
 * tap shown, while unlocked ones show an "m" sprite.
 */
using System;
using UnityEngine;
using Xunit;
using static Juego;

public class SeleccionTests
{
	/// <summary>
	/// Fetched on every use, so after a reopen it returns the new scene's controller rather than
	/// the old one.
	/// </summary>
	static SeleccionController Seleccion => Get<SeleccionController> ();

	[Fact]
	public void Browsing_wraps_and_shows_locked_bikes ()
	{
		Nuevo ("SeleccionMoto_pizza");
		Assert.Equal ("m1", Seleccion.ima.sprite.name);
		Assert.True (Seleccion.bt_go.interactable);
		Assert.False (Seleccion.tap_unlock.activeSelf);

		// Going left from bike 1 wraps to bike 4.
		Seleccion.OnIzq ();
		Assert.Equal ("b4", Seleccion.ima.sprite.name);
		Assert.False (Seleccion.bt_go.interactable);
		Assert.True (Seleccion.tap_unlock.activeSelf);
		Seleccion.OnDer ();
		// Two steps right from bike 4 pass through bike 1 to bike 2, which shows there are four
		// bikes.
		Seleccion.OnDer ();
		Assert.Equal ("b2", Seleccion.ima.sprite.name);
	}

	[Fact]
	public void Unlocking_needs_the_price_and_lasts ()
	{
		Nuevo ("SeleccionMoto_pizza");
		PlayerPrefs.SetInt ("dineroFull", 1500);
		Escenas.Abre ("SeleccionMoto_pizza");
		Seleccion.OnIzq ();
		Seleccion.OnTapUnlock ();
		Assert.Equal ("3000 $", Seleccion.pregunta_precio.text);
		// Bike 4 asks 3000 against 1500 held, so the shortfall popup appears and m4Lock keeps its
		// default of locked.
		Seleccion.OnYes ();
		Assert.True (Seleccion.emergente_insuficiente.activeSelf);
		Assert.False (Seleccion.emergente_unlock.activeSelf);
		Assert.Equal ("b4", Seleccion.ima.sprite.name);
		Assert.Equal (1, PlayerPrefs.GetInt ("m4Lock", 1));
		Seleccion.OnNo_Back ();
		Assert.False (Seleccion.emergente_insuficiente.activeSelf);

		Seleccion.OnIzq ();
		Seleccion.OnIzq ();
		Seleccion.OnTapUnlock ();
		// Bike 2 costs 1000, leaving 1500 - 1000 = 500.
		Assert.Equal ("1000 $", Seleccion.pregunta_precio.text);
		Seleccion.OnYes ();
		Assert.Equal ("m2", Seleccion.ima.sprite.name);
		Assert.True (Seleccion.bt_go.interactable);
		Assert.Equal ("money: 500$", Seleccion.dinerito.text);
		Assert.Equal (0, PlayerPrefs.GetInt ("m2Lock", 1));

		// After reopening, bike 2 still shows unlocked and the balance is still 500, so both were
		// stored.
		Escenas.Abre ("SeleccionMoto_pizza");
		Seleccion.OnDer ();
		Assert.Equal ("m2", Seleccion.ima.sprite.name);
		Assert.Equal ("money: 500$", Seleccion.dinerito.text);
	}

	[Fact]
	public void A_watched_video_pays_100 ()
	{
		Nuevo ("SeleccionMoto_pizza");
		Escenas.Abre ("SeleccionMoto_pizza");
		Frames (1.1f);
		Seleccion.OnVideo ();
		Assert.Contains ("[ad] rewarded video shown", salida.ToString ());
		// The controller of the scene that was left no longer hears the ad.
		Assert.Single (salida.ToString ().Split ('\n'), l => l.Contains ("VideoOpened event"));
		Assert.Equal ("money: 100$", Seleccion.dinerito.text);
		// The 100 is added to an empty balance of 0.
		Assert.Equal (100, PlayerPrefs.GetInt ("dineroFull", 0));
	}

	[Fact]
	public void Video_without_a_ready_video_or_a_connection ()
	{
		Nuevo ("SeleccionMoto_pizza");
		Seleccion.OnVideo ();
		// With no rewarded video ready an interstitial is shown instead, and 100 is still paid.
		Assert.Contains ("[ad] interstitial shown", salida.ToString ());
		Assert.Equal (100, PlayerPrefs.GetInt ("dineroFull", 0));

		Seleccion.HandleRewardBasedVideoStarted_v (null, EventArgs.Empty);
		// Firing the started and closed events by hand does not pay again; the display stays at
		// 100.
		Seleccion.HandleRewardBasedVideoClosed_v (null, EventArgs.Empty);
		Assert.Equal ("money: 100$", Seleccion.dinerito.text);

		AndroidNativeFunctions.conectado = false;
		Seleccion.OnVideo ();
		// Offline, only a toast appears and the balance stays 100.
		Assert.Contains ("[toast] You need internet connection", salida.ToString ());
		Assert.Equal (100, PlayerPrefs.GetInt ("dineroFull", 0));

		// Opened offline, then connected.
		Escenas.Abre ("SeleccionMoto_pizza");
		// Reconnecting after opening is enough: the next video pays, raising 100 to 200.
		AndroidNativeFunctions.conectado = true;
		Seleccion.OnVideo ();
		Assert.Equal (200, PlayerPrefs.GetInt ("dineroFull", 0));
	}

	[Fact]
	public void GO_opens_the_game_after_the_bikes_wait ()
	{
		Nuevo ("SeleccionMoto_pizza");
		PlayerPrefs.SetInt ("m2Lock", 0);
		Escenas.Abre ("SeleccionMoto_pizza");
		Seleccion.OnDer ();
		Seleccion.OnGO ();
		Assert.True (Seleccion.loading.activeSelf);
		// Bike 2 has not opened the game at 2.9 seconds but has by 3.1 seconds.
		Frames (2.9f);
		Assert.Equal ("SeleccionMoto_pizza", Escena);
		Frames (0.2f);
		Assert.Equal ("Game_pizza", Escena);
		Assert.Equal (2, Global.moto_act);
	}

	[Fact]
	public void Escape_closes_a_popup_first_and_is_ignored_while_loading ()
	{
		Nuevo ("SeleccionMoto_pizza");
		Seleccion.OnIzq ();
		Seleccion.OnTapUnlock ();
		// With the unlock popup open, Escape only closes it and the scene stays.
		Escape ();
		Assert.False (Seleccion.emergente_unlock.activeSelf);
		Assert.Equal ("SeleccionMoto_pizza", Escena);

		Seleccion.OnDer ();
		Seleccion.OnGO ();
		// Escape does nothing while loading is shown; bike 1 then opens the game within 2.1
		// seconds.
		Escape ();
		Assert.Equal ("SeleccionMoto_pizza", Escena);
		Frames (2.1f);
		Assert.Equal ("Game_pizza", Escena);
		Assert.Equal (1, Global.moto_act);

		Escenas.Abre ("SeleccionMoto_pizza");
		// With no popup open and nothing loading, Escape goes back to Modo.
		Escape ();
		Assert.Equal ("Modo_pizza", Escena);
	}
}
