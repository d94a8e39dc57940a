/*
 * Motorbike selection and shop screen. OnIzq and OnDer cycle motoActual through 1 to 4, and
 * inicia_moto shows it as either available or locked. Lock states live in PlayerPrefs as m2Lock,
 * m3Lock and m4Lock, where 1 means locked. Money lives in dineroFull: OnYes spends it to unlock,
 * and a rewarded video adds 100. OnGO stores the choice in Global.moto_act and starts a timer, and
 * the timer's flag makes Update load Game_pizza.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class SeleccionController : MonoBehaviour
{
	public Text dinerito;
	private int moneyActual;

	public Image ima;
	public Sprite m1;
	public Sprite m2;
	public Sprite m3;
	public Sprite m4;
	public Sprite b2;
	public Sprite b3;
	public Sprite b4;
	public GameObject tap_unlock;
	public Text pregunta_precio;
	public GameObject emergente_unlock;
	public GameObject emergente_insuficiente;

	private int motoActual;
	private int precio_objetivo;

	/// <summary>
	/// Bike 1 is set unlocked in Start and is never locked, so it always works.
	/// </summary>
	private bool esta1bloqueado;
	private bool esta2bloqueado;
	private bool esta3bloqueado;
	private bool esta4bloqueado;

	public GameObject loading;
	private bool esta_cargado;

	public Button bt_go;


	//video
	private string clave_video;
	private RewardBasedVideoAd rewardBasedVideo;
	private AdRequest request_v;
	private bool tiene_publi_video;
	private bool video_terminado;

	// Use this for initialization
	void Start ()
	{
		moneyActual = PlayerPrefs.GetInt ("dineroFull", 0);
		dinerito.text = "money: " + moneyActual.ToString () + "$";

		esta1bloqueado = false;

		// A missing key reads as 1, so bikes 2 to 4 start locked; OnYes writes 0 to unlock one for
		// good.
		if (PlayerPrefs.GetInt ("m2Lock", 1) == 1) {
			esta2bloqueado = true;
		} else {
			esta2bloqueado = false;
		}

		if (PlayerPrefs.GetInt ("m3Lock", 1) == 1) {
			esta3bloqueado = true;
		} else {
			esta3bloqueado = false;
		}

		if (PlayerPrefs.GetInt ("m4Lock", 1) == 1) {
			esta4bloqueado = true;
		} else {
			esta4bloqueado = false;
		}

		// Opens on the bike chosen last time.
		motoActual = Global.moto_act;
		inicia_moto ();

		init_video ();
	}

	private void init_video()
	{

		// Offline, no handlers are attached and tiene_publi_video stays false; OnVideo calls this
		// again once a connection exists.
		if (AndroidNativeFunctions.isConnectInternet () == false) {
			//no hay
			tiene_publi_video = false;
		} else {
			//si hay

			tiene_publi_video = true;

			clave_video = "YOUR_AD_UNIT_ID";

			// RewardBasedVideoAd.Instance is a shared singleton. Handlers added here therefore
			// outlive this scene unless OnDisable removes them.
			this.rewardBasedVideo = RewardBasedVideoAd.Instance;
			// Called when an ad request has successfully loaded.
			this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded_v;
			// Called when an ad request failed to load.
			this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad_v;
			// Called when an ad is shown.
			this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened_v;
			// Called when the ad starts to play.
			this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted_v;
			// Called when the user should be rewarded for watching a video.
			this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded_v;
			// Called when the ad is closed.
			this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed_v;
			// Called when the ad click caused the user to leave the application.
			this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication_v;

			this.RequestRewardedVideo();
		}

	}

	private void RequestRewardedVideo()
	{
		this.request_v = new AdRequest.Builder().Build();
		this.rewardBasedVideo.LoadAd(this.request_v, clave_video);
	}

	public void HandleRewardBasedVideoLoaded_v(object sender, System.EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoLoaded event received");
	}

	public void HandleRewardBasedVideoFailedToLoad_v(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print(
			"HandleRewardBasedVideoFailedToLoad event received with message: "
			+ args.Message);
		// A failed load requests a new ad straight away.
		RequestRewardedVideo ();
	}

	public void HandleRewardBasedVideoOpened_v(object sender, System.EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
	}

	public void HandleRewardBasedVideoStarted_v(object sender, System.EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
		// Clearing the flag at playback start keeps a reward from an earlier video from carrying
		// over.
		video_terminado = false;
	}

	public void HandleRewardBasedVideoClosed_v(object sender, System.EventArgs args)
	{
		MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
		// The next ad is requested right away so that one can be ready for the following tap.
		RequestRewardedVideo();


		// Money is credited only when OnAdRewarded fired between start and close; an early close
		// just hides the popups.
		if(video_terminado)
		{
			video_terminado = false;

			emergente_unlock.SetActive (false);
			emergente_insuficiente.SetActive (false);

			// Adds 100 and saves it, for example 250 becomes 350.
			moneyActual += 100;

			PlayerPrefs.SetInt ("dineroFull", moneyActual);
			dinerito.text = "money: " + moneyActual.ToString () + "$";
		}else
		{
			emergente_unlock.SetActive (false);
			emergente_insuficiente.SetActive (false);
		}
	}

	public void HandleRewardBasedVideoRewarded_v(object sender, Reward args)
	{
		string type = args.Type;
		double amount = args.Amount;
		MonoBehaviour.print(
			"HandleRewardBasedVideoRewarded event received for "
			+ amount.ToString() + " " + type);


		video_terminado = true;
	}

	public void HandleRewardBasedVideoLeftApplication_v(object sender, System.EventArgs args)
	{
		MonoBehaviour.print(
			"HandleRewardBasedVideoLeftApplication event received");
	}

	private void OnDisable()
	{
		// Handlers were attached only when tiene_publi_video is true, so removal follows the same
		// condition.
		if (tiene_publi_video) {
			// Removes every handler that init_video added.
			this.rewardBasedVideo.OnAdLoaded -= this.HandleRewardBasedVideoLoaded_v;
			this.rewardBasedVideo.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad_v;
			this.rewardBasedVideo.OnAdOpening -= this.HandleRewardBasedVideoOpened_v;
			this.rewardBasedVideo.OnAdStarted -= this.HandleRewardBasedVideoStarted_v;
			this.rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded_v;
			this.rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed_v;
			this.rewardBasedVideo.OnAdLeavingApplication -= this.HandleRewardBasedVideoLeftApplication_v;
		}


	}


	/// <summary>
	/// A locked bike shows its b sprite, shows the unlock prompt and disables GO; an unlocked one
	/// shows its m sprite and enables GO.
	/// </summary>
	void inicia_moto()
	{
		switch (motoActual) {
		case 1: 
			
			tap_unlock.SetActive (false);
			ima.sprite = m1;
			bt_go.interactable = true;
			break;

		case 2: 
			if (esta2bloqueado) {
				tap_unlock.SetActive (true);
				ima.sprite = b2;
				bt_go.interactable = false;
			} else {
				tap_unlock.SetActive (false);
				ima.sprite = m2;
				bt_go.interactable = true;
			}
			break;

		case 3: 
			if (esta3bloqueado) {
				tap_unlock.SetActive (true);
				ima.sprite = b3;
				bt_go.interactable = false;
			} else {
				tap_unlock.SetActive (false);
				ima.sprite = m3;
				bt_go.interactable = true;
			}
			break;

		case 4: 
			if (esta4bloqueado) {
				tap_unlock.SetActive (true);
				ima.sprite = b4;
				bt_go.interactable = false;
			} else {
				tap_unlock.SetActive (false);
				ima.sprite = m4;
				bt_go.interactable = true;
			}
			break;
		}
	}


	
	// Update is called once per frame
	void Update ()
	{
		// Escape does nothing while loading. Otherwise it first closes any open popup, and only
		// with none open does it go back.
		if (Input.GetKeyUp (KeyCode.Escape) && !loading.activeInHierarchy) {
			if (emergente_unlock.activeInHierarchy || emergente_insuficiente.activeInHierarchy) {
				emergente_unlock.SetActive (false);
				emergente_insuficiente.SetActive (false);
			} else if (!emergente_unlock.activeInHierarchy && !emergente_insuficiente.activeInHierarchy) {
				OnBack ();
			}
		}

		// The flag is cleared before loading so that Game_pizza is requested only once.
		if (esta_cargado) 
		{
			esta_cargado = false;
			SceneManager.LoadSceneAsync("Game_pizza");
		}
	}

	public void OnBack()
	{
		UnityManager.GetActiveUnityManager.LoadSceneMute("Modo_pizza");
	}

	public void OnGO()
	{
		// Locked bikes do nothing. Bike 1 waits 2 seconds before loading, bikes 2 to 4 wait 3.
		switch (motoActual) {
		case 1: 
			if (!esta1bloqueado) {
				Global.moto_act = 1; 

				loading.SetActive (true);
				WaitCarrera (2.0f);
			}
			break;

		case 2: 
			if (!esta2bloqueado) {
				Global.moto_act = 2; 

				loading.SetActive (true);
				WaitCarrera (3.0f);
			}
			break;

		case 3: 
			if (!esta3bloqueado) {
				Global.moto_act = 3; 

				loading.SetActive (true);
				WaitCarrera (3.0f);
			}
			break;

		case 4: 
			if (!esta4bloqueado) {
				Global.moto_act = 4; 

				loading.SetActive (true);
				WaitCarrera (3.0f);
			}
			break;
		}
	}

	public void OnIzq()
	{
		// Wraps around, so left from 1 goes to 4.
		if (motoActual > 1) {
			motoActual--;
		} else {
			motoActual = 4;
		}

		inicia_moto ();
	}

	public void OnDer()
	{
		// Wraps around, so right from 4 goes to 1.
		if (motoActual < 4) {
			motoActual++;
		} else {
			motoActual = 1;
		}

		inicia_moto ();
	}

	public void OnTapUnlock()
	{
		// Only a locked bike 2, 3 or 4 opens the price popup.
		switch (motoActual) {
		case 1: 

			break;

		case 2: 
			if (esta2bloqueado) {
				desbloquea_moto ();
			}
			break;

		case 3: 
			if (esta3bloqueado) {
				desbloquea_moto ();
			}
			break;

		case 4: 
			if (esta4bloqueado) {
				desbloquea_moto ();
			}
			break;
		}
	}

	public void OnYes()
	{
		// Prices come from get_precio_objetivo. For example, with 1500 money bike 2 costs 1000,
		// leaving 500 and saving m2Lock as 0, while bike 3 at 2000 opens the insufficient-funds
		// popup instead.
		precio_objetivo = get_precio_objetivo ();
		if (moneyActual >= precio_objetivo) {
			//si puede comprar
			if (motoActual == 2) {
				esta2bloqueado = false;

				PlayerPrefs.SetInt("m2Lock", 0);


			} else if (motoActual == 3) {
				esta3bloqueado = false;

				PlayerPrefs.SetInt("m3Lock", 0);


			} else if (motoActual == 4) {
				esta4bloqueado = false;

				PlayerPrefs.SetInt("m4Lock", 0);

			}

			moneyActual = moneyActual - precio_objetivo;

			PlayerPrefs.SetInt ("dineroFull", moneyActual);
			// Save writes the unlock and the new balance to disk together.
			PlayerPrefs.Save ();

			dinerito.text = "money: " + moneyActual.ToString () + "$";

			inicia_moto ();
			emergente_unlock.SetActive (false);
			emergente_insuficiente.SetActive (false);
		} else {
			//aviso de no capital suficiente
			emergente_unlock.SetActive (false);
			emergente_insuficiente.SetActive (true);
		}
	}

	public void OnNo_Back()
	{
		emergente_unlock.SetActive (false);
		emergente_insuficiente.SetActive (false);
	}

	public void OnVideo()
	{

		if (AndroidNativeFunctions.isConnectInternet () == true) {
			//si hay conexion
			// A scene opened offline sets the video up now.
			if (!tiene_publi_video) {
				init_video ();
			}
			if (rewardBasedVideo.IsLoaded ()) {
				this.rewardBasedVideo.Show();

				emergente_unlock.SetActive (false);
				emergente_insuficiente.SetActive (false);
			} else {
				//no esta listo todavia el video
				this.RequestRewardedVideo();


				//recompensa
				UnityManager.GetActiveUnityManager.ForcePub();
				moneyActual += 100;

				PlayerPrefs.SetInt ("dineroFull", moneyActual);
				dinerito.text = "money: " + moneyActual.ToString () + "$";

				emergente_unlock.SetActive (false);
				emergente_insuficiente.SetActive (false);
			}

		}else
		{
			//si no hay coneccion
			emergente_unlock.SetActive (false);
			emergente_insuficiente.SetActive (false);

			AndroidNativeFunctions.ShowToast("You need internet connection");
		}

	}

	/// <summary>
	/// The displayed prices match those returned by get_precio_objetivo.
	/// </summary>
	void desbloquea_moto()
	{
		if (motoActual == 2) {
			pregunta_precio.text = "1000 $";
		} else if(motoActual == 3)
		{
			pregunta_precio.text = "2000 $";
		}else if(motoActual == 4)
		{
			pregunta_precio.text = "3000 $";
		}

		Debug.Log ("Tractor Desbloqueado");

		emergente_unlock.SetActive (true);
		emergente_insuficiente.SetActive (false);
	}

	int get_precio_objetivo()
	{
		// Bike 1, or any unmatched value, costs 0.
		int precio = 0;

		switch (motoActual) 
		{
		case 2: 
				precio = 1000;
				break;

		case 3:
				precio = 2000;
				break;
		
		case 4:
				precio = 3000;
				break;
		}

		return precio;
	}


	public void WaitCarrera(float seconds)
	{
		// Only sets esta_cargado after the delay; the scene load itself happens in Update.
		StartCoroutine(_wait(seconds));
	}

	IEnumerator _wait(float time)
	{
		yield return new WaitForSeconds(time);
		esta_cargado = true;
	}
}
