/*
 * Loads a CSV of quoted strings from a TextAsset into a table indexed by column and row. Awake
 * trims trailing whitespace, then RellenarMTextos splits the text on newlines. It sizes the table
 * from the quoted ids in the header line and fills it row by row from the remaining lines, each
 * parsed by ObtenerValoresLinea.
 */
using UnityEngine;

/*
    Script que implementa el sistema de lenguajes mediante CSVs
*/

using System;

public class MultiLanguage : MonoBehaviour {



    public string[,] mTextos;


    public TextAsset csv;


    public string Texto;



    public void Awake()
    {
        Texto = csv.text;

        if (Texto != null)  {
            Texto = EliminarHuecos ();
            RellenarMTextos (Texto);
        }
    }

    string EliminarHuecos()
    {
        // Strips only trailing spaces, newlines and tabs, so the last line does not become an
        // empty row.
        while (Texto.Substring(Texto.Length - 1) == " " ||
               Texto.Substring(Texto.Length - 1) == "\n"||
               Texto.Substring(Texto.Length - 1) == "\t")
        {
            Texto = Texto.Remove(Texto.Length - 1);
        }
        return Texto;
    }

    /// <summary>
    /// Returns one more than the number of occurrences when there are any, for example 5 for four
    /// quotes; callers halve it with integer division, which gives 2 quoted fields.
    /// </summary>
    int ContarCaracteres(string str, string car)
    {
        int numCar = 0;
        int i = str.IndexOf(car);
        while (i > -1)
        {
            i = str.IndexOf(car);
            str = str.Substring(i + 1);
            numCar++;
        }
        Debug.Log("numCar: " + numCar);
        return numCar;
    }

    void RellenarMTextos(string texto)
    {
        string[] saux = texto.Split(new char[] { '\n' });
        // The table is mTextos[column, row]: a header "a","b" with three lines in all gives a 2 by
        // 2 table, since the header line is not counted.
        mTextos = new string[ContarCaracteres(saux[0], "\"")/2, saux.Length-1];

        Debug.Log(saux.Length);

        // Saltamos la primeria linea ya que solo contiene ids 
        for (int lin = 1; lin < saux.Length; lin++)
        {
            string[] texts = ObtenerValoresLinea(saux[lin]);

            for (int datos = 0; datos < texts.Length; datos++)
            {
                mTextos[datos, lin - 1] = texts[datos];

                Debug.Log("mTextos[" + datos + ", " + (lin-1) + "]: " + mTextos[datos, lin - 1]); 
            }
        }
    }

    string[] ObtenerValoresLinea(string texto)
    {
        string[] saux = new string[ContarCaracteres(texto, "\"")/2];

        for (int lin = 0; lin < saux.Length; lin++)
        {

            int index = texto.IndexOf("\"");

            texto = texto.Substring(index + 1);

            saux[lin] = texto.Substring(0, texto.IndexOf("\""));

            texto = texto.Substring(texto.IndexOf("\"") + 1);
        }

        for (int k = 0; k < saux.Length; k++)
        {
            int indexOfSlash = saux[k].IndexOf("\\");
            // Only the first backslash-n escape in each value is replaced with a real newline.
            if (indexOfSlash > -1 && saux[k].Substring(indexOfSlash + 1, 1) == "n")
            {
                saux[k] = saux[k].Substring(0, indexOfSlash) + "\n" + saux[k].Substring(indexOfSlash + 2);
            }
        }

        return saux;
    }
}
