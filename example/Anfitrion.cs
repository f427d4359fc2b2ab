/*
 * Parses typed command lines and acts on the running scene through the engine host. It can click a
 * UI button found by object name, turn board coordinates into a screen touch through the main
 * camera, press Escape, or print the active scene with its enabled texts. Ejecutar returns how
 * many frames the caller lets run before it takes the next line, and -1 means stop.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The typed commands of the host: click NAME, tap X Y, key escape, wait S, show, quit.
/// </summary>
public class Anfitrion
{
    private readonly TextWriter salida;

    public Anfitrion(TextWriter salida)
    {
        this.salida = salida;
    }

    /// <summary>
    /// Runs one command line and returns how many frames should run before the next one, or -1
    /// to stop.
    /// </summary>
    public int Ejecutar(string linea)
    {
        // The line is split at the first space only, so "click Un jugador" keeps the spaced name
        // "Un jugador" as one argument, and an empty line gives "" and returns 0.
        string[] partes = linea.Trim().Split(new[] { ' ' }, 2);
        string argumento = partes.Length > 1 ? partes[1].Trim() : "";
        switch (partes[0])
        {
            case "":
                return 0;
            case "click":
                Pulsar(argumento);
                return 1;
            case "tap":
                string[] xy = argumento.Split(' ');
                // Fewer than two numbers, or a number that does not parse, throws out of Ejecutar
                // instead of printing a message.
                Tocar(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                return 1;
            case "key":
                if (argumento == "escape")
                {
                    EngineHost.PressKey(KeyCode.Escape);
                    return 2;
                }
                // Any key other than escape leaves the switch and ends up at the unknown-command
                // message.
                break;
            case "wait":
                // Seconds become frames by dividing by EngineHost.FrameStep and rounding, so with
                // a step of 0.02 s, "wait 0.5" gives 25 frames.
                return (int)Math.Round(float.Parse(argumento, CultureInfo.InvariantCulture) / EngineHost.FrameStep);
            case "show":
                Mostrar();
                return 0;
            case "quit":
                return -1;
        }
        salida.WriteLine("unknown command: " + linea);
        return 0;
    }

    private void Pulsar(string nombre)
    {
        GameObject go = GameObject.Find(nombre);
        Button boton = go == null ? null : go.GetComponent<Button>();
        // A missing object and an object without a Button give the same message.
        if (boton == null)
        {
            salida.WriteLine("no active button " + nombre);
        }
        else if (!boton.enabled)
        {
            salida.WriteLine("refused: " + nombre + " is disabled");
        }
        else
        {
            boton.onClick.Invoke();
        }
    }

    /// <summary>Touches the screen where the board cell x,y shows.</summary>
    private void Tocar(float x, float y)
    {
        if (Camera.main == null)
        {
            salida.WriteLine("no camera in this scene");
            return;
        }
        // Viewport coordinates run from 0 to 1 across the camera view, so scaling them by the
        // screen size gives the pixel to touch.
        Vector3 vista = Camera.main.WorldToViewportPoint(new Vector3(x, y, 0f));
        EngineHost.SetTouch(new Vector2(vista.x * Screen.width, vista.y * Screen.height));
    }

    private void Mostrar()
    {
        salida.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        GameObject[] objetos = GameObject.FindGameObjectsWithTag("Untagged");
        System.Array.Reverse(objetos);
        foreach (GameObject go in objetos)
        {
            Text texto = go.GetComponent<Text>();
            if (texto != null && texto.enabled)
            {
                // Each further line of a multi-line text is indented four spaces under the
                // object's name.
                salida.WriteLine(go.name + ": " + texto.text.Replace("\n", "\n    "));
            }
        }
    }
}
