/*
 * Main menu: each button loads its scene, and Escape returns to Inicio_pizza through
 * UnityManager's muted scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuPrincipalController : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyUp (KeyCode.Escape)) 
		{
			UnityManager.GetActiveUnityManager.LoadSceneMute("Inicio_pizza");
		}
	}

	public void OnNewGame()
	{
		SceneManager.LoadScene("Modo_pizza");
	}

	public void OnSettings()
	{
		SceneManager.LoadScene("Ajustes_pizza");
	}

	public void OnControls()
	{
		SceneManager.LoadScene("Controles_pizza");	
	}
}
