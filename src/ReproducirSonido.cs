using UnityEngine;

/// <summary>
/// Plays Sonido once through this object's AudioSource, while sound is on in the saved data.
/// </summary>
public class ReproducirSonido : MonoBehaviour {

    public AudioClip Sonido;

    public void Reproducir()
    {
        if (IniciarDatos.Instance.datos.sonidoActivadoOk)
        {
            GetComponent<AudioSource>().PlayOneShot(Sonido);
        }
    }
}
