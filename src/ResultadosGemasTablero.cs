/*
 * Holds a board match result: an 8 by 8 gem grid and three join lists of 100 slots each.
 * Constructor must be called before use; it allocates these arrays, fills every entry with -1 and
 * sets resultado_ok to false.
 */
using UnityEngine;

public class ResultadosGemasTablero : MonoBehaviour {


    public bool resultado_ok;
    public int[,] gemasTablero;

    public int numMaxGemasLinea;

    public int[] uniones3;
    public int[] uniones4;
    public int[] uniones5;
    

    public void Constructor()
    {
        resultado_ok = false;
        numMaxGemasLinea = 8;
        uniones3 = new int[100];
        uniones4 = new int[100];
        uniones5 = new int[100];

        for (int i = 0; i < 100; i++)
        {
            uniones3[i] = -1;
            uniones4[i] = -1;
            uniones5[i] = -1;
        }

        gemasTablero = new int[numMaxGemasLinea, numMaxGemasLinea];

        for (int i = 0; i < numMaxGemasLinea; i++)
        {
            for (int j = 0; j < numMaxGemasLinea; j++)
            {
                gemasTablero[i, j] = -1;
            }
        }

        

    }




}
