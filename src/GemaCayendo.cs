using UnityEngine;

/// <summary>
/// Drops a gem straight down to posicion over tiempo seconds at constant speed. x stays the same.
/// </summary>
public class GemaCayendo : MonoBehaviour {
    [HideInInspector]
    public Vector3 posicion;   //1 no la tocas, le digo a donde llegar con 2 en el ins
    public float x_positionFinal;   //2
    public float y_positionFinal;   //2
    
    public float x_positionInicial;  //teniendo la posicion final y el tiempo en el que tiene que llegar
    public float y_positionInicial;
    private float y_distancia;
    private float y_distanciaTotal;
    private float t0;
    public float tiempo = 0.5f;
    public float PuntoMaximoParabola = 1f;

    void Start()
    {
        // The tag marks the gem as moving until this component is destroyed.
        gameObject.tag = "Movimiento";
        

        t0 = Time.realtimeSinceStartup;
        //inicializando las variables iniciales (posicion actual)
        x_positionInicial = transform.position.x;
        y_positionInicial = transform.position.y;
        
        //inicializando variables finales (posicion a la que tiene que llegar)
        x_positionFinal = posicion.x;
        y_positionFinal = posicion.y;
        
        //calculamos cuanta distancia tiene que recorrer
        y_distanciaTotal = y_positionFinal - y_positionInicial;

        
        
    }

    void Update()
    {
        float t = Time.realtimeSinceStartup - t0;
        // Speed. Example: a fall of -2 units over 0.5 s gives -4 units per second.
        float tp = y_distanciaTotal / tiempo;
        y_distancia = y_positionInicial + (tp * t);
        
        transform.position = new Vector3(x_positionInicial, y_distancia, 0);

        // Snaps to the exact target to absorb overshoot from the last frame. The board check for
        // matches runs 0.5 s later.
        if (tiempo - (Time.realtimeSinceStartup - t0) <= 0)
        {
            transform.position = new Vector3(posicion.x, posicion.y, posicion.z);
            GameObject.Find("Tablero").GetComponent<DatosTablero>().Invoke("RealizarUniones", 0.5f);
            Destroy(this);
        }
        
        else
        {
            DatosTablero.gemaMoviendoseOk = true;
        }
    }

    void OnDestroy()
    {
        gameObject.tag = "Untagged";
    }
}
