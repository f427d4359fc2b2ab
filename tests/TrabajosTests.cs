/*
 * Runs each job of the game end to end through the scenes: loading and saved data, sign-in and
 * rooms, play against the computer and online, swaps and cascades, effects and endings, menus, and
 * layout helpers. Each test drives frames and presses buttons through the shared base, and online
 * tests add a second room client as the rival. Waits on the rival go through condition polling,
 * because its packets arrive over a socket rather than within a frame.
 */
using System;
using System.IO;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of ../shared/GUIDE.md, run through the scripts as the scenes join them.</summary>
public class TrabajosTests : PruebaJuego
{
    [Fact]
    public void ArranqueCargaElMenuConservaDatosYMusicaYLeeYEscribeLosDatos()
    {
        Directory.CreateDirectory(carpeta);
        // Seeds the save file before the first scene, so that loading is expected to read 3 wins
        // and sound off.
        File.WriteAllText(Path.Combine(carpeta, "datos.xml"),
            "<DatosMovil><victorias>3</victorias><derrotas>2</derrotas><sonidoActivadoOk>false</sonidoActivadoOk></DatosMovil>");
        UnityEngine.SceneManagement.SceneManager.LoadScene("Cargando");
        Frames(4);
        Image barra = GameObject.Find("Barra Carga").GetComponent<Image>();
        // After four frames the loading bar is expected at 0.2 and its label at 20 %; the menu
        // comes by the fifteenth frame.
        Assert.Equal(0.2f, barra.fillAmount, 3);
        Assert.Equal("20 %", GameObject.Find("Porcentaje Carga").GetComponent<Text>().text);
        Frames(11);
        Assert.Equal("MainMenu", Escena);
        GameObject datos = GameObject.Find("Datos"), musica = GameObject.Find("Musica");
        Assert.Equal(3, IniciarDatos.Instance.datos.victorias);
        Assert.False(IniciarDatos.Instance.datos.sonidoActivadoOk);

        Ejecutar("click Un jugador");
        Frames(2);
        // The same objects must come back after each scene change, so the data and music objects
        // outlive scene loads.
        Assert.Same(datos, GameObject.Find("Datos"));
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
        Frames(2);
        Assert.Same(datos, GameObject.Find("Datos"));
        Assert.Same(musica, GameObject.Find("Musica"));

        // Raising the save flag writes the file on the next frame; it is expected to show one
        // defeat more than the 2 seeded, since the started match was left for the menu.
        datos.GetComponent<GestionarXML>().guardarOk = true;
        Frames(1);
        Assert.Contains("<derrotas>3</derrotas>", File.ReadAllText(Path.Combine(carpeta, "datos.xml")));
    }

    [Fact]
    public void InicioSilenciosoDesconectarYJugarAbreJuego()
    {
        Arrancar();
        // The base sets sign-in on start, so the menu is expected to be signed in without a tap.
        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
        GameObject.Find("Datos").GetComponent<GameManager>().CreateQuickGame();
        rival = new Rival();
        EsperarQue(() => rival.conectado);
        Ejecutar("click Desconectar");
        Assert.False(PlayGamesPlatform.Instance.IsAuthenticated());
        Assert.False(PlayGamesPlatform.Instance.RealTime.IsRoomConnected());
        EsperarQue(() => rival.desconectado);
        // After signing out, the first Jugar press only signs back in and stays on the menu; the
        // second opens the match.
        Ejecutar("click Jugar");
        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
        Assert.Equal("MainMenu", Escena);
        Ejecutar("click Jugar");
        Assert.Equal("Juego", Escena);
    }

    [Fact]
    public void ContraLaIAElJugadorEmpiezaYLaIAContestaTrasSusEfectos()
    {
        PartidaContraIA(7);
        Assert.True(Gm.IA_ok);
        Assert.True(Gm.esMiTurnoOk);
        Assert.Equal(7, Tablero.semilla);
        JugarUnion();
        // After the player's swap the turn passes; the queued modifiers rise and drain, then the
        // computer's move appears and the turn returns.
        Assert.False(Gm.esMiTurnoOk);
        EsperarQue(() => Tablero.ObtenerIndiceModificadores() > 0);
        EsperarQue(() => Tablero.ObtenerIndiceModificadores() == 0);
        EsperarQue(() => GameObject.FindWithTag("Movimiento") != null);
        Assert.True(Gm.esMiTurnoOk);
    }

    [Fact]
    public void OnlineProgresoSemillasYMismoTablero()
    {
        Arrancar();
        Ejecutar("click Jugar");
        Text estado = Gm.estadoCargando;
        // The board stays hidden while the game waits for a rival.
        EsperarQue(() => estado.text == "Searching opponent");
        Assert.False(Gm.juegoGO.activeSelf);
        rival = new Rival();
        EsperarQue(() => rival.paquetes.Exists(p => p.StartsWith("A")));
        int semillaPropia = Gm.semilla;
        Assert.Equal("A" + semillaPropia, rival.paquetes[0]);
        // The rival sends a seed one lower, so the player is expected to move first.
        rival.Enviar("A" + (semillaPropia - 1));
        EsperarQue(() => Gm.juegoGO.activeSelf);
        Frames(3);
        Assert.False(Gm.panelEsperaGO.activeSelf);
        Assert.True(Gm.esMiTurnoOk);
        // The board seed is the sum of both seeds; unchecked matches the wraparound the game is
        // expected to show.
        Assert.Equal(unchecked(semillaPropia + semillaPropia - 1), Tablero.semilla);
    }

    [Fact]
    public void TableroDeLaSemillaMostradoSinUniones()
    {
        PartidaContraIA(1234);
        int[,] primero = Copia(Tablero.gemasTablero);
        // The board built from a seed is expected to hold no ready-made line.
        Assert.False(Tablero.ComprobarUnionesTablero(primero).resultado_ok);
        Assert.NotNull(GameObject.Find("77"));
        Assert.StartsWith(primero[0, 7] + " " + primero[1, 7] + " ", GameObject.Find("Matriz").GetComponent<Text>().text);
        // LoadScene takes effect at the end of the frame, so setting the seed before the frames
        // reaches the rebuilt board, which must equal the first.
        UnityEngine.SceneManagement.SceneManager.LoadScene("JuegovsIA");
        Gm.semilla = 1234;
        Frames(3);
        Assert.Equal(primero, Tablero.gemasTablero);
    }

    [Fact]
    public void SeleccionarIntercambiarRellenarYRebotar()
    {
        PartidaContraIA(7);
        SeleccionarGema seleccionar = GameObject.Find("Tablero").GetComponent<SeleccionarGema>();
        Ejecutar("tap 0 0");
        Assert.Equal("00", seleccionar.seleccion.name);
        Assert.NotNull(GameObject.FindWithTag("Seleccion"));
        Ejecutar("tap 0 0");
        // The comparison uses == rather than Assert.Null, because a destroyed Unity object
        // compares equal to null while the reference itself is not null.
        Assert.True(seleccionar.seleccion == null);
        Assert.Null(GameObject.FindWithTag("Seleccion"));
        // A tap on a far cell moves the selection there instead of swapping.
        Ejecutar("tap 0 0", "tap 5 5");
        Assert.Equal("55", seleccionar.seleccion.name);
        Ejecutar("tap 5 5");

        int[,] antes = Copia(Tablero.gemasTablero);
        int j = 0;
        // Walks along row 0 to the first neighboring pair whose swap makes no line.
        while (seleccionar.ComprobarSiCreaUniones("0" + j, "0" + (j + 1)))
        {
            j++;
        }
        Ejecutar("tap 0 " + j, "tap 0 " + (j + 1));
        Assert.NotNull(GameObject.Find("0" + j).GetComponent<MoverGema>());
        Segundos(1f);
        // A swap that makes no line is expected to bounce back: same board, gem back at its cell,
        // turn kept.
        Assert.Equal(antes, Tablero.gemasTablero);
        Assert.Equal(j, GameObject.Find("0" + j).transform.position.y);
        Assert.True(Gm.esMiTurnoOk);

        JugarUnion();
        Assert.NotEqual(antes, Tablero.gemasTablero);
        EsperarQue(() => Tablero.ObtenerIndiceModificadores() > 0);
        EsperarQue(() => GameObject.FindWithTag("Movimiento") != null);
        EsperarQue(() => GameObject.FindWithTag("Movimiento") == null);
        // After the cascade the board must be full and hold no pending line.
        Assert.DoesNotContain(-1, Tablero.gemasTablero.Cast<int>());
        Assert.False(Tablero.ComprobarUnionesTablero(Tablero.gemasTablero).resultado_ok);
    }

    [Fact]
    public void CadaIntercambioViajaComoPaqueteByElDelRivalSeRepite()
    {
        // int.MinValue is the lowest seed, so the player is expected to move first.
        PartidaOnline(int.MinValue);
        Quaternion union = Tablero.ComprobarUnionesPosibles(Tablero.gemasTablero, 0);
        JugarUnion();
        // A move packet is B, then the two cells' coordinates with a slash between them, such as
        // B34/35.
        string enviado = "B" + union.x + union.y + "/" + union.z + union.w;
        EsperarQue(() => rival.paquetes.Contains(enviado));

        // Waits until it is the rival's turn and the board is idle before the rival plays.
        EsperarQue(() => !Gm.esMiTurnoOk && Tablero.ObtenerIndiceModificadores() == 0 && GameObject.FindWithTag("Movimiento") == null);
        int[,] antes = Copia(Tablero.gemasTablero);
        union = Tablero.ComprobarUnionesPosibles(antes, 0);
        rival.Enviar("B" + union.x + union.y + "/" + union.z + union.w);
        EsperarQue(() => GameObject.FindWithTag("Movimiento") != null);
        Assert.NotEqual(antes, Tablero.gemasTablero);
        Assert.True(Gm.esMiTurnoOk);
    }

    [Fact]
    public void EfectosHastaVidaCeroDanLaVictoriaGuardanYDejanLaSala()
    {
        StringWriter registro = new StringWriter();
        PartidaOnline(int.MinValue);
        Console.SetError(registro);
        Gm.statsEnemigo.vidaActual = 20;
        Tablero.vModificadorStatId[0] = 2;
        Tablero.vModificadorStatCant[0] = 20;
        // With the turn flag cleared, the queued damage of 20 is expected to run against the
        // rival's 20 life.
        Gm.esMiTurnoOk = false;
        EsperarQue(() => Gm.gameEndedOk);
        Assert.True(Gm.canvasVictoriaGO.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Ganar", GameObject.Find("Cubix").GetComponent<Animator>().lastTrigger);
        Assert.Contains("[audio] Sonidos: sonido15", registro.ToString());
        Assert.Equal(1, IniciarDatos.Instance.datos.victorias);
        Assert.Equal(0, IniciarDatos.Instance.datos.derrotas);
        // The save file is written one frame after the win.
        Frames(1);
        Assert.Contains("<victorias>1</victorias>", File.ReadAllText(Path.Combine(carpeta, "datos.xml")));
        // Leaving the room is expected to come later than 0.9 seconds after the win.
        Segundos(0.9f);
        Assert.False(rival.desconectado);
        EsperarQue(() => rival.desconectado);
    }

    [Fact]
    public void SinMovimientosElTableroSeBaraja()
    {
        PartidaContraIA(7);
        GameObject gemaAntes = GameObject.Find("00");
        for (int i = 0; i < 8; i++)
        {
            for (int j = 0; j < 8; j++)
            {
                // (i + j) % 5 lays colors in diagonal stripes, which the next line expects to
                // leave no possible swap.
                Tablero.gemasTablero[i, j] = (i + j) % 5;
            }
        }
        Assert.Equal(0, Tablero.ContarUnionesPosibles(Tablero.gemasTablero));
        Tablero.vModificadorStatId[0] = 0;
        Tablero.vModificadorStatCant[0] = 50;
        Gm.esMiTurnoOk = false;
        EsperarQue(() => Tablero.ObtenerIndiceModificadores() == 0);
        Frames(2);
        Assert.NotEqual(0, Tablero.ContarUnionesPosibles(Tablero.gemasTablero));
        // The old gem is expected destroyed, and a new gem takes its name.
        Assert.True(gemaAntes == null);
        Assert.NotNull(GameObject.Find("00"));
    }

    [Fact]
    public void TeclaAtrasYSalirDejanLaSalaYElRivalQueSeVaPierde()
    {
        PartidaOnline(int.MinValue);
        Ejecutar("key escape");
        Assert.True(GameObject.Find("Canvas Salir").activeSelf);
        Ejecutar("click Abandonar");
        Assert.Equal("MainMenu", Escena);
        EsperarQue(() => rival.desconectado);
        Ejecutar("key escape");
        Assert.True(EngineHost.QuitRequested);

        // The quit flag is reset so that the second match starts clean.
        EngineHost.QuitRequested = false;
        PartidaOnline(int.MinValue);
        // The rival leaving mid-match is expected to count as a victory.
        rival.cliente.LeaveRoom();
        EsperarQue(() => Gm.gameEndedOk);
        Assert.True(Gm.canvasVictoriaGO.activeSelf);
    }

    [Fact]
    public void PausaEsperaDelBotonPanelURLYEscenaPorNombre()
    {
        Arrancar();
        Ejecutar("click Opciones");
        Assert.True(GameObject.Find("Panel Opciones").activeSelf);
        Ejecutar("click Opciones");
        // Find returns nothing for an inactive object, so a hidden panel reads as null.
        Assert.Null(GameObject.Find("Panel Opciones"));
        StringWriter salida = new StringWriter();
        // Opening the web address is only printed to standard output, so it is captured and
        // searched.
        Console.SetOut(salida);
        Ejecutar("click Web");
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Contains("OpenURL: https://www.example.com/gemas", salida.ToString());

        PartidaContraIA(7);
        Button pausar = GameObject.Find("Pausar").GetComponent<Button>();
        Image espera = GameObject.Find("Espera Pausar").GetComponent<Image>();
        Assert.False(pausar.enabled);
        Segundos(1.5f);
        // The pause button stays disabled while its wait fills; about halfway at 1.5 seconds,
        // enabled by 3.1.
        Assert.InRange(espera.fillAmount, 0.4f, 0.6f);
        Segundos(1.6f);
        Assert.True(pausar.enabled);
        Ejecutar("click Pausar");
        Assert.Equal(0f, Time.timeScale);
        Ejecutar("click Reanudar");
        Assert.Equal(1f, Time.timeScale);

        Gm.Ganar();
        Ejecutar("click Menu");
        Assert.Equal("MainMenu", Escena);
    }

    [Fact]
    public void LaTablaDeIdiomasSeLeeDelCSV()
    {
        Arrancar();
        string[,] textos = GameObject.Find("Idiomas").GetComponent<MultiLanguage>().mTextos;
        // Two languages by seven texts each.
        Assert.Equal(2, textos.GetLength(0));
        Assert.Equal(7, textos.GetLength(1));
        Assert.Equal("Jugar", textos[0, 0]);
        Assert.Equal("Searching opponent", textos[1, 3]);
        Assert.Equal("Leave the match?\nIt counts as a defeat", textos[1, 6]);
    }

    [Fact]
    public void ElPanelSeAjustaAlAspectoDeLaPantalla()
    {
        // Set before the scene loads, so the panel is laid out for 16:9.
        Screen.width = 1920;
        Screen.height = 1080;
        Arrancar();
        Transform panel = GameObject.Find("Panel Menu").transform;
        // The expected 0.9 equals 1280/800 divided by 1920/1080.
        Assert.Equal(0.9f, panel.localScale.y, 4);
        Assert.Equal(1f, panel.localScale.x);
        Assert.Equal(54f, panel.localPosition.y, 2);
    }

    [Fact]
    public void ElRegistroDeMensajesGuardaUnos400Caracteres()
    {
        Arrancar();
        for (int i = 0; i < 100; i++)
        {
            DatosAccionesMultijugador.MensajeNuevoRecibido("mensaje numero " + i);
        }
        string texto = GameObject.Find("Mensaje Multiplayer").GetComponent<Text>().text;
        // Only about the last 400 characters are expected to stay, ending with the newest message.
        Assert.InRange(texto.Length, 380, 420);
        Assert.EndsWith("\nmensaje numero 99", texto);
    }

    [Fact]
    public void UnPuntoDelMundoSeLlevaAlCanvas()
    {
        PartidaContraIA(7);
        Canvas canvas = GameObject.Find("Canvas Propio").GetComponent<Canvas>();
        // The expected points give 80 pixels per world unit: 8 units right of the center is 640,
        // and 5 down is -400, half of the 1280 by 800 screen.
        Vector2 centro = canvas.WorldToCanvas(new Vector3(3.5f, 3.5f, 0f));
        Vector2 borde = canvas.WorldToCanvas(new Vector3(11.5f, -1.5f, 0f));
        Assert.Equal(0f, centro.x, 3);
        Assert.Equal(0f, centro.y, 3);
        Assert.Equal(640f, borde.x, 3);
        Assert.Equal(-400f, borde.y, 3);
    }

    [Fact]
    public void SoloLaInvitacionConAutoAceptarEntraEnLaSala()
    {
        Arrancar();
        rival = new Rival();
        Frames(5);
        // An invitation without auto-accept is expected to leave the room unjoined; the same one
        // with auto-accept joins it.
        PlayGamesPlatform.Instance.Configuration.InvitationDelegate(new Invitation(puerto.ToString()), false);
        Frames(20);
        Assert.False(rival.conectado);
        PlayGamesPlatform.Instance.Configuration.InvitationDelegate(new Invitation(puerto.ToString()), true);
        EsperarQue(() => rival.conectado && PlayGamesPlatform.Instance.RealTime.IsRoomConnected());
    }
}
