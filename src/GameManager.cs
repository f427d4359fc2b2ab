/*
 * Drives a two-player real-time match over Google Play Games. CreateQuickGame resets state through
 * IniciarInstance and asks the platform for a quick game, with this object as the listener. The
 * platform's callbacks then feed the waiting panel's progress, start the seed exchange and end the
 * match. Packets are UTF-8 strings whose first character picks the handler: "A" carries a seed
 * that settles turn order and the shared seed, and "B" carries a gem move handed to
 * DatosAccionesMultijugador. Ganar, Perder and ConexionPerdida freeze time, show an end canvas and
 * set the stats save flag. Ganar and Perder also arm cerrarSalaOk, which makes Update leave the
 * room about a second later.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using System.Text;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour, RealTimeMultiplayerListener
{
    /// <summary>
    /// Set by IniciarInstance and cleared in OnLeftRoom, so a non-null value means a room setup was
    /// started and not yet left; LeaveRoom, CerrarSala and EnviarPaquete check it before calling
    /// the platform.
    /// </summary>
    static private GameManager sInstance = null;
    
    //tipo de partida
    const int QuickGameOpponents = 1;
    /// <summary>
    /// QuickGameOpponents is passed as both the minimum and the maximum opponent count, so matching
    /// asks for exactly one opponent.
    /// </summary>
    const int GameVariant = 0;

    /// <summary>
    /// Holds the platform's reported progress after OnRoomSetupProgress scales it;
    /// RoomSetupProgress adds a time-based part on top.
    /// </summary>
    static float mRoomSetupProgress = 0.0f;
    /// <summary>
    /// Percent of fake progress added per second of real time since mRoomSetupStartTime.
    /// </summary>
    const float FakeProgressSpeed = 10.0f;
    /// <summary>
    /// Cap on the fake part, reached 5 seconds after the last reset (50 / 10).
    /// </summary>
    const float MaxFakeProgress = 50.0f;
    /// <summary>
    /// Reset in IniciarInstance and on every OnRoomSetupProgress callback, so the fake part
    /// restarts from zero after each real report.
    /// </summary>
    float mRoomSetupStartTime;
    //borde canvas esperar
    public GameObject panelEsperaGO;
    public UnityEngine.UI.Text estadoCargando;
    public GameObject porcentajeCargadoGO;
    public UnityEngine.UI.Image barraCargandoGO;
    public GameObject juegoGO;
    public GameObject canvasVictoriaGO;
    public GameObject canvasDerrotaGO;
    public GameObject canvasSalirGO;
    public GameObject botonSalirGO;
    public bool desconectadoOk = false;
    public bool gameEndedOk = false;
    [HideInInspector]
    public string idEnemigo;
    /// <summary>
    /// Ganar and Perder set cerrarSalaOk and stamp t0CerrarSala; Update uses both to leave the room
    /// after a delay.
    /// </summary>
    public bool cerrarSalaOk = false;
    public float t0CerrarSala;
    /// <summary>
    /// When true, OnEnable sets the instance up itself, turn order is a coin flip and EnviarPaquete
    /// sends nothing.
    /// </summary>
    public bool debugOk = false;
    public Stats statsPropios;
    public Stats statsEnemigo;
    /// <summary>
    /// Decided by comparing seeds when packet "A" arrives, or randomly in debug mode.
    /// </summary>
    public bool esMiTurnoOk = false;

    /// <summary>
    /// Random seed picked in IniciarInstance and sent in packet "A"; after the exchange it holds
    /// the sum of both sides' seeds.
    /// </summary>
    public int semilla;

    public bool IA_ok = false;

    #region variables privadas
    /// <summary>
    /// Each call to EnviarPaquete replaces this array with the encoded packet, so its initial 10
    /// bytes never go out.
    /// </summary>
    public byte[] mPosPacket = new byte[10];
    #endregion
    //sonidos
    public AudioClip sonido11;
    public AudioClip sonido15;
    //canvases
    #region canvases

    public void OnEnable()
    {
        // Enabling this component in the main menu leaves any room still open. Clearing
        // cerrarSalaOk stops a delayed close armed in the last match from firing.
        if (SceneManager.GetActiveScene().name.Equals("MainMenu"))
        {
            CerrarSala();
        }

        cerrarSalaOk = false;

        // Debug mode never goes through CreateQuickGame, so the instance is set up here instead.
        if (debugOk)
        {
            IniciarInstance();
        }

    }

    #endregion
    public void Update()
    {
        // Progress text and bar refresh only while the waiting panel is shown; fillAmount takes 0
        // to 1, so the percent is divided by 100.
        if (panelEsperaGO && panelEsperaGO.activeSelf)
        {
            porcentajeCargadoGO.GetComponent<Text>().text = Mathf.RoundToInt(RoomSetupProgress).ToString() + " %";
            barraCargandoGO.fillAmount = RoomSetupProgress / 100;

            // Past 50 the fake part is used up and anything more must come from the platform, so
            // the status text changes while the room is still not connected.
            if (RoomSetupProgress > MaxFakeProgress)
            {
                if (!IsRoomConnected())
                {
                    estadoCargando.GetComponent<Text>().text = "Searching opponent";
                }
            }
        }

        if (cerrarSalaOk)
        {
            // realtimeSinceStartup ignores Time.timeScale, so the one-second delay still runs out
            // after Ganar or Perder set timeScale to 0.
            if (Time.realtimeSinceStartup - t0CerrarSala > 1.0f)
            {
                if (SceneManager.GetActiveScene().name.Equals("Juego"))
                {
                    CerrarSala();
                }
            }
        }


    }

    public List<Participant> GetPlayers()
    {
        return PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
    }

    public bool IsRoomConnected()
    {
        return PlayGamesPlatform.Instance.RealTime.IsRoomConnected();
    }

    /// <summary>
    /// Null until IniciarInstance runs and again after OnLeftRoom.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            return sInstance;
        }
    }

    /// <summary>
    /// Must run before CreateQuickGame hands sInstance to the platform as listener; it restarts the
    /// progress clock, clears the end-of-match flags and picks a new seed.
    /// </summary>
    public void IniciarInstance()
    {
        sInstance = this;

        //-Panel espera
        DatosAccionesMultijugador.MensajeNuevoRecibido("entra en IniciarInstance");

        mRoomSetupStartTime = Time.realtimeSinceStartup;
        mRoomSetupProgress = 0.0f;

        //-flags
        gameEndedOk = false;
        cerrarSalaOk = false;
        desconectadoOk = false;
        DatosAccionesMultijugador.MensajeNuevoRecibido("entra en IniciarInstance 1");

        Debug.Log("entra en crear insance");
                // Reseeding from the clock's ticks gives each match a different seed; the int
                // Range excludes Int32.MaxValue itself.
                UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;
                semilla = UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue);
        
        DatosAccionesMultijugador.MensajeNuevoRecibido("entra en IniciarInstance2");
        DatosAccionesMultijugador.MensajeNuevoRecibido("entra en IniciarInstance 3");

        if (debugOk)
        {
            // Range(0, 2) returns 0 or 1, so the first turn is a coin flip.
            esMiTurnoOk = UnityEngine.Random.Range(0, 2)>0?true:false;
        }

        DatosAccionesMultijugador.MensajeNuevoRecibido("entra en IniciarInstance 4");
    }


    public void CreateQuickGame()
    {
        IA_ok = false;
        DatosAccionesMultijugador.MensajeNuevoRecibido("entra en create quick game");
               
        IniciarInstance();
        DatosAccionesMultijugador.MensajeNuevoRecibido("pasa iniciar instance");
        // sInstance was just set by IniciarInstance, so this object receives the room callbacks.
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame(
            QuickGameOpponents, QuickGameOpponents,
            GameVariant, sInstance);
    }

    /// <summary>
    /// Worked case: a reported 8% becomes 20, and 3 seconds later the fake part is 30, giving 50.
    /// After 6 seconds the fake part is capped at 50, giving 70. The result never exceeds 99.
    /// </summary>
    public static float RoomSetupProgress
    {
        get
        {
            float fakeProgress = (Time.realtimeSinceStartup - Instance.mRoomSetupStartTime) * FakeProgressSpeed;
            if (fakeProgress > MaxFakeProgress)
            {
                fakeProgress = MaxFakeProgress;
            }

            float progress = (mRoomSetupProgress + fakeProgress);

            return (progress < 99.0f) ? progress : 99.0f;
        }
    }

    /// Called when we successfully leave the room (or fail to create/join a room).
    public void OnLeftRoom()
    {
        // Once cleared, LeaveRoom and CerrarSala do nothing, and EnviarPaquete logs instead of
        // sending.
        sInstance = null;
    }
    
    /// Called when room setup is making progress, values from 0 to 100.
    public void OnRoomSetupProgress(float percent)
    {
        // Multiplying by 2.5 maps a report of 40 to 100. Restarting the clock makes the fake part
        // grow again on top of each new report.
        mRoomSetupProgress = percent * 2.5f;
        mRoomSetupStartTime = Time.realtimeSinceStartup;
    }

    /// Called when room has been created
    public void OnRoomConnected(bool success)
    {
        if (success)
        {
            DatosAccionesMultijugador.MensajeNuevoRecibido("se conecta a la sala!!!");
            DatosAccionesMultijugador.t0Room = Time.realtimeSinceStartup;

            // The match counts as lost until Ganar turns it into a win.
            IniciarDatos.Instance.datos.derrotas++;
            // Sets the same GestionarXML flag that each end handler sets after changing the stats.
            GestionarXML scriptGX = IniciarDatos.Instance.GetComponent<GestionarXML>();
            scriptGX.guardarOk = true;

            // Seed exchange starts only once the room is connected. Receiving packet "A" stops the
            // resending, after one last reliable send of our seed.
            EnviarSemilla.ultimoTiempoEnviado =  Time.realtimeSinceStartup;
            EnviarSemilla.empezarOk = true;
        }
        else
        {
            DatosAccionesMultijugador.MensajeNuevoRecibido("NO se conecta a la sala!!!");
            Debug.Log("Room no conectada");
        }
    }

    /// Called when a remote player has left the room. 
    public void OnParticipantLeft(Participant participant)
    {
        DatosAccionesMultijugador.MensajeNuevoRecibido("OnParticipantLeft");

    }

    /// Called when peer status changes.
    public void OnPeersConnected(string[] peers)
    {
        DatosAccionesMultijugador.MensajeNuevoRecibido("OnPeersConnected");
    }

    /// Called when peer status changes.
    public void OnPeersDisconnected(string[] peers)
    {
        DatosAccionesMultijugador.MensajeNuevoRecibido("OnPeersDisconnected");

        // If the peer drops while the loading scene is up, return to the menu; otherwise the
        // remaining player wins, and gameEndedOk keeps a match that already ended from also
        // counting a win.
        if(SceneManager.GetActiveScene().name.Equals("Cargando"))
        {
            SceneManager.LoadScene("MainMenu");
        }
        //canvas he ganado
        else
        {
             Ganar();
        }
    }

    private Participant GetSelf()
    {
        return PlayGamesPlatform.Instance.RealTime.GetSelf();
    }

    /// <summary>
    /// Does nothing when no instance is set, for example after OnLeftRoom.
    /// </summary>
    public void LeaveRoom()
    {
        if (sInstance != null)
        {
            PlayGamesPlatform.Instance.RealTime.LeaveRoom();
        }
    }

    /// <summary>
    /// Leaves the loss counted in OnRoomConnected as it is and only shows the result; gameEndedOk
    /// makes repeated calls do nothing.
    /// </summary>
    public void Perder()
    {
        //- borde como has perdido
        if (!gameEndedOk)
        {
            GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Sonido = sonido11;
            GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Reproducir();
            GameObject.Find("Cubix").GetComponent<Animator>().SetTrigger("Perder");
            
            Time.timeScale = 0;
            
            if (canvasDerrotaGO)
            {
                canvasDerrotaGO.SetActive(true);
            }

            if (canvasSalirGO)
            {
                canvasSalirGO.SetActive(false);
            }

            if (botonSalirGO)
            {
                botonSalirGO.SetActive(false);
            }
            // Arms the delayed room close that Update carries out.
            cerrarSalaOk = true;
            t0CerrarSala = Time.realtimeSinceStartup;
            gameEndedOk = true;


            GestionarXML scriptGX = IniciarDatos.Instance.GetComponent<GestionarXML>();
            scriptGX.guardarOk = true;
        }
    }

    /// <summary>
    /// Runs its body only once per match through gameEndedOk, and turns the provisional loss into a
    /// win.
    /// </summary>
    public void Ganar()
    {
        if (!gameEndedOk)
        {
            Time.timeScale = 0;

            //- borde que has ganado
            if (canvasVictoriaGO)
            {
                canvasVictoriaGO.SetActive(true);
            }

            if (canvasSalirGO)
            {
                canvasSalirGO.SetActive(false);
            }

            if (botonSalirGO)
            {
                botonSalirGO.SetActive(false);
            }
            cerrarSalaOk = true;
            t0CerrarSala = Time.realtimeSinceStartup;
            gameEndedOk = true;

            GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Sonido = sonido15;
            GameObject.Find("Sonidos").GetComponent<ReproducirSonido>().Reproducir();
            GameObject.Find("Cubix").GetComponent<Animator>().SetTrigger("Ganar");

            GestionarXML scriptGX = IniciarDatos.Instance.GetComponent<GestionarXML>();

            // Example: derrotas 3 becomes 4 on connecting and goes back to 3 here, while victorias
            // goes from 5 to 6.
            IniciarDatos.Instance.datos.derrotas--;
           
            IniciarDatos.Instance.datos.victorias++;
            

            scriptGX.guardarOk = true;
        }

    }

    /// <summary>
    /// Unlike Perder, this plays no sound or animation, does not arm the delayed close and does not
    /// check gameEndedOk; the loss counted on connecting stands.
    /// </summary>
    public void ConexionPerdida()
    {
        if (SceneManager.GetActiveScene().name.Equals("Cargando"))
        {
            SceneManager.LoadScene("MainMenu");
        }
        else
        {
            Time.timeScale = 0;
            if (canvasDerrotaGO)
            {
                canvasDerrotaGO.SetActive(true);
            }

            if (canvasSalirGO)
            {
                canvasSalirGO.SetActive(false);
            }

            if (botonSalirGO)
            {
                botonSalirGO.SetActive(false);
            }

            // Setting gameEndedOk makes a later Ganar or Perder do nothing.
            gameEndedOk = true;
            GestionarXML scriptGX = IniciarDatos.Instance.GetComponent<GestionarXML>();
            scriptGX.guardarOk = true;
        }
    }

    ///Up to 1400 bytes of payload
    /// Called when a packet is received.
    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
    {
        DatosAccionesMultijugador.MensajeNuevoRecibido("llega a OnRealTimeMessageReceived");
        // Null, empty or non-text payloads are dropped before the type character is read.
        if (data == null || data.Length == 0)
        {
            return;
        }
        string packetRec = Encoding.UTF8.GetString(data);
        if (string.IsNullOrEmpty(packetRec))
        {
            return;
        }
        // The first character selects the packet type; any other type falls through the switch
        // unhandled.
        string tipoP = packetRec.Substring(0, 1);
        DatosAccionesMultijugador.MensajeNuevoRecibido("paquete rec: "+ packetRec);
        int semillaRec = 0;

       switch (tipoP)
        {
            case "A":
                
                DatosAccionesMultijugador.MensajeNuevoRecibido("paquete A");
                // The peer keeps sending its seed until it has ours, and sends it once more when it
                // takes ours, so once one seed has been taken the repeats are ignored.
                if (!EnviarSemilla.empezarOk)
                {
                    break;
                }
                // The text after "A" must parse as an int, for example "A-12345" gives -12345;
                // anything else is ignored.
                if (!int.TryParse(packetRec.Substring(1), out semillaRec))
                {
                    break;
                }
                // Stops resending our seed once the peer's seed has arrived, and sends it once more,
                // reliably, so the peer gets it even when this side had not sent it yet.
                EnviarSemilla.empezarOk = false;
                EnviarPaquete("A" + semilla, true);
                // The side with the larger seed takes the first turn; the peer runs the same
                // comparison with the two values swapped.
                if (semilla >= semillaRec)
                {
                    esMiTurnoOk = true;
                }
                else
                {
                    esMiTurnoOk = false;
                }

                // Both sides add the same two seeds, so they end up with the same shared value.
                semilla += semillaRec;
                
                if(semilla > int.MaxValue)
                {
                    semilla -= int.MaxValue;
                }

                // Swaps the waiting panel for the game board once the seeds are settled.
                panelEsperaGO.SetActive(false);
                juegoGO.SetActive(true);
                break;
            case "B":
                // Expects "B", then a gem name, then "/", then the data. In "Bab/xyz" the slash is
                // at index 3, giving name "ab" and data "xyz". An index below 2 means no slash or
                // an empty name, so the packet is ignored.
                int separadorPalabraHasta = packetRec.IndexOf("/");
                if (separadorPalabraHasta < 2)
                {
                    break;
                }
                string nombreGema = packetRec.Substring(1, separadorPalabraHasta - 1);
                string datosGema = packetRec.Substring(separadorPalabraHasta + 1);
                IniciarDatos.Instance.GetComponent<DatosAccionesMultijugador>().MoverGema(nombreGema, datosGema);
                break;
        }
    }

    /// <summary>
    /// Gestiona habilidades del jugador cuando llegan paquetes del enemigo
    /// </summary>
    /// <param name="strPacket"></param>
    private void GestionarHabilidades(string strPacket)
    {
        string tipoHabilidad = strPacket.Substring(0, 1);

        switch (tipoHabilidad)
        {

            case "A": //acuario
                strPacket = strPacket.Substring(1);
                string estado = strPacket.Substring(0, 1);
                if (estado.Equals("1"))
                {
                }
                break;
        }
    }

    //Solo puede ser llamado si eres un jugador el que envia, no funciona si eres unity remote (mobil) porque no interpreta el android logica de google.
    public void EnviarPaquete(string strPacket, bool reliableOk)
    {
      
        // Nothing is sent in debug mode, and nothing is sent when no room instance exists.
        if (!debugOk)
        {
            //Asegurarnos de que Instance es valido
            if (Instance != null)
            {
                mPosPacket = System.Text.Encoding.UTF8.GetBytes(strPacket);

                // Broadcasts to every participant; reliableOk picks reliable or unreliable
                // delivery.
                PlayGamesPlatform.Instance.RealTime.SendMessageToAll(reliableOk, mPosPacket);
            }
            else
            {
                Debug.Log("no se pudo enviar el paquete, Instance == null");
            }
        }

    }
    /// <summary>
    /// Leaves only if an instance exists and the player is signed in; OnLeftRoom then clears
    /// sInstance when the platform reports the leave.
    /// </summary>
    public void CerrarSala()
    {
        DatosAccionesMultijugador.MensajeNuevoRecibido("entra en cerrar sala");
        if (sInstance != null && PlayGamesPlatform.Instance.IsAuthenticated())
        {
            PlayGamesPlatform.Instance.RealTime.LeaveRoom();
        }
    }
}
