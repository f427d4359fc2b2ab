/*
 * Each frame checks for the Escape key, which Unity also reports for the Android back button, and
 * on the frame it goes down shows the assigned exit canvas.
 */
using UnityEngine;

public class ActualizadorAbandonarRoom : MonoBehaviour {

    //--------------------------------------------------------------------
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        //------------------------------------------------
        if (Input.GetKeyDown(KeyCode.Escape))    //Salir
        {
            // This only turns the canvas on; nothing in this class hides it again.
            CanvasSalirGO.SetActive(true);
        }
        //------------------------------------------------
	}

    //---------------------------------------------
    public GameObject CanvasSalirGO;
    //---------------------------------------------

}
