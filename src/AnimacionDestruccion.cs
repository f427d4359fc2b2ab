/*
 * Breaks the object apart as soon as it starts: it scatters numCopias physics copies of trozo,
 * briefly shows its third child as a detached effect, then destroys trozo and itself.
 */
using UnityEngine;

public class AnimacionDestruccion : MonoBehaviour {

    public GameObject trozo;
    public int numCopias = 23;

	// Use this for initialization
	void Start () {
       
        for (int i = 0; i < numCopias; i++)
        {
            // Each copy appears within one unit of this object on every axis and is pushed
            // outward, then removed after three seconds.
            GameObject clone = Instantiate(trozo, new Vector3(transform.position.x + UnityEngine.Random.Range(-1f, 1f), transform.position.y + UnityEngine.Random.Range(-1f, 1f), transform.position.z + UnityEngine.Random.Range(-1f, 1f)), transform.rotation) as GameObject;
            clone.AddComponent<Rigidbody>();
            clone.GetComponent<Rigidbody>().AddExplosionForce(1000, transform.position, 1500);
            Destroy(clone, 3f);
        }
        transform.GetChild(2).gameObject.SetActive(true);
        Destroy(transform.GetChild(2).gameObject, 0.35f);
        // Detaching comes last because, once the child leaves, GetChild(2) would return a
        // different child.
        transform.GetChild(2).SetParent(null);
        Destroy(trozo);
        
        Destroy(gameObject);

	
	}
	
	// Update is called once per frame
	void Update () {

       

	}
}
