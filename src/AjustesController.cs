/*
 * Settings screen for sound and vibration. Start copies the Global flags into pending local flags
 * and button sprites, and the pulsa_ methods toggle only those pending flags. OnSave commits them
 * to Global and to PlayerPrefs as 1 or 0, then returns to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class AjustesController : MonoBehaviour {

	public Image bt_sonido;
	public Image bt_vibracion;

	public Sprite sonido_on;
	public Sprite sonido_off;

	public Sprite vibra_on;
	public Sprite vibra_off;

	int soundSave;
	int vibSave;

	/// <summary>
	/// These are pending choices, so leaving through OnBack or Escape without OnSave discards them.
	/// </summary>
	bool sonido_act;
	bool vib_act;

	// Use this for initialization
	void Start () {
		if (Global.sonido) {
			bt_sonido.sprite = sonido_on;
			sonido_act = true;
		} else {
			bt_sonido.sprite = sonido_off;
			sonido_act = false;
		};

		if (Global.vibracion) {
			bt_vibracion.sprite = vibra_on;
			vib_act = true;
		}
		else {
			bt_vibracion.sprite = vibra_off;
			vib_act = false;
		}
;

	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyUp(KeyCode.Escape))
		{
			OnBack ();
		}
	}

	public void OnBack()
	{
		UnityManager.GetActiveUnityManager.LoadSceneMute("Menu_pizza");
	}

	public void OnSave()
	{
		
		if (sonido_act) {
			Global.sonido = true;
			soundSave = 1;
		}
		else {
			Global.sonido = false;
			soundSave = 0;
		}
		PlayerPrefs.SetInt ("sonido", soundSave);

		if (vib_act) {
			Global.vibracion = true;
			vibSave = 1;
		}
		else {
			Global.vibracion = false;
			vibSave = 0;
		}
		PlayerPrefs.SetInt ("vibracion", vibSave);
		OnBack ();
	}

	public void pulsa_sonido()
	{
		if (sonido_act) {
			bt_sonido.sprite = sonido_off;
			sonido_act = false;
		} else {
			bt_sonido.sprite = sonido_on;
			sonido_act = true;
		};
	}

	public void pulsa_vibracion()
	{
		if (vib_act) {
			bt_vibracion.sprite = vibra_off;
			vib_act = false;
		} else {
			bt_vibracion.sprite = vibra_on;
			vib_act = true;
		}
		// This checks the saved Global value, not the pending vib_act, so the test pulse follows
		// the setting in force before saving.
		if (Global.vibracion) {
			Vibration.Vibrate (100);
		}
	}

}
