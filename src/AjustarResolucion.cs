/*
 * Stretches this object's transform at startup so a layout designed for the wActual:hActual aspect
 * fits the real screen. It scales the vertical axis in landscape or the horizontal axis in
 * portrait. Unless centradoOk is set, it also moves the object to make up for the change.
 */
using UnityEngine;

public class AjustarResolucion : MonoBehaviour {

    /// <summary>
    /// When true, the object's position is left as it is and only the scale changes.
    /// </summary>
    public bool centradoOk;
    //------------------------------------------------------------------
    //-------------------------------------------
    public float wActual = 16f;  //Normal Reso para las UI
    public float hActual = 10f;  //Normal Reso para las UI
    public bool LandscapeOK = true;

    //-------------------------------------------
    //------------------------------------------------------------------

    //------------------------------------------------------------------
    //------
    public static float ratio;

    private float wScreen;
    private float hScreen;
    //------------------------------------------------------------------

	// Use this for initialization
	void Start () {
        
        //------------
        wScreen = (float)Screen.width;
        hScreen = (float)Screen.height;
        //------------

        //------------
        if (LandscapeOK) {
            // Example: a 1920x1080 screen with the default 16:10 design gives (1080/1920)/(10/16)
            // = 0.5625/0.625 = 0.9.
            ratio = ( hScreen / wScreen ) / ( hActual/wActual );
        } else {
            // Portrait compares width over height instead, so the result multiplies the x scale.
            ratio = ( (float)Screen.width / (float)Screen.height ) / ( wActual / hActual );
        }
        
        // The result goes in a static field, so every instance shares it and the last one to run
        // Start sets it.
        Debug.Log(ratio);
        //------------

        //------------------------------------------------------------------
        if (LandscapeOK)
        {
            // Only y is multiplied, so with a ratio of 0.9 a y scale of 1 becomes 0.9.
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y * ratio, transform.localScale.z);
            if (!centradoOk) {
                // For 1080 pixels and a ratio of 0.9 the offset is 1080*(-0.1)/2 = -54 times down,
                // which moves the object up 54 units.
                transform.localPosition += ( Screen.height * (ratio - 1f) / 2f * Vector3.down );
            }
        }
        else
        {
            transform.localScale = new Vector3(transform.localScale.x * ratio, transform.localScale.y, transform.localScale.z);
            if (!centradoOk)
            {
                // This replaces the whole position with the scaled x alone, so y and z become 0.
                transform.localPosition = ( transform.localPosition.x * ratio * Vector3.right );
            }
        }
        //------------------------------------------------------------------

    }
	
	// Update is called once per frame
	void Update () {
		
	}

}
