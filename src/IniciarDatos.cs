/*
 * Keeps one instance alive across scene loads, holding DatosMovil set to defaults; any later copy
 * destroys its own GameObject.
 */
using UnityEngine;

public class IniciarDatos : MonoBehaviour {


    static IniciarDatos sInstance = null;

    public static bool primeraVez;
    public DatosMovil datos = new DatosMovil();

    public static IniciarDatos Instance
    {
        get
        {
            return sInstance;
        }
        
    }

    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad (gameObject);
            datos.Constructor();

        }
        else if (sInstance != this)
        {
            Destroy(gameObject);
        }
    }



	// Update is called once per frame
	void Update () {


        // Clears GestionarXML's loaded flag, so the flag stays true only until this Update runs.
        if (GestionarXML.cargadoOk)
        {
            GestionarXML.cargadoOk = false;
        }


	}

}
