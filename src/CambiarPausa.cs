/*
 * Pauses or resumes the game by setting Time.timeScale to 0 or 1. Start applies the inspector
 * value, and OnCambiar exposes the static switch to UI events.
 */
using UnityEngine;

public class CambiarPausa : MonoBehaviour {

	//-------------------------------------------------------
	public bool pausarOk;
	//-------------------------------------------------------


	//-------------------------------------------------------
	// Use this for initialization
	void Start () {
		Cambiar(pausarOk);    
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public static void Cambiar(bool pausarOk)
	{
		if (pausarOk)
		{
			// A time scale of 0 freezes scaled time, physics and deltaTime-based movement.
			Time.timeScale = 0f;
		} else
		{
			Time.timeScale = 1f;
		}
	}

	public void OnCambiar(bool pausarOk)
	{
		Cambiar(pausarOk);
	}

}
