/*
 * Starts loading sceneName in the background as soon as the object starts. Each frame it shows the
 * progress on an optional loading bar image and its child Text as a whole percentage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ChangeSceneAsync : MonoBehaviour {

    public string sceneName;
    public static float t0;

    private AsyncOperation asyncOp;
    public GameObject barraCargado;

    //-------------------------------------------------------------

    private void Awake()
    {
        // The static field keeps the real time at which this object woke, readable from any class.
        t0 = Time.realtimeSinceStartup;
    }

    // Use this for initialization
    void Start () {
        CambiarEscena();
	}


    public void CambiarEscena()
    {
        asyncOp = SceneManager.LoadSceneAsync(sceneName);
    }

	// Update is called once per frame
	void Update () {

        //--------------
        if (barraCargado)
        {
            Debug.Log(asyncOp.progress*100f);
            // AsyncOperation.progress goes from 0 to 1, so it maps straight onto fillAmount.
            barraCargado.GetComponent<Image>().fillAmount = asyncOp.progress;
            // Invariant culture makes the decimal separator a dot, so the trimming below can find
            // it; 0.3456 becomes "34.56" and then "34 %".
            barraCargado.GetComponentInChildren<Text>().text = RecortarDecimales((asyncOp.progress * 100f).ToString(System.Globalization.CultureInfo.InvariantCulture), 0) + " %";
        }
        //--------------

    }

    //-------------
    private string RecortarDecimales(string str, int numDec)
    {
        // With numDec 0, "34.56" is cut before the dot. A string with no dot, such as "100", is
        // returned unchanged.
        int indexPC = str.IndexOf(".");
        Debug.Log(indexPC);
        if (indexPC > -1)
        {
            if (numDec > 0)
            { str = str.Substring(0, indexPC + 1 + numDec); } else
            { str = str.Substring(0, indexPC); }
        }

        Debug.Log("str: " + str);

        return str;
    }
    //-------------

    //--------------------------------------------
    void SyncLoadLevel(string levelName)
    {
        asyncOp = SceneManager.LoadSceneAsync(levelName);
        Load();
    }

    IEnumerator Load()
    {
        yield return asyncOp;    // Wait until the asynchronous scene fully loads
    }
    //--------------------------------------------



}
