/*
 * Keeps a single music object across scene changes: the first is stored statically and kept, and
 * later copies destroy themselves.
 */
using UnityEngine;

public class DontDestroyOnLoadMusica : MonoBehaviour {

	//-----------------------
	// Use this for initialization
	private static DontDestroyOnLoadMusica dontDestroy;
	//-----------------------

	void Start()
	{
        if (dontDestroy == null)
        {
            dontDestroy = this;
            // The object is no longer unloaded with its scene, so its audio keeps going.
            DontDestroyOnLoad(gameObject);
        }
        else if (dontDestroy != this)
        {
            Destroy(gameObject);
        }
    }
}
