using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// The engine stand-in is one static world.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

static class Juego
{
	// What the stand-ins and the scripts printed since the scene was opened.
	public static StringWriter salida;

	// A new world, as at the program's start, with the scene opened through the host's builders.
	public static void Nuevo (string escena, int modo = 1, int moto = 1)
	{
		PlayerLoop.Reset ();
		Global.sonido = Global.vibracion = true;
		Global.pedido_realizado = Global.ha_pasado_trigger = false;
		Global.modo_juego = modo;
		Global.moto_act = moto;
		CrossPlatformInputManager.SetAxis ("Horizontal", 0);
		CrossPlatformInputManager.SetAxis ("Vertical", 0);
		AndroidNativeFunctions.conectado = true;
		Console.SetOut (salida = new StringWriter ());
		Escenas.Abre (escena);
	}

	public static T Get<T> () where T : Component => UnityEngine.Object.FindObjectOfType<T> ();

	public static string Escena => SceneManager.GetActiveScene ().name;

	public static void Frames (float segundos = 0) => PlayerLoop.Run (segundos);

	public static void Escape ()
	{
		Input.Release (KeyCode.Escape);
		Frames ();
	}

	public static GameObject Objetivo => GameObject.FindGameObjectWithTag ("Objetivo");

	public static void Entrega ()
	{
		Assert.True (Escenas.Entrega ());
		Frames ();
	}
}
