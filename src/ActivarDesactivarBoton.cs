using UnityEngine;

public class ActivarDesactivarBoton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Flips the object's active state, judged by activeInHierarchy rather than activeSelf.
    /// </summary>
    public void ActivarDesactivar(GameObject Boton)
    {
        if (Boton.activeInHierarchy)
        {
            Boton.SetActive(false);
        } else
        {
            Boton.SetActive(true);
        }
    }
}
