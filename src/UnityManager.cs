using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

/// <summary>
/// The one manager kept across scene loads: loads scenes without an ad and forces an interstitial
/// ad when a rewarded video is not ready.
/// </summary>
public class UnityManager : MonoBehaviour
{
	private static UnityManager activo;

	public static UnityManager GetActiveUnityManager
	{
		get
		{
			if (!activo)
			{
				GameObject manager = new GameObject ("UnityManager");
				DontDestroyOnLoad (manager);
				activo = manager.AddComponent<UnityManager> ();
			}
			return activo;
		}
	}

	public void LoadSceneMute(string escena)
	{
		SceneManager.LoadScene (escena);
	}

	public void ForcePub()
	{
		InterstitialAd interstitial = new InterstitialAd ("YOUR_AD_UNIT_ID");
		interstitial.LoadAd (new AdRequest.Builder ().Build ());
		interstitial.Show ();
	}
}
