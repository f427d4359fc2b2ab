/*
 * Animates one gem to posicion over tiempo seconds of real time. The gem moves straight along x
 * when the target x differs from the start, and along y otherwise. Meanwhile its z follows a
 * half-sine arc and its scale pulses. On arrival the component snaps the gem to the target and
 * removes itself. A dominant move that makes unions calls RealizarUniones on the board, while a
 * move that neither makes unions nor is already returning adds a new MoverGema that sends the gem
 * back.
 */
using UnityEngine;

public class MoverGema : MonoBehaviour
{
    [HideInInspector]
    public Vector3 posicion;   //1 no la tocas, le digo a donde llegar con 2 en el ins
    /// <summary>
    /// The dominant gem arcs toward negative z and grows, the other toward positive z and shrinks;
    /// only the dominant one triggers unions, and in the horizontal branch also the sound.
    /// </summary>
    public bool dominante_ok;
    private bool horizontal_ok;
    /// <summary>
    /// A mover with creaUniones_ok or estaVolviendo_ok set stops at its target; with both clear it
    /// schedules a return to its start.
    /// </summary>
    public bool creaUniones_ok;
    public bool estaVolviendo_ok;
    public float x_positionFinal;   //2
    public float y_positionFinal;   //2
    public float x_positionInicial;  //teniendo la posicion final y el tiempo en el que tiene que llegar
    public float y_positionInicial;
    private float x_distancia;
    private float y_distancia;
    private float x_distanciaTotal;
    private float y_distanciaTotal;
    private float t0;
    public float tiempo = 0.5f;
    /// <summary>
    /// Peak distance along z, reached halfway through the move.
    /// </summary>
    public float PuntoMaximoParabola = 1f;

    private Vector3 scaleInicial;

    void Start()
    {
        gameObject.tag = "Movimiento";

        // The original scale is kept so each step adds or subtracts the pulse from it, and the end
        // restores it exactly.
        scaleInicial = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
        t0 = Time.realtimeSinceStartup;
        //inicializando las variables iniciales (posicion actual)
        x_positionInicial = transform.position.x;
        y_positionInicial = transform.position.y;
        //inicializando variables finales (posicion a la que tiene que llegar)
        x_positionFinal = posicion.x;
        y_positionFinal = posicion.y;
        //calculamos cuanta distancia tiene que recorrer
        x_distanciaTotal = x_positionFinal - x_positionInicial;
        y_distanciaTotal = y_positionFinal - y_positionInicial;

        // Exact float comparison; a target that differs in both x and y moves only along x, and y
        // jumps at the final snap.
        if (posicion.x != transform.position.x)
        {
            horizontal_ok = true;
        }
        else
        {
            horizontal_ok = false;
        }
    }
    //dibaja una curva gradual
    void FixedUpdate()
    {
        if (horizontal_ok)
        {
            // Position comes from total elapsed time, not a per-step increment, so uneven step
            // intervals cause no drift.
            float t = Time.realtimeSinceStartup - t0;
            float tp = x_distanciaTotal / tiempo;

            x_distancia = x_positionInicial + (tp * t);
            // puntoBezier runs from 0 to 1, so sin(π·p) is 0 at both ends and 1 midway. Example:
            // with tiempo 0.5 and t 0.25, z is 0.1 and the gem sits at ±1 along z.
            float puntoBezier = t / tiempo;
            float z = Mathf.Sin(puntoBezier * Mathf.PI)*0.1f;

            if (!dominante_ok)
            {
                transform.localScale = new Vector3(-z + scaleInicial.x, -z + scaleInicial.y, -z + scaleInicial.z);
                transform.position = new Vector3(x_distancia, y_positionInicial, Mathf.Sin(puntoBezier * Mathf.PI) * PuntoMaximoParabola);
            }
            else
            {
                transform.localScale = new Vector3(z + scaleInicial.x, z + scaleInicial.y, z + scaleInicial.z);
                transform.position = new Vector3(x_distancia, y_positionInicial, -Mathf.Sin(puntoBezier * Mathf.PI) * PuntoMaximoParabola);
            }

            // The last step can overshoot the target, so position and scale are snapped exactly.
            if (tiempo - (Time.realtimeSinceStartup - t0) <= 0)
            {
                transform.localScale = new Vector3(scaleInicial.x, scaleInicial.y, scaleInicial.z);
                transform.position = new Vector3(posicion.x, posicion.y, posicion.z);
                if (dominante_ok && creaUniones_ok)
                {
                    GameObject.Find("Tablero").GetComponent<DatosTablero>().RealizarUniones();
                }
                if (!creaUniones_ok && !estaVolviendo_ok)
                {
                    if (dominante_ok)
                    {
                        GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Sonido = GameObject.Find("Tablero").GetComponent<DatosTablero>().sonido19;
                        GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Reproducir();
                    }

                    // The new mover's Start reads the current position, now posicion, as its start
                    // and heads back to this move's start in 0.2 s, with the roles flipped and
                    // estaVolviendo_ok set so it stops there.
                    MoverGema moverGema_S = gameObject.AddComponent<MoverGema>();
                    //si se le asigna la posicion final a la que llego dominante (la que has movido) se queda tb atras
                    moverGema_S.posicion = new Vector3(x_positionInicial, y_positionInicial, 0);
                    moverGema_S.dominante_ok = !dominante_ok;
                    moverGema_S.creaUniones_ok = false;
                    moverGema_S.estaVolviendo_ok = true;
                    moverGema_S.tiempo = 0.2f;
                }
                // Removes only this component, not the gem.
                Destroy(this);
            }
        }

        else
        {
            // Same as the horizontal branch along y, except no sound plays before the return.
            float t = Time.realtimeSinceStartup - t0;
            float tp = y_distanciaTotal / tiempo;

            y_distancia = y_positionInicial + (tp * t);
            float puntoBezier = t / tiempo;
            float z = Mathf.Sin(puntoBezier * Mathf.PI) * 0.1f;


            if (!dominante_ok)
            {
                transform.localScale = new Vector3(-z + scaleInicial.x, -z + scaleInicial.y, -z + scaleInicial.z);
                transform.position = new Vector3(x_positionInicial, y_distancia, Mathf.Sin(puntoBezier * Mathf.PI) * PuntoMaximoParabola);
            }
            else
            {
                transform.localScale = new Vector3(z + scaleInicial.x, z + scaleInicial.y, z + scaleInicial.z);
                transform.position = new Vector3(x_positionInicial, y_distancia, -Mathf.Sin(puntoBezier * Mathf.PI) * PuntoMaximoParabola);
            }

             
            if (tiempo - (Time.realtimeSinceStartup - t0) <= 0)
            {
                transform.localScale = new Vector3(scaleInicial.x, scaleInicial.y, scaleInicial.z);
                transform.position = new Vector3(posicion.x, posicion.y, posicion.z);
                if (dominante_ok && creaUniones_ok)
                {
                    GameObject.Find("Tablero").GetComponent<DatosTablero>().RealizarUniones();
                }
                if (!creaUniones_ok && !estaVolviendo_ok)
                {
                    MoverGema moverGema_S = gameObject.AddComponent<MoverGema>();
                    //si se le asigna la posicion final a la que llego dominante (la que has movido) se queda tb atras
                    moverGema_S.posicion = new Vector3(x_positionInicial, y_positionInicial, 0);
                    moverGema_S.dominante_ok = !dominante_ok;
                    moverGema_S.creaUniones_ok = false;
                    moverGema_S.estaVolviendo_ok = true;
                    moverGema_S.tiempo = 0.2f;
                }

                Destroy(this);
            }
        }
        
    }

    void OnDestroy()
    {
        // A swap without unions hands the tag on to the return mover added above, so only that one
        // clears it.
        if (creaUniones_ok || estaVolviendo_ok)
        {
            gameObject.tag = "Untagged";
        }
    }
}
