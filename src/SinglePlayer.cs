using UnityEngine;
using UnityEngine.SceneManagement;

public class SinglePlayer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Sets up an AI match: the player moves first and the board seed is random.
    /// </summary>
    public void SinglePLayerOnClick()
    {
        GameManager gmScript = GameObject.Find("Datos").GetComponent<GameManager>();
        gmScript.IniciarInstance();
        gmScript.IA_ok = true;
        gmScript.esMiTurnoOk = true;
        gmScript.semilla = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
        // The match counts as lost until Ganar turns it into a win.
        IniciarDatos.Instance.datos.derrotas++;
        ChangeScene.LoadScene("JuegovsIA");
    }
}
