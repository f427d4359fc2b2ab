/*
 * Keeps the first instance alive across scene loads and destroys any later copy, so one persists.
 */
using UnityEngine;

public class DontDestroyOnLoadDatos : MonoBehaviour {

    //-----------------------
    // Use this for initialization
    private static DontDestroyOnLoadDatos dontDestroy;
    //-----------------------

    void Start()
    {
        if (dontDestroy == null)
        {
            dontDestroy = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (dontDestroy != this)
        {
            // A copy arrives when a scene holding this object is loaded again.
            Destroy(gameObject);
        }
    }
}
