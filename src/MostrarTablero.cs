using UnityEngine;
using UnityEngine.UI;

public class MostrarTablero : MonoBehaviour {

    public bool ok;

    public Text textoMatriz;

    public GameObject[] Gemas = new GameObject[5];  //5 gemas

    // Use this for initialization
    void Start () {

        ok = true;

    }
	
	// Update is called once per frame
	void Update () {

        if (ok)
        {
            DatosTablero datosTablero_S = GetComponent<DatosTablero>();

            for (int i = 0; i < datosTablero_S.numMaxGemasLinea; i++)
            {
                for (int e = 0; e < datosTablero_S.numMaxGemasLinea; e++)
                {
                    GameObject go = Instantiate(Gemas[datosTablero_S.gemasTablero[i, e]], new Vector3(i, e, 0), Quaternion.identity) as GameObject;
                    go.transform.SetParent(transform);
                    go.name = i.ToString() + e.ToString();
                }
            }


            ok = false;

            ResultadosGemasTablero resul = datosTablero_S.ComprobarUnionesTablero(datosTablero_S.gemasTablero);

            while (resul.resultado_ok)
            {
                EliminarCombinaciones(resul);

                resul = datosTablero_S.ComprobarUnionesTablero(datosTablero_S.gemasTablero);
            }

        }
        MostrarValores();
    }

    private void EliminarCombinaciones(ResultadosGemasTablero resul)
    {
        DatosTablero datosTablero_S = GetComponent<DatosTablero>();

        for (int i = 0; i < datosTablero_S.numMaxGemasLinea; i++)
        {
            for (int e = 0; e < datosTablero_S.numMaxGemasLinea; e++)
            {
                if(resul.gemasTablero[i, e] > -1)   
                {
                    //destruir y colocar nuevos bloques

                    GameObject antiguo = GameObject.Find(i.ToString() + e.ToString());

                    datosTablero_S.gemasTablero[i, e] = Random.Range(0, 5);   //poner gema aleatoria

                    GameObject nuevo = Instantiate(Gemas[datosTablero_S.gemasTablero[i, e]], new Vector3(i, e, 0), Quaternion.identity) as GameObject;
                    nuevo.transform.SetParent(transform);
                    nuevo.name = i.ToString() + e.ToString();

                    Destroy(antiguo);

                    Debug.Log("Destruimos: " + antiguo.name);                   
                    antiguo.name = "Destruccion";

                }
                    
            }
        }
        
    }
    


    private void MostrarValores()
    {
        DatosTablero datosTablero_S = GetComponent<DatosTablero>();

        textoMatriz.text = string.Empty;

        for (int e = (datosTablero_S.numMaxGemasLinea - 1); e >= 0; e--)  //comenzar a mostrar desde 7-0 en vez de 0-7 que esta mal
        {                                                                  //tb dibujalo tu en una hoja y veras-> ej  e > i ( fila 7 pero columna 0, aver si te aclaras T.T
            for (int i = 0; i < datosTablero_S.numMaxGemasLinea; i++)
            {
                textoMatriz.text += datosTablero_S.gemasTablero[i, e].ToString() + " ";
                
            }
            textoMatriz.text += "\n";
        }
    }

    private void MostrarValoresResultado()
    {
        DatosTablero datosTablero_S = GetComponent<DatosTablero>();

        textoMatriz.text = string.Empty;

        for (int e = (datosTablero_S.numMaxGemasLinea - 1); e >= 0; e--)  //comenzar a mostrar desde 7-0 en vez de 0-7 que esta mal
        {                                                                  //tb dibujalo tu en una hoja y veras-> ej  e > i ( fila 7 pero columna 0, aver si te aclaras T.T
            for (int i = 0; i < datosTablero_S.numMaxGemasLinea; i++)
            {
                textoMatriz.text += datosTablero_S.gemasTablero[i, e].ToString() + " ";

            }
            textoMatriz.text += "\n";
        }
    }
}
