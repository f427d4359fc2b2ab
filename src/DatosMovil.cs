/*
 * Serializable save data for wins, losses and the sound flag; Constructor resets counts to zero
 * with sound on.
 */
using UnityEngine;

[System.Serializable]
public class DatosMovil {

    public int victorias;
    public int derrotas;
    public bool sonidoActivadoOk;

    public DatosMovil() {}

    public void Constructor()
    {
        sonidoActivadoOk = true;
        victorias = 0;
        derrotas = 0;
    }
}
