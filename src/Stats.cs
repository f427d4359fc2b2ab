/*
 * Holds one side's life, rage, counter and defence, and shows them on its bars and texts every
 * frame. AplicarStats turns the board's pending modifiers into calls delayed one second apart,
 * each taking its amount from a queue. It then decides whose turn is next, schedules the AI when
 * it should play and resets the board's modifiers. The two sides find each other through the
 * object names Canvas Propio and Canvas Enemigo, so those names decide who is hit and whether the
 * match is won or lost. All damage, blast and counter values use integer percentages.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stats : MonoBehaviour
{
    [Header("Vida")]
    public int vidaMax = 300;
    public int vidaActual = 300;
    public Image barraVidaImage;
    public Text vidaText;

    [Header("Rage")]
    public int rageMax = 100;
    public int rageActual = 100;
    public Image barraRageImage;
    public Text rageText;

    /// <summary>
    /// Counter is the percentage of each hit taken by this side that goes back to the attacker. It
    /// only grows until ReiniciarCounterDefense clears it.
    /// </summary>
    [Header("Counter")]
    public int counter;
    public GameObject counterGO;
    public Text counterText;
    private bool turnoRepitiendoseOk;
    /// <summary>
    /// Amount for the delayed effect currently running, refilled from cantidades at the start of
    /// each effect.
    /// </summary>
    private int cantAux;
    /// <summary>
    /// The amounts of the delayed Invoke calls below, in the order they run.
    /// </summary>
    private System.Collections.Generic.Queue<int> cantidades = new System.Collections.Generic.Queue<int>();

    /// <summary>
    /// Defence is the percentage removed from damage this side takes. It is capped at 100 in
    /// AplicarDefense and cleared together with counter.
    /// </summary>
    [Header("Defense")]
    public int defense;
    public GameObject defenseGO;
    public Text defenseText;

    public AudioClip sonido5;
    public AudioClip sonido9;

    /// <summary>
    /// Overrides inspector values: life starts full and rage starts at 0.
    /// </summary>
    void Start()
    {
        vidaActual = vidaMax;
        rageActual = 0;
    }

    // Update is called once per frame
    void Update()
    {
        //rellenar barra vida
        barraVidaImage.fillAmount = (float)vidaActual / (float)vidaMax;

        // Bars fill by fraction of the maximum; for example, 75 of 100 rage gives 0.75. The effect
        // methods keep life between 0 and vidaMax and reset rage at rageMax.
        barraRageImage.fillAmount = (float)rageActual / (float)rageMax;

        vidaText.text = vidaActual.ToString();
        rageText.text = rageActual.ToString();
        
        // The counter and defence badges appear only while their value is positive.
        if(counter > 0)
        {
            counterGO.SetActive(true);
            counterText.text = counter.ToString() + " %";
        }
        else
        {
            counterGO.SetActive(false);
        }

        if (defense > 0)
        {
            defenseGO.SetActive(true);
            defenseText.text = defense.ToString() + " %";
        }
        else
        {
            defenseGO.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing when the board reports no modifiers.
    /// </summary>
    public void AplicarStats()
    {

        DatosTablero datosTableroScript;
        datosTableroScript = GameObject.Find("Tablero").GetComponent<DatosTablero>();
        // Count of modifier entries. The id and amount of each entry share its index in
        // vModificadorStatId and vModificadorStatCant.
        int numModificadores = datosTableroScript.ObtenerIndiceModificadores();

        if (numModificadores > 0)
        {
            turnoRepitiendoseOk = false;

            Stats statsEnemigo;
            if (this.gameObject.name == "Canvas Propio")
            {
                statsEnemigo = GameObject.Find("Canvas Enemigo").GetComponent<Stats>();
            }
            else
            {
                statsEnemigo = GameObject.Find("Canvas Propio").GetComponent<Stats>();
            }

            // With three modifiers, the calls fire at 0, 1 and 2 seconds. Ids outside 0 to 4 are
            // neither enqueued nor scheduled, so the queue stays in step with the calls that do
            // fire.
            for (int n = 0; n < numModificadores; n++)
            {
                switch (datosTableroScript.vModificadorStatId[n])
                {
                    case 0:
                        cantidades.Enqueue(datosTableroScript.vModificadorStatCant[n]);
                        // Each modifier is delayed n seconds so the effects play one after
                        // another, each taking its own amount from cantidades.
                        Invoke("AplicarCounter", n);
                        break;
                    case 1:
                        cantidades.Enqueue(datosTableroScript.vModificadorStatCant[n]);
                        Invoke("AplicarDefense", n);
                        break;
                    case 2:
                        cantidades.Enqueue(datosTableroScript.vModificadorStatCant[n]);
                        Invoke("AplicarDanyo", n);
                        break;
                    case 3:
                        cantidades.Enqueue(datosTableroScript.vModificadorStatCant[n]);
                        Invoke("AplicarRage", n);
                        break;
                    case 4:
                        cantidades.Enqueue(datosTableroScript.vModificadorStatCant[n]);
                        Invoke("AplicarCuracion", n);
                        break;
                }
            }

            //modificadores: repetir turno
            if (datosTableroScript.repiteTurnoOk)
            {
                // A repeated turn keeps play with whoever just moved: the own canvas gets the turn
                // back and the enemy canvas keeps it.
                turnoRepitiendoseOk = true;

                DatosAccionesMultijugador.MensajeNuevoRecibido("entra en repite turno");

                if (this.gameObject.name == "Canvas Propio")
                {
                    GameManager.Instance.esMiTurnoOk = true;
                }
                else
                {
                    GameManager.Instance.esMiTurnoOk = false;
                }
            }
            else
            {
                // The rival's counter and defence end once they have served this turn's delayed
                // effects, the last of which runs at numModificadores - 1 seconds.
                statsEnemigo.Invoke("ReiniciarCounterDefense", numModificadores - 1);
            }


             // In games against the AI, the AI moves next when the turn passed to it or it earned
             // a repeat. The delay of 1.5 s plus one second per modifier lets every scheduled
             // effect finish first; for example, 3 modifiers give 4.5 s.
             if (GameManager.Instance.IA_ok)
             {
                 if (this.gameObject.name == "Canvas Propio" && !datosTableroScript.repiteTurnoOk || this.gameObject.name == "Canvas Enemigo" && datosTableroScript.repiteTurnoOk)
                 {
                     Debug.Log("HOLA SOY LA IA JODETE");
                     GameObject.Find("Tablero").GetComponent<SeleccionarGema>().Invoke("PensarMovimientoIA", 1.5f + numModificadores);
                 }
             }

            // repiteTurnoOk is cleared only after the AI check above has read it.
            datosTableroScript.repiteTurnoOk = false;

            datosTableroScript.ResetearModificadores();

            //comprobar con la nueva informacion de las stats
            datosTableroScript.ComprobarReinicioTablero();
        }
    }
    /// <summary>
    /// Runs on the rival, scheduled from AplicarStats when no repeat turn is granted.
    /// </summary>
    void ReiniciarCounterDefense()
    {
        counter = 0;
        defense = 0;
        Debug.Log("REINICIANDO STATSS!!!!");
    }

    /// <summary>
    /// Adds the queued amount to counter with no cap and plays the sound. The Cubix jump animation
    /// plays only for the own canvas.
    /// </summary>
    void AplicarCounter()
    {
        cantAux = cantidades.Dequeue();
        DatosTablero datosTableroScript = GameObject.Find("Tablero").GetComponent<DatosTablero>();

        GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Sonido = sonido9;
        GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Reproducir();

        if (this.gameObject.name == "Canvas Propio")
        {
            GameObject.Find("Cubix").GetComponent<Animator>().SetTrigger("SaltarAnim");
        }

        counter += cantAux;

        Debug.Log("se aplica " + cantAux + " de counter a ti mismo");
    }

    /// <summary>
    /// Defence is capped at 100 after adding, so 80 plus 40 gives 100 and the damage factor 100 -
    /// defense never goes negative.
    /// </summary>
    void AplicarDefense()
    {
        cantAux = cantidades.Dequeue();
        defense += cantAux;

        GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Sonido = sonido9;
        GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Reproducir();

        if (this.gameObject.name == "Canvas Propio")
        {
            GameObject.Find("Cubix").GetComponent<Animator>().SetTrigger("SaltarAnim");
        }

        Debug.Log("se aplica " + cantAux + "de defensa a ti mismo");

        if (defense > 100)
        {
            defense = 100; 
        }
    }
    /// <summary>
    /// Deals the queued amount to the rival, reduced by its defence, and this side takes back a
    /// share set by the rival's counter.
    /// </summary>
    void AplicarDanyo()
    {
        cantAux = cantidades.Dequeue();
        GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Sonido = sonido9;
        GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Reproducir();

        if (this.gameObject.name == "Canvas Propio")
        {
            GameObject.Find("Cubix").GetComponent<Animator>().SetTrigger("SaltarAnim");
        }

        Stats statsEnemigo;
        if (this.gameObject.name == "Canvas Propio")
        {
            statsEnemigo = GameObject.Find("Canvas Enemigo").GetComponent<Stats>();
        }
        else
        {
            statsEnemigo = GameObject.Find("Canvas Propio").GetComponent<Stats>();
        }

        Debug.Log("se aplica " + cantAux * (100 - statsEnemigo.defense)/100 + "de daño al rival");

        // Integer math truncates. 40 damage against 25 defence gives 40*75/100 = 30, and with a
        // rival counter of 50 this side takes 40*50/100 = 20.
        statsEnemigo.vidaActual = statsEnemigo.vidaActual - (cantAux * (100 - statsEnemigo.defense)) / 100;
        this.vidaActual = this.vidaActual - (cantAux * statsEnemigo.counter) / 100;

        if (statsEnemigo.counter > 0)
        {
            Debug.Log("se aplica " + (cantAux * statsEnemigo.counter) / 100 + "de daño a ti mismo (COUNTER)");
        }

        //comprobar si has perdido o ganado
        if (vidaActual <= 0)
        {
            // Life is clamped at 0 for display before FinPartida reports the result; this side's
            // life is checked before the rival's.
            vidaActual = 0;
            FinPartida(this);
            Debug.Log("PIERDES");
        }
        if (statsEnemigo.vidaActual <= 0)
        {
            statsEnemigo.vidaActual = 0;
            FinPartida(statsEnemigo);
            Debug.Log("GANAS");
        }
    }

    /// <summary>
    /// Adds the queued amount to rage. Reaching rageMax empties rage, discarding any excess, and
    /// fires a fixed 100-point blast scaled by defence and counter like AplicarDanyo.
    /// </summary>
    void AplicarRage()
    {
        cantAux = cantidades.Dequeue();
        GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Sonido = sonido9;
        GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Reproducir();

        if (this.gameObject.name == "Canvas Propio")
        {
            GameObject.Find("Cubix").GetComponent<Animator>().SetTrigger("SaltarAnim");
        }

        Stats statsEnemigo;
        if (this.gameObject.name == "Canvas Propio")
        {
            statsEnemigo = GameObject.Find("Canvas Enemigo").GetComponent<Stats>();
        }
        else
        {
            statsEnemigo = GameObject.Find("Canvas Propio").GetComponent<Stats>();
        }
        rageActual = rageActual + cantAux;

        Debug.Log("se aplica " + cantAux + "de rage a ti mismo");
        
        if (rageActual >= rageMax)
        {
            rageActual = 0;
            // For example, rival defence 25 gives 100*75/100 = 75 damage, and a rival counter of
            // 30 returns 30 to this side.
            statsEnemigo.vidaActual = statsEnemigo.vidaActual - (100 * (100 - statsEnemigo.defense)) / 100;
            this.vidaActual = this.vidaActual - (100 * statsEnemigo.counter) / 100;

            Debug.Log("se aplica " + (100 * (100 - statsEnemigo.defense)) / 100 + "de daño al rival");

            if (statsEnemigo.counter > 0)
            {
                Debug.Log("se aplica " + (100 * statsEnemigo.counter) / 100 + "de daño a ti mismo (COUNTER)");
            }

            //comprobar si has perdido o ganado
            if (vidaActual <= 0)
            {
                vidaActual = 0;
                FinPartida(this);
                Debug.Log("PIERDES");
            }
            if (statsEnemigo.vidaActual <= 0)
            {
                statsEnemigo.vidaActual = 0;
                FinPartida(statsEnemigo);
                Debug.Log("GANAS");
            }
        }
    }

    /// <summary>
    /// The side whose life reached 0 loses: the match is lost when it is this player's own canvas,
    /// and won when it is the enemy's.
    /// </summary>
    void FinPartida(Stats statsSinVida)
    {
        if (statsSinVida.gameObject.name == "Canvas Propio")
        {
            GameManager.Instance.Perder();
        }
        else
        {
            GameManager.Instance.Ganar();
        }
    }

    /// <summary>
    /// Heals by the queued amount, capped at vidaMax: 280 plus 50 with a maximum of 300 gives 300.
    /// </summary>
    void AplicarCuracion()
    {
        cantAux = cantidades.Dequeue();
        GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Sonido = sonido9;
        GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Reproducir();

        if (this.gameObject.name == "Canvas Propio")
        {
            GameObject.Find("Cubix").GetComponent<Animator>().SetTrigger("SaltarAnim");
        }

        this.vidaActual = this.vidaActual + cantAux;

        Debug.Log("se aplica " + cantAux + "de curacion a ti mismo");

        if (vidaActual > vidaMax)
        {
            vidaActual = vidaMax;
        }
    }
}
