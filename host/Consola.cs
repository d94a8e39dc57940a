// The start: a console host that plays the engine's part. It opens Inicio_pizza, takes a command a
// line from standard input until its end or "quit", and after each prints what the scene shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// Reads commands until input ends or a line reads "quit". It prints the scene once at the start,
/// then again after each command that ran frames. An error in one command is printed and the loop
/// goes on.
/// </summary>
public static class Consola
{
	public static void Main ()
	{
		// Invariant culture makes float.Parse, Convert.ChangeType and the printed numbers use a
		// dot whatever the machine's locale, so "wait 0.5" means half a second everywhere.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Saved values are read before the first scene opens, so scripts that read PlayerPrefs
		// while it is built see them; Save at the end writes back to the same file.
		PlayerPrefs.Load (Path.Combine (AppContext.BaseDirectory, "PlayerPrefs.txt"));
		Escenas.Abre ("Inicio_pizza");
		Muestra ();
		string linea;
		while ((linea = Console.ReadLine ()) != null && linea.Trim () != "quit") {
			try {
				// Removing empty entries lets extra spaces pass; a blank line gives an empty
				// array, which Ejecuta turns down without running a frame.
				if (Ejecuta (linea.Split (' ', StringSplitOptions.RemoveEmptyEntries)))
					Muestra ();
			} catch (FormatException) {
				// Raised by "wait" with a missing or non-numeric value, or by a value that
				// Convert.ChangeType in Llama cannot turn into the parameter's type.
				Console.WriteLine ("not a value: " + linea);
			} catch (Exception e) {
				Console.WriteLine (e);
			}
		}
		// As the engine does on quit.
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Returns true only when the command ran. Each such command then runs at least one frame,
	/// since PlayerLoop.Run never plays fewer than one, and "wait 1" runs 50 frames of 0.02 s.
	/// </summary>
	static bool Ejecuta (string[] p)
	{
		if (p.Length == 0)
			return false;
		string orden = p [0], valor = p.Length > 1 ? p [1] : null;
		float segundos = 0;
		switch (orden) {
		case "Escape":
			// Released keys are cleared at the end of each frame, so GetKeyUp sees this release
			// only in the frame that Run plays below.
			Input.Release (KeyCode.Escape);
			break;
		case "wait":
			// The ?? "" turns a missing value into a FormatException, handled in Main, instead of
			// an ArgumentNullException.
			segundos = float.Parse (valor ?? "");
			break;
		case "deliver":
			if (!Escenas.Entrega ())
				return Dice ("nothing to deliver to here");
			break;
		case "crash":
			if (!Escenas.Choca (valor))
				return Dice ("no object tagged " + valor + " here");
			break;
		case "gizmos":
			PlayerLoop.DrawGizmos ();
			break;
		case "offline":
		case "online":
			AndroidNativeFunctions.conectado = orden == "online";
			break;
		default:
			if (!Llama (orden, valor))
				return false;
			break;
		}
		PlayerLoop.Run (segundos);
		return true;
	}

	static bool Dice (string texto)
	{
		Console.WriteLine (texto);
		return false;
	}

	// A public method of an active script, called as a button calls it: "Metodo [valor]" or
	// "Objeto.Metodo [valor]".
	static bool Llama (string orden, string valor)
	{
		string[] partes = orden.Split ('.');
		string metodo = partes.Last (), objeto = partes.Length > 1 ? partes [0] : null;
		var hallados = new List<(MonoBehaviour script, MethodInfo metodo)> ();
		foreach (MonoBehaviour s in UnityEngine.Object.FindObjectsOfType<MonoBehaviour> ()) {
			MethodInfo m = s.GetType ().GetMethod (metodo, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			// Only a public method declared on the script's own type qualifies. It must take no
			// parameter when no value was given, and exactly one otherwise. An object prefix keeps
			// only scripts on the game object of that name.
			if (m != null && m.GetParameters ().Length == (valor == null ? 0 : 1) && (objeto == null || s.gameObject.name == objeto))
				hallados.Add ((s, m));
		}
		// Zero matches and several matches are both refused without running a frame; with several,
		// the message lists Objeto.Metodo for each so one can be named.
		if (hallados.Count != 1)
			return Dice (hallados.Count == 0 ? "unknown command: " + orden + (valor == null ? "" : " " + valor)
				: metodo + " is on several objects; name one first: " + string.Join (", ", hallados.Select (h => h.script.gameObject.name + "." + metodo)));
		var (script, llamado) = hallados [0];
		// The text value is converted to the single parameter's type, so "true" reaches a bool and
		// "3" an int.
		llamado.Invoke (script, valor == null ? null : new [] { Convert.ChangeType (valor, llamado.GetParameters () [0].ParameterType) });
		return true;
	}

	static void Muestra ()
	{
		Console.WriteLine ("== " + SceneManager.GetActiveScene ().name
			+ (Time.timeScale != 1 ? ", time scale " + Time.timeScale : "")
			+ (AudioListener.volume != 1 ? ", volume " + AudioListener.volume : ""));
		// Prints one line per transform of each active object, with a part for each component type
		// recognised below; other components add nothing.
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform> ()) {
			var partes = new List<string> { t.gameObject.name };
			foreach (Component c in t.gameObject.GetComponents<Component> ()) {
				switch (c) {
				case Text texto:
					partes.Add ("\"" + texto.text + "\"");
					break;
				case Image imagen:
					partes.Add ("sprite " + imagen.sprite);
					break;
				case Button boton:
					partes.Add (boton.interactable ? "interactable" : "not interactable");
					break;
				case AudioSource sonido when sonido.isPlaying:
					partes.Add ("playing");
					break;
				case Renderer malla:
					partes.Add ((malla.enabled ? "shown" : "hidden") + (malla.material.mainTexture ? " texture " + malla.material.mainTexture : ""));
					break;
				case WheelCollider rueda:
					partes.Add ("radius " + rueda.radius);
					break;
				case CarController coche:
					partes.Add ("steering " + coche.steering + ", acceleration " + coche.acceleration);
					break;
				}
			}
			// The position is printed in world space, but only when the local offset is non-zero,
			// so a child sitting at its parent's origin shows none.
			if (!t.localPosition.Equals (new Vector3 ()))
				partes.Add ("at " + t.position);
			if (!t.rotation.eulerAngles.Equals (new Vector3 ()))
				partes.Add ("rotation " + t.rotation.eulerAngles);
			Console.WriteLine ("  " + string.Join (", ", partes));
		}
	}
}
