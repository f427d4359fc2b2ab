using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh with the example's scenes, in a data folder of its own, and
/// drives the frames itself.
/// </summary>
public abstract class PruebaJuego : IDisposable
{
    protected readonly Anfitrion anfitrion = new Anfitrion(TextWriter.Null);
    protected readonly string carpeta = Path.Combine(Path.GetTempPath(), "gemas-" + Guid.NewGuid().ToString("N"));
    protected readonly int puerto;
    protected Rival rival;

    protected PruebaJuego()
    {
        Console.SetError(TextWriter.Null);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", carpeta);
        TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
        libre.Start();
        puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
        libre.Stop();
        Environment.SetEnvironmentVariable("PLAYGAMES_PORT", puerto.ToString());
        EngineHost.Reset();
        Screen.width = 1280;
        Screen.height = 800;
        ConectarGooglePlay.mAuthOnStart = true;
        Escenas.Registrar();
    }

    public void Dispose()
    {
        PlayGamesPlatform.Instance.RealTime.LeaveRoom();
        if (rival != null)
        {
            rival.cliente.LeaveRoom();
        }
        Frames(1);
        EngineHost.Reset();
        if (Directory.Exists(carpeta))
        {
            Directory.Delete(carpeta, true);
        }
    }

    protected static GameManager Gm { get { return GameManager.Instance; } }

    protected static DatosTablero Tablero { get { return GameObject.Find("Tablero").GetComponent<DatosTablero>(); } }

    protected static string Escena { get { return SceneManager.GetActiveScene().name; } }

    protected static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            EngineHost.RunFrame();
        }
    }

    protected static void Segundos(float s) { Frames((int)Math.Round(s / EngineHost.FrameStep)); }

    protected void Ejecutar(params string[] comandos)
    {
        foreach (string comando in comandos)
        {
            Frames(anfitrion.Ejecutar(comando));
        }
    }

    /// <summary>Runs frames until the condition holds, giving the room's socket time too; bounded.</summary>
    protected static void EsperarQue(Func<bool> condicion)
    {
        for (int i = 0; i < 4000 && !condicion(); i++)
        {
            EngineHost.RunFrame();
            Thread.Sleep(1);
        }
        Assert.True(condicion());
    }

    /// <summary>Starts the game in Cargando and waits for MainMenu.</summary>
    protected static void Arrancar()
    {
        SceneManager.LoadScene("Cargando");
        Frames(15);
    }

    /// <summary>A match against the computer on the board of this seed, set up and shown.</summary>
    protected void PartidaContraIA(int semilla)
    {
        Arrancar();
        Ejecutar("click Un jugador");
        Gm.semilla = semilla;
        Frames(3);
    }

    /// <summary>An online match with the rival: the game waits, the rival joins, both send seeds
    /// (the game's set to 7, so that the board is always the same).</summary>
    protected void PartidaOnline(int semillaRival)
    {
        Arrancar();
        Ejecutar("click Jugar");
        if (Escena != "Juego")
        {
            Ejecutar("click Jugar");
        }
        rival = new Rival();
        EsperarQue(() => Gm != null && Gm.IsRoomConnected() && rival.paquetes.Exists(p => p.StartsWith("A")));
        Gm.semilla = 7;
        rival.Enviar("A" + semillaRival);
        EsperarQue(() => Gm.juegoGO.activeSelf);
        Frames(3);
    }

    /// <summary>Taps both cells of the first swap that makes a match, as the computer finds it.</summary>
    protected void JugarUnion()
    {
        Quaternion union = Tablero.ComprobarUnionesPosibles(Tablero.gemasTablero, 0);
        Ejecutar("tap " + union.x + " " + union.y, "tap " + union.z + " " + union.w);
    }

    protected static int[,] Copia(int[,] tablero) { return (int[,])tablero.Clone(); }

    /// <summary>The other player: a second room client on the same port, with its own listener.</summary>
    protected class Rival : RealTimeMultiplayerListener
    {
        public readonly LoopbackRealTimeClient cliente = new LoopbackRealTimeClient();
        public readonly List<string> paquetes = new List<string>();
        public bool conectado, desconectado;

        public Rival() { cliente.CreateQuickGame(1, 1, 0, this); }

        public void Enviar(string paquete) { cliente.SendMessageToAll(true, Encoding.UTF8.GetBytes(paquete)); }

        public void OnRoomSetupProgress(float percent) { }
        public void OnRoomConnected(bool success) { conectado = success; }
        public void OnLeftRoom() { }
        public void OnParticipantLeft(Participant participant) { }
        public void OnPeersConnected(string[] participantIds) { }
        public void OnPeersDisconnected(string[] participantIds) { desconectado = true; }
        public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data) { paquetes.Add(Encoding.UTF8.GetString(data)); }
    }
}
