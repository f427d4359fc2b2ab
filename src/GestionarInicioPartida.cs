/*
 * On Start, hands the scene's victory, defeat and exit canvases, the exit button and both Stats
 * panels to the GameManager singleton, which stores them. SalirPartida closes the room when a
 * manager exists, then returns to MainMenu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GestionarInicioPartida : MonoBehaviour
{
    public GameObject canvasVictoriaGO;
    public GameObject canvasDerrotaGO;
    public GameObject canvasSalirGO;
    public GameObject botonSalirGO;
    public Stats statsPropio;
    public Stats statsEnemigo;


    // Start is called before the first frame update
    void Start()
    {
        GameManager.Instance.canvasVictoriaGO = canvasVictoriaGO;
        GameManager.Instance.canvasDerrotaGO = canvasDerrotaGO;
        GameManager.Instance.canvasSalirGO = canvasSalirGO;
        GameManager.Instance.botonSalirGO = botonSalirGO;
        GameManager.Instance.statsPropios = statsPropio;
        GameManager.Instance.statsEnemigo = statsEnemigo;

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SalirPartida()
    {
        // CerrarSala is skipped when no GameManager instance exists, so leaving still loads the
        // menu.
        if (GameManager.Instance)
        {
            GameManager.Instance.CerrarSala();
        }
        
        SceneManager.LoadScene("MainMenu");
    }
}
