/*
 * Abrir opens the address stored in URL through Application.OpenURL.
 */
using UnityEngine;

public class AbrirURL : MonoBehaviour
{
    public string URL;

    public void Abrir()
    {
        Application.OpenURL(URL);
    }
}
