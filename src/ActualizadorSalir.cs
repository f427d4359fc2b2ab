using UnityEngine;

public class ActualizadorSalir : MonoBehaviour {

    //--------------------------------------------------------------------
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        //------------------------------------------------
        if (Input.GetKeyUp(KeyCode.Escape))    //Salir
        {
            // On Android the back key sends the app to the background instead of quitting it.
            if (Application.platform == RuntimePlatform.Android)
            {
                // Obtenemos una referencia a la actividad
                AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activityObject = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

                // With true, moveTaskToBack works even when this activity is not the task root.
                activityObject.Call<bool>("moveTaskToBack", true);
                
            }
            else
            {
                Application.Quit();    //Cerrar la aplicación 
            }
        }
        //------------------------------------------------
	}
}
