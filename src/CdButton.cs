/*
 * Runs a cooldown on a UI Button. The button is locked when this component is enabled, and the
 * radial image empties over timeCD seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class CdButton : MonoBehaviour {

    public float timeCD;
    public Image amountImage;
    private float t0;

    //----------------

    private void OnEnable()
    {
        // Real time is used, so the cooldown keeps running while Time.timeScale is 0.
        t0 = Time.realtimeSinceStartup;
        GetComponent<Button>().enabled = false;
    }

    //----------------

    // Update is called once per frame
    void Update () {

        //----------------
        float t = Time.realtimeSinceStartup - t0;

        if (t < timeCD)
        {
            // With timeCD 4 and 1 second gone, the fill is 1 - 0.25 = 0.75.
            amountImage.fillAmount = (1f - (t / timeCD));

        } else
        {
            amountImage.fillAmount = 0f;
            GetComponent<Button>().enabled = true;
            // Turning the component off stops Update, and enabling it again restarts the cooldown
            // through OnEnable.
            GetComponent<CdButton>().enabled = false;
        }

        //----------------
    }
}
