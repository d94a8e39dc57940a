// The scenes' part: builds each scene that src/ loads in code, with src/'s scripts, and gives each
// public field that a script reads an object of that scene, as the engine's inspector would.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Vehicles.Car;

/// <summary>
/// Builds each scene in code and fills it with src/'s scripts. Abre installs Construye as the scene
/// builder, loads the named scene and runs the player loop with zero elapsed time. Construye picks
/// the scripts by scene name. Script adds one script on a new object, lets a callback wire the
/// fields that need a parent, an inactive object or a given component, and then fills the rest.
/// Juego builds the game scene. Entrega and Choca then drive the bike by sending the trigger or
/// collision message straight to the objects.
/// </summary>
public static class Escenas
{
	// Loads a scene as the program's start does, and runs it to its first Start.
	public static void Abre (string escena)
	{
		// Construye must be in place before LoadScene, so the loaded scene is filled by it.
		SceneManager.builder = Construye;
		SceneManager.LoadScene (escena);
		PlayerLoop.Run (0);
	}

	static GameObject Objeto (string nombre, GameObject padre = null, bool activo = true)
	{
		GameObject g = new GameObject (nombre);
		// With no padre the null-conditional gives a null parent, so the object stays at the root.
		g.transform.parent = padre?.transform;
		g.SetActive (activo);
		return g;
	}

	// Fields set by antes keep their objects; each other empty one gets a new object named after
	// it (sprites and textures are blank placeholders).
	static T Script<T> (string nombre, Action<T> antes = null) where T : MonoBehaviour
	{
		T script = Objeto (nombre).AddComponent<T> ();
		antes?.Invoke (script);
		foreach (FieldInfo campo in typeof (T).GetFields ()) {
			Type tipo = campo.FieldType;
			// Skips fields already set by antes and fields of non-engine types such as int, string
			// or arrays.
			if (campo.GetValue (script) != null || !typeof (UnityEngine.Object).IsAssignableFrom (tipo))
				continue;
			UnityEngine.Object valor = tipo == typeof (GameObject) ? Objeto (campo.Name)
				: typeof (Component).IsAssignableFrom (tipo) ? Objeto (campo.Name).AddComponent (tipo)
				: (UnityEngine.Object)Activator.CreateInstance (tipo);
			// On a component, name renames its GameObject, so each object found by name matches
			// its field.
			valor.name = campo.Name;
			campo.SetValue (script, valor);
		}
		return script;
	}

	static void Construye (string escena)
	{
		// A scene name not listed builds nothing and leaves the scene empty.
		switch (escena) {
		case "Inicio_pizza":
			Script<InicioController> ("InicioController");
			break;
		case "Menu_pizza":
			Script<MenuPrincipalController> ("MenuPrincipalController");
			break;
		case "Ajustes_pizza":
			Script<AjustesController> ("AjustesController");
			break;
		case "Controles_pizza":
			Script<ControlesController> ("ControlesController");
			break;
		case "Modo_pizza":
			Script<ModeController> ("ModeController");
			break;
		case "SeleccionMoto_pizza":
			Script<SeleccionController> ("SeleccionController", s => {
				// emergente_unlock must exist first because it parents pregunta_precio; the popups
				// start inactive.
				s.emergente_unlock = Objeto ("emergente_unlock", null, false);
				s.pregunta_precio = Objeto ("pregunta_precio", s.emergente_unlock).AddComponent<UnityEngine.UI.Text> ();
				s.emergente_insuficiente = Objeto ("emergente_insuficiente", null, false);
				s.loading = Objeto ("loading", null, false);
			});
			break;
		case "Game_pizza":
			Juego ();
			break;
		}
	}

	static void Juego ()
	{
		GameObject moto = Objeto ("moto");
		// The Player tag is what TriggerPedido checks and what Entrega and Choca search for;
		// Entrega also needs the Collider.
		moto.tag = "Player";
		moto.AddComponent<Collider> ();
		moto.AddComponent<CarUserControl> ();
		moto.AddComponent<ChocaVibra> ();

		Helper flecha = Objeto ("flecha", moto).AddComponent<Helper> ();
		flecha.transform.localPosition = new Vector3 (0, 2, 0);
		flecha.DistanceToHide = 5;
		Objeto ("flecha_malla", flecha.gameObject).AddComponent<MeshRenderer> ();

		Script<JuegoController> ("JuegoController", j => {
			j.moto1 = Objeto ("moto1", moto);
			j.moto2 = Objeto ("moto2", moto);
			j.moto3 = Objeto ("moto3", moto);
			j.moto4 = Objeto ("moto4", moto);
			j.rueda_delante_a = Objeto ("rueda_delante_a", moto).AddComponent<WheelCollider> ();
			j.rueda_delante_b = Objeto ("rueda_delante_b", moto).AddComponent<WheelCollider> ();
			j.rueda_delante_a.radius = j.rueda_delante_b.radius = 0.335f;
			j.helperArrow = flecha;
			j.panel_pausa = Objeto ("panel_pausa", null, false);
			j.quad_pizza = Objeto ("quad_pizza");
			j.quad_pizza.AddComponent<MeshRenderer> ();
			j.pizza_recoger = Objetivo ("pizza_recoger", new Vector3 (0, 0, 20));
			Objeto ("pizza_tienda", j.pizza_recoger).AddComponent<mueve_pizza_tienda> ();
			// pedidos must already be sized by JuegoController, since Script never fills arrays;
			// e.g. i = 12 gives pedido13 at (60, 0, 90), ten per row and 30 apart.
			for (int i = 0; i < j.pedidos.Length; i++)
				j.pedidos [i] = Objetivo ("pedido" + (i + 1), new Vector3 (i % 10 * 30, 0, 60 + i / 10 * 30));
		});
		Script<TiempoController> ("TiempoController", t => t.panel_fin = Objeto ("panel_fin", null, false));

		CameraSwitch camaras = Objeto ("CameraSwitch").AddComponent<CameraSwitch> ();
		// Only Camara1 starts active, so NextCamera's index starting at 0 agrees with the shown
		// camera.
		camaras.objects = new [] { Objeto ("Camara1"), Objeto ("Camara2", null, false), Objeto ("Camara3", null, false) };

		GameObject rig = Objeto ("MobileControlRig");
		foreach (string eje in new [] { "Horizontal", "Vertical" })
			Objeto (eje, rig).AddComponent<InputAxisScrollbar> ().axis = eje;
		rig.AddComponent<MobileControlRig> ();

		GameObject ruta = Objeto ("waypoints");
		for (int i = 1; i <= 3; i++)
			Objeto ("waypoint" + i, ruta).transform.localPosition = new Vector3 (i * 10, 0, 0);
		ruta.AddComponent<DrawWaypointGizmos_Script> ();

		// The "trafico" tag gives Choca an object to hit.
		Objeto ("coche").tag = "trafico";
	}

	static GameObject Objetivo (string nombre, Vector3 posicion)
	{
		GameObject g = Objeto (nombre);
		g.tag = "Objetivo";
		g.transform.position = posicion;
		g.AddComponent<TriggerPedido> ();
		return g;
	}

	// The bike is put on the shown target and enters its trigger; false where there is none.
	public static bool Entrega ()
	{
		// With several tagged objects, FindGameObjectWithTag returns just one of them.
		GameObject moto = GameObject.FindGameObjectWithTag ("Player"), destino = GameObject.FindGameObjectWithTag ("Objetivo");
		if (!moto || !destino)
			return false;
		moto.transform.position = destino.transform.position;
		// SendMessage runs OnTriggerEnter on each script of the target, such as TriggerPedido,
		// which reads the collider's "Player" tag.
		destino.SendMessage ("OnTriggerEnter", moto.GetComponent<Collider> ());
		return true;
	}

	// The bike collides with an object of that tag; false where there is none.
	public static bool Choca (string tag)
	{
		GameObject moto = GameObject.FindGameObjectWithTag ("Player"), otro = GameObject.FindGameObjectWithTag (tag);
		if (!moto || !otro)
			return false;
		// The Collision carries only the other object; no contact data is set.
		moto.SendMessage ("OnCollisionEnter", new Collision { gameObject = otro });
		return true;
	}
}
