// Stand-ins for the engine's sample assets that src/ calls, written from their callers: named
// input axes, a car controller that keeps the input it is given, and a camera switch.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> ejes = new Dictionary<string, float> ();

		public static void SetAxis (string name, float value) => ejes [name] = value;

		public static float GetAxis (string name) => ejes.TryGetValue (name, out float v) ? v : 0;
	}
}

namespace UnityStandardAssets.Vehicles.Car
{
	// Drives no physics: it keeps the last steering and acceleration, clamped to -1..1.
	public class CarController : MonoBehaviour
	{
		public float steering { get; private set; }
		public float acceleration { get; private set; }

		public void Move (float steering, float accel, float footbrake, float handbrake)
		{
			this.steering = Math.Clamp (steering, -1, 1);
			acceleration = Math.Clamp (accel, -1, 1);
		}
	}
}

public class CameraSwitch : MonoBehaviour
{
	public GameObject[] objects;
	int actual;

	public void NextCamera ()
	{
		actual = (actual + 1) % objects.Length;
		for (int i = 0; i < objects.Length; i++)
			objects [i].SetActive (i == actual);
	}
}
