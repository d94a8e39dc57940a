using UnityEngine;

/// <summary>
/// On each target tagged "Objetivo": the bike entering it marks the delivery, once until
/// JuegoController has paid it and cleared both flags.
/// </summary>
public class TriggerPedido : MonoBehaviour
{
	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Player" && !Global.ha_pasado_trigger) {
			Global.ha_pasado_trigger = true;
			Global.pedido_realizado = true;
		}
	}
}
