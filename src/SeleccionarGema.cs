/*
 * Turns screen taps into gem swaps on the board. While it is the local turn, Update raycasts each
 * tap. The first gem hit becomes seleccion and gets a marker; the second becomes seleccion2, and
 * ComprobarAccion decides whether to deselect, reselect or swap. A swap between neighbours is
 * tested on a copy of the DatosTablero grid and committed only if it forms matches. In multiplayer
 * it is sent to the rival, and it is animated by adding MoverGema to both gems. Gem names are
 * two-digit row and column indices, and the code relies on that throughout.
 */
using UnityEngine;

public class SeleccionarGema : MonoBehaviour
{
    /// <summary>
    /// Both hold gem parent objects, not the hit colliders. seleccion is the pending first pick,
    /// and seleccion2 only lives until ComprobarAccion clears or reuses it.
    /// </summary>
    [HideInInspector] public GameObject seleccion = null;
    [HideInInspector] public GameObject seleccion2 = null;
    /// <summary>
    /// Markers are removed by destroying every object tagged Seleccion, so an instance is only
    /// cleared if it carries that tag.
    /// </summary>
    public GameObject GUISeleccion;
    public AudioClip sonido18;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Input is read only while GameManager reports the local turn. A swap that forms matches
        // sets this flag to false, and further taps are then ignored.
        if (GameManager.Instance.esMiTurnoOk)
        {
            SeleccionarGemaAccion();
        }
        
    }

    public void SeleccionarGemaAccion()
    {
        Ray ray = new Ray();
        RaycastHit hit = new RaycastHit();

        // Taps are ignored while any object tagged Movimiento exists, and only the first touch is
        // read.
        if (Input.touchCount > 0 && GameObject.FindWithTag("Movimiento") == null)
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                ray = Camera.main.ScreenPointToRay(touch.position);
            }

            // Only colliders on layer 8 count. The gem is the collider's parent, so the name
            // checks below use the parent's name.
            if (Physics.Raycast(ray, out hit) && hit.collider.gameObject.layer == 8)
            {
                if (seleccion == null)
                {
                    // First pick: clears any old marker and places a new one at the hit collider's
                    // position.
                    seleccion = hit.collider.gameObject.transform.parent.gameObject;
                    GameObject[] objetosSeleccionados = GameObject.FindGameObjectsWithTag("Seleccion");
                    foreach(GameObject objeto in objetosSeleccionados)
                    {
                        Destroy(objeto);
                    }
                    Instantiate(GUISeleccion, hit.collider.gameObject.transform.position, GUISeleccion.transform.rotation);
                }
                else
                {
                    seleccion2 = hit.collider.gameObject.transform.parent.gameObject;
                    ComprobarAccion();
                }
            }
        }
    }

    /// <summary>
    /// Decides the outcome of a second pick. Tapping the same gem deselects it, a neighbour starts
    /// a swap, and any other gem becomes the new first pick.
    /// </summary>
    private void ComprobarAccion()
    {
        //si obtengo dos veces el mismo, se deselecciona
        if (seleccion == seleccion2)
        {
            seleccion = null;
            seleccion2 = null;
            GameObject[] objetosSeleccionados = GameObject.FindGameObjectsWithTag("Seleccion");
            foreach (GameObject objeto in objetosSeleccionados)
            {
                Destroy(objeto);
            }
        }
        //si no se vuelven a comprobar las casillas
        else
        {
            // Names are parsed as integers for the neighbour test below. A difference of 1 is the
            // next column and 10 is the next row, so 23 neighbours 22, 24, 13 and 33. A name that
            // is not a number throws here.
            int numSeleccionado = int.Parse(seleccion.name);
            int numSeleccionado2 = int.Parse(seleccion2.name);

            //comprobar y mover gema

            if(numSeleccionado == numSeleccionado2 + 1 || numSeleccionado == numSeleccionado2 - 1 || numSeleccionado == numSeleccionado2 + 10 || numSeleccionado == numSeleccionado2 - 10)
            {

                //enviar mensaje de mover gema si es multijugador
                if (GameManager.Instance.IA_ok == false)
                {
                    // In multiplayer the move goes out as B plus both names separated by a slash,
                    // for example B23/24. It is sent before the match check, so it goes out
                    // whether or not the swap forms matches.
                    GameManager.Instance.EnviarPaquete("B" + seleccion.name + "/" + seleccion2.name, true);
                }

                //si crea uniones continuar
                if (ComprobarSiCreaUnionesModifica(seleccion.name, seleccion2.name))
                {
                    //var con la comprobacion ya hecha
                    Debug.Log("hay uniones");

                    //Sonido mover gema
                    GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Sonido = sonido18;
                    GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Reproducir();

                    // Swap with matches: seleccion leads (dominante_ok true), each gem moves to
                    // the other's position, and creaUniones_ok is true on both.
                    MoverGema mover = seleccion.AddComponent<MoverGema>() as MoverGema;

                    // Only this branch ends the turn; the no-match branch below leaves esMiTurnoOk
                    // as it is.
                    GameManager.Instance.esMiTurnoOk = false;

                    mover.posicion = seleccion2.transform.position;

                    seleccion.GetComponent<MoverGema>().dominante_ok = true;
                    seleccion.GetComponent<MoverGema>().creaUniones_ok = true;
                    seleccion.GetComponent<MoverGema>().estaVolviendo_ok = false;

                    Debug.Log("seleccion: " + seleccion.name);
                    Debug.Log("seleccion2: " + seleccion2.name);

                    mover = seleccion2.AddComponent<MoverGema>() as MoverGema;

                    seleccion2.GetComponent<MoverGema>().posicion = seleccion.transform.position;
                    seleccion2.GetComponent<MoverGema>().dominante_ok = false;
                    seleccion2.GetComponent<MoverGema>().creaUniones_ok = true;
                    seleccion2.GetComponent<MoverGema>().estaVolviendo_ok = false;

                    //cambiar nombres 
                    string nombreAux = seleccion.name;
                    // The names are swapped so each gem's name again matches the grid cell it
                    // moves into, which the already committed gemasTablero now holds.
                    seleccion.name = seleccion2.name;
                    seleccion2.name = nombreAux;

                    seleccion = null;
                    seleccion2 = null;
                    GameObject[] objetosSeleccionados = GameObject.FindGameObjectsWithTag("Seleccion");
                    foreach (GameObject objeto in objetosSeleccionados)
                    {
                        Destroy(objeto);
                    }

                }
                else
                {
                    //Sonido mover gema
                    GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Sonido = sonido18;
                    GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Reproducir();

                    Debug.Log("No hay uniones");
                    // No matches: the same two-way move, but with creaUniones_ok false on both.
                    // Names stay unchanged because gemasTablero was not modified.
                    MoverGema mover = seleccion.AddComponent<MoverGema>() as MoverGema;

                    seleccion.GetComponent<MoverGema>().posicion = seleccion2.transform.position;
                    seleccion.GetComponent<MoverGema>().dominante_ok = true;
                    seleccion.GetComponent<MoverGema>().creaUniones_ok = false;
                    seleccion.GetComponent<MoverGema>().estaVolviendo_ok = false;

                    Debug.Log("seleccion: " + seleccion.name);
                    Debug.Log("seleccion2: " + seleccion2.name);

                    mover = seleccion2.AddComponent<MoverGema>() as MoverGema;

                    seleccion2.GetComponent<MoverGema>().posicion = seleccion.transform.position;
                    seleccion2.GetComponent<MoverGema>().dominante_ok = false;
                    seleccion2.GetComponent<MoverGema>().creaUniones_ok = false;
                    seleccion2.GetComponent<MoverGema>().estaVolviendo_ok = false;

                    seleccion = null;
                    seleccion2 = null;
                    GameObject[] objetosSeleccionados = GameObject.FindGameObjectsWithTag("Seleccion");
                    foreach (GameObject objeto in objetosSeleccionados)
                    {
                        Destroy(objeto);
                    }
                    Debug.Log("No hay uniones y llega al final");
                }
            }
            else
            {
                // Not a neighbour: the second gem becomes the new first pick and the marker moves
                // to it.
                seleccion = seleccion2;
                seleccion2 = null;
                GameObject[] objetosSeleccionados = GameObject.FindGameObjectsWithTag("Seleccion");
                foreach (GameObject objeto in objetosSeleccionados)
                {
                    Destroy(objeto);
                }
                Instantiate(GUISeleccion, seleccion.transform.position, GUISeleccion.transform.rotation);
            }
        }
        
    }

    /// <summary>
    /// Tests a swap and commits it. It copies gemasTablero, swaps the two cells named by the gems
    /// and asks ComprobarUnionesTablero whether the result forms matches. Only then does it copy
    /// the swapped grid back. Each name's first digit is the row and its second the column, so 23
    /// is [2,3]; only the first two characters are read.
    /// </summary>
    public bool ComprobarSiCreaUnionesModifica(string name, string name2)
    {
        DatosTablero datosTabeloScript = this.GetComponent<DatosTablero>();
        int[,] _tableroAux = new int[datosTabeloScript.numMaxGemasLinea, datosTabeloScript.numMaxGemasLinea];

        for (int n = 0; n < datosTabeloScript.numMaxGemasLinea; n++)
        {
            for (int n2 = 0; n2 < datosTabeloScript.numMaxGemasLinea; n2++)
            {
                _tableroAux[n, n2] = datosTabeloScript.gemasTablero[n, n2];
            }
        }
        // Both sides read the original gemasTablero, not the copy, so the second assignment still
        // sees the first cell's old value.
        _tableroAux[int.Parse(name.Substring(0, 1)), int.Parse(name.Substring(1, 1))] = datosTabeloScript.gemasTablero[int.Parse(name2.Substring(0, 1)), int.Parse(name2.Substring(1, 1))];
        _tableroAux[int.Parse(name2.Substring(0, 1)), int.Parse(name2.Substring(1, 1))] = datosTabeloScript.gemasTablero[int.Parse(name.Substring(0, 1)), int.Parse(name.Substring(1, 1))];

        Debug.Log(_tableroAux[0, 0] + " " + _tableroAux[0, 1] + " " + _tableroAux[0, 2]);
        ResultadosGemasTablero resultado = datosTabeloScript.ComprobarUnionesTablero(_tableroAux);

        // When no matches form, gemasTablero is left untouched.
        if (resultado.resultado_ok)
        {
            for (int n = 0; n < datosTabeloScript.numMaxGemasLinea; n++)
            {
                for (int n2 = 0; n2 < datosTabeloScript.numMaxGemasLinea; n2++)
                {
                    datosTabeloScript.gemasTablero[n, n2] = _tableroAux[n, n2];
                }
            }
        }

        return resultado.resultado_ok;
    }
    /// <summary>
    /// Runs the same test as ComprobarSiCreaUnionesModifica but never writes the board back, so a
    /// swap can be probed without changing state.
    /// </summary>
    public bool ComprobarSiCreaUniones(string name, string name2)
    {
        DatosTablero datosTabeloScript = this.GetComponent<DatosTablero>();
        int[,] _tableroAux = new int[datosTabeloScript.numMaxGemasLinea, datosTabeloScript.numMaxGemasLinea];

        for (int n = 0; n < datosTabeloScript.numMaxGemasLinea; n++)
        {
            for (int n2 = 0; n2 < datosTabeloScript.numMaxGemasLinea; n2++)
            {
                _tableroAux[n, n2] = datosTabeloScript.gemasTablero[n, n2];
            }
        }
        _tableroAux[int.Parse(name.Substring(0, 1)), int.Parse(name.Substring(1, 1))] = datosTabeloScript.gemasTablero[int.Parse(name2.Substring(0, 1)), int.Parse(name2.Substring(1, 1))];
        _tableroAux[int.Parse(name2.Substring(0, 1)), int.Parse(name2.Substring(1, 1))] = datosTabeloScript.gemasTablero[int.Parse(name.Substring(0, 1)), int.Parse(name.Substring(1, 1))];

        ResultadosGemasTablero resultado = datosTabeloScript.ComprobarUnionesTablero(_tableroAux);

        return resultado.resultado_ok;

    }

    /// <summary>
    /// AI move: counts the possible matching swaps and picks one index at random; integer
    /// Random.Range excludes its upper bound, giving 0 to count - 1. It receives that swap as a
    /// Quaternion. The x and y components are joined into the first gem's name and z and w into the
    /// second's, so (2,3,2,4) gives 23 and 24, which go to
    /// DatosAccionesMultijugador.Instance.MoverGema.
    /// </summary>
    public void PensarMovimientoIA()
    {
        int numUnionesPosibles = this.GetComponent<DatosTablero>().ContarUnionesPosibles(this.GetComponent<DatosTablero>().gemasTablero);
        int movimientoPensado = Random.Range(0, numUnionesPosibles);
        Quaternion unionPensada = this.GetComponent<DatosTablero>().ComprobarUnionesPosibles(this.GetComponent<DatosTablero>().gemasTablero, movimientoPensado);
        DatosAccionesMultijugador.Instance.MoverGema(unionPensada.x.ToString() + unionPensada.y.ToString(), unionPensada.z.ToString() + unionPensada.w.ToString());
    }
}
