/*
 * Drives the menu scenes through the static helpers of Juego: Nuevo starts from a named scene,
 * button handlers and Escape move between scenes, Frames lets a button's scene change take effect,
 * and Escena names the current scene. Button presses are always followed by Frames before Escena
 * is checked, while Escape is checked without it. Settings are followed through the Global flags,
 * the "sonido" and "vibracion" PlayerPrefs keys and the sprite names on the Ajustes buttons.
 */
using UnityEngine;
using Xunit;
using static Juego;

public class MenusTests
{
	[Fact]
	public void Inicio_reads_the_settings_and_start_opens_the_menu ()
	{
		Nuevo ("Menu_pizza");
		// Both flags are cleared first, so their being true below can only come from Inicio
		// setting them again; with nothing saved they come back on.
		Global.sonido = Global.vibracion = false;
		Escape ();
		Assert.Equal ("Inicio_pizza", Escena);
		Assert.True (Global.sonido && Global.vibracion);

		Get<InicioController> ().start ();
		Frames ();
		Assert.Equal ("Menu_pizza", Escena);
	}

	[Fact]
	public void Menu_buttons_open_their_scenes ()
	{
		Nuevo ("Menu_pizza");
		Get<MenuPrincipalController> ().OnNewGame ();
		Frames ();
		Assert.Equal ("Modo_pizza", Escena);
		Escape ();
		Get<MenuPrincipalController> ().OnSettings ();
		Frames ();
		Assert.Equal ("Ajustes_pizza", Escena);
		Escape ();
		Get<MenuPrincipalController> ().OnControls ();
		Frames ();
		Assert.Equal ("Controles_pizza", Escena);
		// Controles is left once by its back button and, further down, once by Escape, and both
		// must land on Menu.
		Get<ControlesController> ().OnBack ();
		Frames ();
		Assert.Equal ("Menu_pizza", Escena);
		Get<MenuPrincipalController> ().OnControls ();
		Frames ();
		Escape ();
		Assert.Equal ("Menu_pizza", Escena);
	}

	[Fact]
	public void Ajustes_saves_the_toggled_settings ()
	{
		Nuevo ("Ajustes_pizza");
		AjustesController ajustes = Get<AjustesController> ();
		Assert.Equal ("sonido_on", ajustes.bt_sonido.sprite.name);
		ajustes.pulsa_sonido ();
		ajustes.pulsa_vibracion ();
		Assert.Equal ("sonido_off", ajustes.bt_sonido.sprite.name);
		Assert.Equal ("vibra_off", ajustes.bt_vibracion.sprite.name);
		// salida collects the simulated device output, so a vibration shows up there as text.
		Assert.Contains ("[vibrate] 100 ms", salida.ToString ());

		ajustes.OnSave ();
		Frames ();
		Assert.Equal ("Menu_pizza", Escena);
		// The default of 1 means a 0 here proves the value was written.
		Assert.Equal (0, PlayerPrefs.GetInt ("sonido", 1));
		Assert.Equal (0, PlayerPrefs.GetInt ("vibracion", 1));
		Assert.False (Global.sonido || Global.vibracion);

		// The saved setting, not the pending one, decides whether the toggle vibrates.
		Get<MenuPrincipalController> ().OnSettings ();
		Frames ();
		Assert.Equal ("vibra_off", Get<AjustesController> ().bt_vibracion.sprite.name);
		salida.GetStringBuilder ().Clear ();
		Get<AjustesController> ().pulsa_vibracion ();
		Assert.DoesNotContain ("[vibrate]", salida.ToString ());

		// A new start reads the saved settings back.
		Global.sonido = Global.vibracion = true;
		// The flags are forced on, so finding them off after Inicio shows the value came from
		// PlayerPrefs.
		Get<AjustesController> ().OnBack ();
		Frames ();
		Escape ();
		Assert.Equal ("Inicio_pizza", Escena);
		Assert.False (Global.sonido || Global.vibracion);
	}

	[Fact]
	public void Ajustes_left_without_saving_keeps_the_settings ()
	{
		Nuevo ("Ajustes_pizza");
		Get<AjustesController> ().pulsa_sonido ();
		Escape ();
		Assert.Equal ("Menu_pizza", Escena);
		Get<MenuPrincipalController> ().OnSettings ();
		Frames ();
		Get<AjustesController> ().pulsa_vibracion ();
		Get<AjustesController> ().OnBack ();
		Frames ();
		Assert.Equal ("Menu_pizza", Escena);
		Assert.True (Global.sonido && Global.vibracion);
		// A default of -1 coming back proves neither key was ever written when leaving without
		// saving.
		Assert.Equal (-1, PlayerPrefs.GetInt ("sonido", -1));
		Assert.Equal (-1, PlayerPrefs.GetInt ("vibracion", -1));
	}

	[Fact]
	public void Modo_shows_the_bests_and_sets_the_mode ()
	{
		Nuevo ("Menu_pizza");
		// Only the new mode gets a stored best; classic has none and must show 0.
		PlayerPrefs.SetInt ("best_new", 7);
		Get<MenuPrincipalController> ().OnNewGame ();
		Frames ();
		Assert.Equal ("best: 0 pizzas", Get<ModeController> ().txt_mejor_classic.text);
		Assert.Equal ("best: 7 pizzas", Get<ModeController> ().txt_mejor_new.text);

		Get<ModeController> ().pulsa_new_mode ();
		Frames ();
		// The new mode is stored as 2 and classic as 1.
		Assert.Equal (2, Global.modo_juego);
		Assert.Equal ("SeleccionMoto_pizza", Escena);
		Escape ();
		Get<ModeController> ().pulsa_classic_mode ();
		Frames ();
		Assert.Equal (1, Global.modo_juego);
		Escape ();
		// Two Escapes step back from SeleccionMoto to Modo and then to Menu.
		Escape ();
		Assert.Equal ("Menu_pizza", Escena);
	}
}
