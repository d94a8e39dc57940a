// Stand-in for the game engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement,
// UnityEngine.EventSystems): only the members that src/ and the host call, with a plain player
// loop (messages, fixed frames, coroutines, scene loads) in PlayerLoop. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destruido;

		public static implicit operator bool (Object o) => o != null && !o.destruido;

		public static T[] FindObjectsOfType<T> () where T : Component =>
			GameObject.todos.Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<T> ()).ToArray ();

		public static T FindObjectOfType<T> () where T : Component => FindObjectsOfType<T> ().FirstOrDefault ();

		public static void DontDestroyOnLoad (Object o) => ((o as Component)?.gameObject ?? (GameObject)o).persiste = true;

		public override string ToString () => name;
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> todos = new List<GameObject> ();
		internal readonly List<Component> componentes = new List<Component> ();
		internal bool persiste;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			todos.Add (this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T[] GetComponents<T> () where T : Component => componentes.OfType<T> ().ToArray ();

		public T AddComponent<T> () where T : Component => (T)AddComponent (typeof (T));

		public Component AddComponent (Type tipo)
		{
			foreach (RequireComponent r in tipo.GetCustomAttributes (typeof (RequireComponent), true))
				if (GetComponent (r.requerido) == null)
					AddComponent (r.requerido);
			Component c = (Component)Activator.CreateInstance (tipo);
			c.gameObject = this;
			componentes.Add (c);
			// Awake is sent as soon as the component is added, even on an inactive object, unlike
			// Unity, which waits until the object is first active.
			if (c is MonoBehaviour m) {
				PlayerLoop.Send (m, "Awake");
				if (activeInHierarchy)
					PlayerLoop.Send (m, "OnEnable");
			}
			return c;
		}

		public void SetActive (bool value)
		{
			bool antes = activeInHierarchy;
			activeSelf = value;
			if (antes != activeInHierarchy)
				Avisa (value ? "OnEnable" : "OnDisable");
		}

		internal void Avisa (string mensaje)
		{
			SendMessage (mensaje);
			foreach (Transform hijo in transform)
				if (hijo.gameObject.activeSelf)
					hijo.gameObject.Avisa (mensaje);
		}

		public void SendMessage (string methodName, object value = null)
		{
			foreach (MonoBehaviour m in componentes.OfType<MonoBehaviour> ().ToArray ())
				PlayerLoop.Send (m, methodName, value);
		}

		public Component GetComponent (Type tipo) => componentes.FirstOrDefault (tipo.IsInstanceOfType);

		public T GetComponent<T> () where T : Component => (T)GetComponent (typeof (T));

		public T GetComponentInChildren<T> () where T : Component => GetComponentsInChildren<T> ().FirstOrDefault ();

		public T[] GetComponentsInChildren<T> () where T : Component
		{
			if (!activeInHierarchy)
				return new T[0];
			return componentes.OfType<T> ().Concat (transform.hijos.SelectMany (h => h.gameObject.GetComponentsInChildren<T> ())).ToArray ();
		}

		public static GameObject FindGameObjectWithTag (string tag) => todos.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
		public T GetComponentInChildren<T> () where T : Component => gameObject.GetComponentInChildren<T> ();
	}

	public class MonoBehaviour : Component
	{
		internal bool iniciado;

		public void StartCoroutine (IEnumerator routine) => PlayerLoop.Corrutina (this, routine);

		public static void print (object message) => Debug.Log (message);
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> hijos = new List<Transform> ();
		Transform padre;
		public Vector3 localPosition;
		public Quaternion rotation;

		public Transform parent {
			get => padre;
			set {
				padre?.hijos.Remove (this);
				padre = value;
				value?.hijos.Add (this);
			}
		}

		// Children follow their parent's position; rotations stay each object's own.
		public Vector3 position {
			get => padre == null ? localPosition : padre.position + localPosition;
			set => localPosition = padre == null ? value : value - padre.position;
		}

		public void Rotate (Vector3 eulers) => rotation = Quaternion.Euler (rotation.eulerAngles + eulers);

		public void LookAt (Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			double rad = 180 / Math.PI;
			rotation = Quaternion.Euler ((float)(-Math.Atan2 (d.y, Math.Sqrt (d.x * d.x + d.z * d.z)) * rad), (float)(Math.Atan2 (d.x, d.z) * rad), 0);
		}

		public IEnumerator GetEnumerator () => hijos.ToList ().GetEnumerator ();
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);

		public static float Distance (Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
	}

	// Kept as Euler angles in degrees, each in 0..360, as eulerAngles reads them.
	public struct Quaternion
	{
		public Vector3 eulerAngles { get; private set; }

		static float Grados (float a) => (a % 360 + 360) % 360;

		public static Quaternion Euler (float x, float y, float z) => new Quaternion { eulerAngles = new Vector3 (Grados (x), Grados (y), Grados (z)) };

		public static Quaternion Euler (Vector3 euler) => Euler (euler.x, euler.y, euler.z);
	}

	public static class Mathf
	{
		public static float Lerp (float a, float b, float t) => a + (b - a) * Math.Clamp (t, 0, 1);

		public static int CeilToInt (float f) => (int)Math.Ceiling (f);
	}

	public static class Random
	{
		static readonly System.Random generador = new System.Random ();

		public static int Range (int min, int max) => max <= min ? min : generador.Next (min, max);
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> soltadas = new HashSet<KeyCode> ();

		public static bool GetKeyUp (KeyCode key) => soltadas.Contains (key);

		// The host's part: the key counts as released during the next frame.
		public static void Release (KeyCode key) => soltadas.Add (key);
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> valores = new Dictionary<string, int> ();
		static string fichero;

		public static int GetInt (string key, int defaultValue = 0) => valores.TryGetValue (key, out int v) ? v : defaultValue;

		public static void SetInt (string key, int value) => valores [key] = value;

		public static void DeleteAll () => valores.Clear ();

		public static void Save ()
		{
			if (fichero != null)
				File.WriteAllLines (fichero, valores.Select (p => p.Key + "=" + p.Value));
		}

		// The host's part: where Save writes, and what an earlier run saved there.
		public static void Load (string path)
		{
			fichero = path;
			if (File.Exists (path))
				foreach (string[] p in File.ReadAllLines (path).Select (l => l.Split ('=')))
					valores [p [0]] = int.Parse (p [1]);
		}
	}

	public static class Debug
	{
		public static void Log (object message) => Console.WriteLine (message);
	}

	public class WaitForSeconds
	{
		internal readonly float segundos;

		public WaitForSeconds (float seconds) => segundos = seconds;
	}

	public static class Gizmos
	{
		public static void DrawSphere (Vector3 center, float radius) => Debug.Log ("sphere at " + center + ", radius " + radius);
	}

	public class Texture : Object { }
	public class Sprite : Object { }

	public class Material
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material ();
	}

	public class MeshRenderer : Renderer { }

	public class AudioSource : Component
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, since no clip plays out; in Unity it turns false when a
		/// non-looping clip ends.
		/// </summary>
		public void Play () => isPlaying = true;
		public void Stop () => isPlaying = false;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Collider : Component { }

	public class WheelCollider : Collider
	{
		public float radius;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class ExecuteInEditMode : Attribute { }

	public class RequireComponent : Attribute
	{
		public Type requerido;

		public RequireComponent (Type requiredComponent) => requerido = requiredComponent;
	}

	// The engine's own loop, run by the host: a frame is a fixed step of game time.
	public static class PlayerLoop
	{
		public const float Step = 0.02f;
		static readonly Dictionary<(Type, string), MethodInfo> metodos = new Dictionary<(Type, string), MethodInfo> ();
		static readonly List<(MonoBehaviour dueño, IEnumerator rutina, float espera)> corrutinas = new List<(MonoBehaviour, IEnumerator, float)> ();

		internal static void Send (MonoBehaviour m, string mensaje, object valor = null)
		{
			Type tipo = m.GetType ();
			if (!metodos.TryGetValue ((tipo, mensaje), out MethodInfo metodo))
				metodos [(tipo, mensaje)] = metodo = tipo.GetMethod (mensaje, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (metodo == null)
				return;
			try {
				object r = metodo.Invoke (m, metodo.GetParameters ().Length == 0 ? null : new [] { valor });
				if (r is IEnumerator rutina)
					Corrutina (m, rutina);
			} catch (TargetInvocationException e) {
				// The script's exception is rethrown and ends the frame at that point, unlike
				// Unity, which logs it and goes on with the other scripts.
				ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
			}
		}

		internal static void Corrutina (MonoBehaviour m, IEnumerator rutina)
		{
			if (rutina.MoveNext ())
				corrutinas.Add ((m, rutina, (rutina.Current as WaitForSeconds)?.segundos ?? 0));
		}

		static void Cada (string mensaje)
		{
			foreach (MonoBehaviour m in Object.FindObjectsOfType<MonoBehaviour> ())
				if (m && m.gameObject.activeInHierarchy)
					Send (m, mensaje);
		}

		// Runs one frame; true when a scene was loaded at its end.
		public static bool Frame ()
		{
			Time.deltaTime = Step * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour m in Object.FindObjectsOfType<MonoBehaviour> ().Where (m => !m.iniciado)) {
				m.iniciado = true;
				Send (m, "Start");
			}
			// FixedUpdate is sent exactly once per frame, just before Update; Unity runs it zero
			// or more times a frame on its own fixed timestep.
			Cada ("FixedUpdate");
			Cada ("Update");
			var antes = corrutinas.ToArray ();
			corrutinas.Clear ();
			foreach (var (dueño, rutina, espera) in antes) {
				if (!dueño || !dueño.gameObject.activeInHierarchy)
					continue;
				if (espera - Time.deltaTime > 0.0001f)
					corrutinas.Add ((dueño, rutina, espera - Time.deltaTime));
				else
					Corrutina (dueño, rutina);
			}
			Input.soltadas.Clear ();
			return UnityEngine.SceneManagement.SceneManager.Carga ();
		}

		// Runs frames for that much game time, and any frame that a scene load needs after it.
		public static void Run (float seconds)
		{
			bool cargada = false;
			for (int i = 0; i < Math.Max (1, Math.Round (seconds / Step)); i++)
				cargada = Frame ();
			while (cargada)
				cargada = Frame ();
		}

		public static void DrawGizmos () => Cada ("OnDrawGizmos");

		internal static void Descarga (bool todo)
		{
			foreach (GameObject g in GameObject.todos.Where (g => todo || !g.persiste).ToArray ()) {
				// Unloaded objects get OnDisable but never OnDestroy, which Unity sends when a
				// scene unloads.
				if (g.activeInHierarchy)
					g.SendMessage ("OnDisable");
				g.destruido = true;
				g.componentes.ForEach (c => c.destruido = true);
				GameObject.todos.Remove (g);
			}
		}

		// A new world, as at the program's start.
		public static void Reset ()
		{
			Descarga (true);
			corrutinas.Clear ();
			Input.soltadas.Clear ();
			PlayerPrefs.DeleteAll ();
			Time.timeScale = 1;
			Time.time = 0;
			AudioListener.volume = 1;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Button : Component
	{
		public bool interactable = true;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		// The host's part: builds the named scene's objects.
		public static Action<string> builder;
		static string activa, pendiente;

		public static void LoadScene (string sceneName) => pendiente = sceneName;

		/// <summary>
		/// This loads exactly as LoadScene does, at the end of the current frame, and returns
		/// nothing. Unity's version loads in the background and returns an AsyncOperation.
		/// </summary>
		public static void LoadSceneAsync (string sceneName) => pendiente = sceneName;

		public static Scene GetActiveScene () => new Scene { name = activa };

		internal static bool Carga ()
		{
			if (pendiente == null)
				return false;
			activa = pendiente;
			pendiente = null;
			PlayerLoop.Descarga (false);
			builder (activa);
			return true;
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour { }
	public class StandaloneInputModule : MonoBehaviour { }
}
