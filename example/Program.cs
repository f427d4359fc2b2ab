using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game as the engine would: builds the scenes, loads Cargando and runs the frames at
/// a fixed step paced in real time, taking one typed command at a time from standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Escenas.Registrar();
        SceneManager.LoadScene("Cargando");

        BlockingCollection<string> lineas = new BlockingCollection<string>();
        new Thread(() =>
        {
            string linea;
            while ((linea = System.Console.ReadLine()) != null)
            {
                lineas.Add(linea);
            }
            lineas.CompleteAdding();
        }) { IsBackground = true }.Start();

        Anfitrion anfitrion = new Anfitrion(System.Console.Out);
        Stopwatch reloj = Stopwatch.StartNew();
        long frames = 0;
        int espera = 0;
        while (!EngineHost.QuitRequested)
        {
            if (espera == 0)
            {
                if (lineas.TryTake(out string linea))
                {
                    espera = anfitrion.Ejecutar(linea);
                    if (espera < 0)
                    {
                        break;
                    }
                }
                else if (lineas.IsCompleted)
                {
                    break;
                }
            }
            if (espera > 0)
            {
                espera--;
            }
            EngineHost.RunFrame();
            frames++;
            long adelanto = (long)(frames * EngineHost.FrameStep * 1000f) - reloj.ElapsedMilliseconds;
            if (adelanto > 0)
            {
                Thread.Sleep((int)adelanto);
            }
        }
    }
}
