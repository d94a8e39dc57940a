// Stand-ins for the phone's native plug-ins: the connection state is the host's to set
// (connected unless told otherwise); toasts and vibrations are printed.
using UnityEngine;

public static class AndroidNativeFunctions
{
	public static bool conectado = true;

	public static bool isConnectInternet () => conectado;

	public static void ShowToast (string message) => Debug.Log ("[toast] " + message);
}

public static class Vibration
{
	public static void Vibrate (long milliseconds) => Debug.Log ("[vibrate] " + milliseconds + " ms");
}
