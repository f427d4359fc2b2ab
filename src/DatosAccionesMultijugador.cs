/*
 * Holds shared multiplayer helpers: an on-screen message log, leaving the room through
 * GameManager, and a gem swap requested by name. MoverGema asks the board's SeleccionarGema
 * whether the swap creates joins. It then attaches a MoverGema to each gem, aimed at the other
 * gem's position, and marks the first gem as dominant.
 */
using UnityEngine;
using UnityEngine.UI;

public class DatosAccionesMultijugador : MonoBehaviour {

    public static DatosAccionesMultijugador sInstance = null;

    public static UnityEngine.UI.Text mensajerec;

    public static float t0Room;

    public static DatosAccionesMultijugador Instance
    {
        get
        {
            return sInstance;
        }
    }

    void Start() {
        // Set in Start rather than Awake, so Instance returns null until this component has
        // started.
        sInstance = this;

    }
	
	void Update () {
        
	}

    public void CerrarSala()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.LeaveRoom();
        }
    }

    public static void MensajeNuevoRecibido(string mensaje)
    {
        // The Text is looked up again by object name on every call instead of being cached.
        mensajerec = GameObject.Find("Mensaje Multiplayer").GetComponent<Text>();
        // At 400 or more characters, drops as many leading characters as the new line adds, or all
        // of them when the new line is longer. For example, with 400 chars and "hola", 5 are
        // removed and 5 are appended, so the length stays 400.
        if (mensajerec.text.Length >= 400)
        {
            mensajerec.text = mensajerec.text.Substring(System.Math.Min(("\n" + mensaje).Length, mensajerec.text.Length));
        }
        mensajerec.text = mensajerec.text + "\n" + mensaje;
    }

    /// <summary>
    /// Both gems are found by GameObject name, so names must be unique and must match the gems'
    /// current positions.
    /// </summary>
    public void MoverGema(string strSeleccionado, string strSeleccionado2)
    {
        GameObject tabler = GameObject.Find("Tablero");

        GameObject seleccion = GameObject.Find(strSeleccionado);
        GameObject seleccion2 = GameObject.Find(strSeleccionado2);

        if (tabler.GetComponent<SeleccionarGema>().ComprobarSiCreaUnionesModifica(seleccion.name, seleccion2.name))
        {
            // Only a swap that creates joins sets esMiTurnoOk on GameManager.
            GameManager.Instance.esMiTurnoOk = true;

            Debug.Log("hay uniones");
            MoverGema mover = seleccion.AddComponent<MoverGema>();
            mover.posicion = seleccion2.transform.position;
            mover.GetComponent<MoverGema>().dominante_ok = true;
            mover.GetComponent<MoverGema>().creaUniones_ok = true;
            mover.GetComponent<MoverGema>().estaVolviendo_ok = false;

            Debug.Log("seleccion: " + seleccion.name);
            Debug.Log("seleccion2: " + seleccion2.name);

            MoverGema mover2 = seleccion2.AddComponent<MoverGema>();
            mover2.GetComponent<MoverGema>().posicion = seleccion.transform.position;
            mover2.GetComponent<MoverGema>().dominante_ok = false;
            mover2.GetComponent<MoverGema>().creaUniones_ok = true;
            mover2.GetComponent<MoverGema>().estaVolviendo_ok = false;

            // After a joining swap the names are exchanged, so each name again refers to the gem
            // that now sits at that position; the other branch leaves the names untouched.
            string aux = seleccion.name;
            seleccion.name = seleccion2.name;
            seleccion2.name = aux;
        }
        else
        {
            Debug.Log("No hay uniones");
            // Adds the same two movers as above but with creaUniones_ok false, and esMiTurnoOk is
            // left unchanged.
            MoverGema mover = seleccion.AddComponent<MoverGema>();
            mover.GetComponent<MoverGema>().posicion = seleccion2.transform.position;
            mover.GetComponent<MoverGema>().dominante_ok = true;
            mover.GetComponent<MoverGema>().creaUniones_ok = false;
            mover.GetComponent<MoverGema>().estaVolviendo_ok = false;

            MoverGema mover2 = seleccion2.AddComponent<MoverGema>();
            mover2.GetComponent<MoverGema>().posicion = seleccion.transform.position;
            mover2.GetComponent<MoverGema>().dominante_ok = false;
            mover2.GetComponent<MoverGema>().creaUniones_ok = false;
            mover2.GetComponent<MoverGema>().estaVolviendo_ok = false;
        }
        

       

      

    }





}
