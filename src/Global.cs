/*
 * Static state shared by every scene and script. Sound and vibration default to true until
 * InicioController loads them from PlayerPrefs or AjustesController saves them.
 */
using UnityEngine;

public class Global : MonoBehaviour {

	public static bool sonido = true;
	public static bool vibracion = true;

	public static int moto_act = 1;

	public static float tiempo_juego;
	public static int modo_juego = 1;

	public static bool juego_pausado;
	public static bool juego_completado;

	public static bool ha_pasado_trigger;
	public static bool tiene_extratime;


	public static int pos_pedido_act;

	public static bool pedido_realizado;

	public static int num_pizzas = 0;

}
