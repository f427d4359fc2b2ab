/*
 * Wires the loading screen into the GameManager and starts a quick game. Awake logs whether
 * GameManager.Instance exists. It then stores this panel, the status text, the percentage object,
 * the game object and the progress bar on the manager, and calls CreateQuickGame. SalirPartida
 * leaves the same way as during a match: it closes the room if a manager exists, then loads
 * MainMenu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GestionarMenuCarga : MonoBehaviour
{
    public Text estadoCargando;
    public GameObject porcentajeCargadoGO;
    public GameObject juegoGO;
    public Image barraCargandoGO;
    // Start is called before the first frame update
    void Awake()
    {
        DatosAccionesMultijugador.MensajeNuevoRecibido("entra en el awake de gestionarMenuCarga");
        
        if (GameManager.Instance)
        {
            DatosAccionesMultijugador.MensajeNuevoRecibido("Game Manager esta creado");
        }
        else
        {
            DatosAccionesMultijugador.MensajeNuevoRecibido("Game Manager NO esta creado");
        }

        // The manager is looked up by object name rather than through Instance, so the scene needs
        // an object named Datos that carries GameManager.
        GameObject.Find("Datos").GetComponent<GameManager>().panelEsperaGO = this.gameObject;
        GameObject.Find("Datos").GetComponent<GameManager>().estadoCargando = estadoCargando;
        GameObject.Find("Datos").GetComponent<GameManager>().porcentajeCargadoGO = porcentajeCargadoGO;
        GameObject.Find("Datos").GetComponent<GameManager>().juegoGO = juegoGO;
        GameObject.Find("Datos").GetComponent<GameManager>().barraCargandoGO = barraCargandoGO;
        
        // Called last, after every UI reference on the manager has been assigned.
        GameObject.Find("Datos").GetComponent<GameManager>().CreateQuickGame();
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SalirPartida()
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.CerrarSala();
        }
        
        SceneManager.LoadScene("MainMenu");
    }
}
