/*
 * Checks the game's rules directly rather than through taps alone: each test starts a fresh game,
 * writes chosen values into the board array, the modifier queue, the stats or the network packets,
 * and then steps a measured number of frames before asserting. Board cells hold a color from 0 up,
 * with -1 for an empty cell. Expected numbers are traced by hand from the values set, so changing
 * a rule's constant changes the figures asserted here.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class ReglasTests : PruebaJuego
{
    /// <summary>
    /// Builds an 8 by 8 board with -1 in every cell, so only the cells a test sets can form a line.
    /// </summary>
    private static int[,] TableroVacio()
    {
        int[,] tablero = new int[8, 8];
        for (int i = 0; i < 8; i++)
        {
            for (int j = 0; j < 8; j++)
            {
                tablero[i, j] = -1;
            }
        }
        return tablero;
    }

    [Fact]
    public void UnionesDe3_4y5EnAmbasDirecciones()
    {
        DatosTablero datos = new GameObject("Prueba").AddComponent<DatosTablero>();
        int[,] tablero = TableroVacio();
        // Color 1 fills three cells along the second index, color 2 four cells and color 3 five
        // cells along the first index; color 4 sits at [7,0], [7,1] and [7,3] with a gap at [7,2],
        // so it must not count.
        for (int k = 0; k < 3; k++)
        {
            tablero[0, k] = 1;
        }
        for (int k = 2; k < 6; k++)
        {
            tablero[k, 4] = 2;
        }
        for (int k = 0; k < 5; k++)
        {
            tablero[k, 7] = 3;
        }
        tablero[7, 0] = tablero[7, 1] = 4;
        tablero[7, 3] = 4;

        ResultadosGemasTablero resultado = datos.ComprobarUnionesTablero(tablero);

        Assert.True(resultado.resultado_ok);
        // Each result list is read through its first two entries: the color found, then the -1
        // that ends the list.
        Assert.Equal(new[] { 1, -1 }, resultado.uniones3[..2]);
        Assert.Equal(new[] { 2, -1 }, resultado.uniones4[..2]);
        Assert.Equal(new[] { 3, -1 }, resultado.uniones5[..2]);
        int marcadas = 0;
        for (int i = 0; i < 8; i++)
        {
            for (int j = 0; j < 8; j++)
            {
                // Only matched cells carry their color in the result board: 3 + 4 + 5 = 12, none
                // from the broken color-4 row.
                if (resultado.gemasTablero[i, j] > -1)
                {
                    Assert.Equal(tablero[i, j], resultado.gemasTablero[i, j]);
                    marcadas++;
                }
            }
        }
        Assert.Equal(12, marcadas);
        Assert.False(datos.ComprobarUnionesTablero(TableroVacio()).resultado_ok);
    }

    [Fact]
    public void CadaColorYLongitudDaSuModificadorYSolo4oMasRepiten()
    {
        // A whole match is started so that the board object exists; its array is then replaced.
        PartidaContraIA(7);
        DatosTablero datos = Tablero;
        datos.gemasTablero = TableroVacio();
        for (int k = 0; k < 3; k++)
        {
            datos.gemasTablero[0, k] = 4;
        }
        // One line of three of color 4 is expected to queue a single modifier, id 4 with amount
        // 20, and no extra turn.
        datos.RealizarUniones();
        Assert.Equal(new[] { 4, -1 }, datos.vModificadorStatId[..2]);
        Assert.Equal(20, datos.vModificadorStatCant[0]);
        Assert.False(datos.repiteTurnoOk);

        datos.ResetearModificadores();
        datos.gemasTablero = TableroVacio();
        // Two lines of five (color 0 along the second index, color 2 along the first) and two
        // lines of four (color 1 and color 3); the queue is expected to list the four-line ids 3
        // and 1 before the five-line ids 0 and 2.
        for (int k = 0; k < 5; k++)
        {
            datos.gemasTablero[2, k] = 0;
            datos.gemasTablero[k, 7] = 2;
        }
        for (int k = 0; k < 4; k++)
        {
            datos.gemasTablero[k + 3, 5] = 1;
            datos.gemasTablero[7, k] = 3;
        }
        datos.RealizarUniones();
        Assert.Equal(new[] { 3, 1, 0, 2, -1 }, datos.vModificadorStatId[..5]);
        Assert.Equal(new[] { 30, 75, 100, 40 }, datos.vModificadorStatCant[..4]);
        Assert.True(datos.repiteTurnoOk);
        // Matched cells are expected to be emptied back to -1.
        Assert.Equal(-1, datos.gemasTablero[2, 0]);
    }

    [Fact]
    public void DanyoConDefensaYCounterRabiaAlMaximoCuracionTopeYTurnoExtra()
    {
        PartidaContraIA(7);
        // Healing 20 from 290 would give 310, so the 300 asserted shows a cap; damage 30 through
        // defense 20 becomes 30 * 80 / 100 = 24, and the 15 lost is half of the 30 damage under
        // counter 50.
        Stats propio = Gm.statsPropios, enemigo = Gm.statsEnemigo;
        propio.vidaActual = 290;
        propio.rageActual = 90;
        enemigo.defense = 20;
        enemigo.counter = 50;
        int[] ids = { 4, 2, 3 }, cantidades = { 20, 30, 20 };
        ids.CopyTo(Tablero.vModificadorStatId, 0);
        cantidades.CopyTo(Tablero.vModificadorStatCant, 0);
        // With the extra-turn flag set, AplicarStats is expected to hand the turn back at once.
        Tablero.repiteTurnoOk = true;
        Gm.esMiTurnoOk = false;

        propio.AplicarStats();
        Assert.True(Gm.esMiTurnoOk);
        // Effects are spaced in time, so each step is run for a set duration converted to frames
        // before its totals are checked.
        Segundos(0.1f);
        Assert.Equal(300, propio.vidaActual);
        Segundos(1f);
        Assert.Equal(300 - 30 * 80 / 100, enemigo.vidaActual);
        Assert.Equal(300 - 15, propio.vidaActual);
        Segundos(1f);
        // Rage 90 plus 20 reaches the top and resets to 0; the enemy then loses 80 (276 to 196)
        // and the player 50 (285 to 235).
        Assert.Equal(0, propio.rageActual);
        Assert.Equal(276 - 80, enemigo.vidaActual);
        Assert.Equal(285 - 50, propio.vidaActual);
    }

    [Fact]
    public void SinTurnoExtraElCounterYLaDefensaDelRivalSirvenYLuegoSeQuitan()
    {
        PartidaContraIA(7);
        // The computer is turned off so that it makes no move between the steps checked.
        Gm.IA_ok = false;
        Gm.statsEnemigo.defense = 20;
        Gm.statsEnemigo.counter = 50;
        int[] ids = { 2, 1, 1 }, cantidades = { 30, 30, 75 };
        ids.CopyTo(Tablero.vModificadorStatId, 0);
        cantidades.CopyTo(Tablero.vModificadorStatCant, 0);
        Gm.esMiTurnoOk = false;
        Gm.statsPropios.AplicarStats();
        Assert.False(Gm.esMiTurnoOk);
        Segundos(0.1f);
        Assert.Equal(300 - 30 * 80 / 100, Gm.statsEnemigo.vidaActual);
        Assert.Equal(300 - 15, Gm.statsPropios.vidaActual);
        Segundos(1f);
        // The own defense reads 30 after the first step and 100 after the second, although 30 + 75
        // would be 105.
        Assert.Equal(30, Gm.statsPropios.defense);
        // The rival's defense 20 and counter 50 still add up to 70 after the first step and are
        // expected to be gone after the second.
        Assert.Equal(70, Gm.statsEnemigo.defense + Gm.statsEnemigo.counter);
        Segundos(1f);
        Assert.Equal(100, Gm.statsPropios.defense);
        Assert.Equal(0, Gm.statsEnemigo.defense + Gm.statsEnemigo.counter);
    }

    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    public void ElDanyoOLaRabiaDelRivalQueDejanSinVidaSonDerrotaYSinSonidoNoSuena(int modificador)
    {
        StringWriter registro = new StringWriter();
        PartidaContraIA(7);
        // Error output is captured only after setup, so that only this match's output is searched
        // for audio lines.
        Console.SetError(registro);
        IniciarDatos.Instance.datos.sonidoActivadoOk = false;
        Gm.statsPropios.vidaActual = 10;
        Gm.statsEnemigo.rageActual = 90;
        // Run once with id 2 (damage 20 against life 10) and once with id 3 (rival rage 90 plus
        // 20); both are expected to end in defeat.
        Tablero.vModificadorStatId[0] = modificador;
        Tablero.vModificadorStatCant[0] = 20;
        Gm.statsEnemigo.AplicarStats();
        Segundos(0.1f);
        Assert.True(Gm.canvasDerrotaGO.activeSelf);
        Assert.False(Gm.canvasVictoriaGO.activeSelf);
        Assert.Equal("Perder", GameObject.Find("Cubix").GetComponent<Animator>().lastTrigger);
        Assert.Equal(1, IniciarDatos.Instance.datos.derrotas);
        Assert.Equal(0, IniciarDatos.Instance.datos.victorias);
        Assert.DoesNotContain("[audio]", registro.ToString());
    }

    [Fact]
    public void ConexionPerdidaMuestraLaDerrota()
    {
        PartidaContraIA(7);
        Gm.ConexionPerdida();
        Assert.True(Gm.canvasDerrotaGO.activeSelf);
        Assert.False(Gm.botonSalirGO.activeSelf);
        Assert.True(Gm.gameEndedOk);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void PaquetesDeSemillaYDeMovimiento()
    {
        Arrancar();
        Ejecutar("click Jugar");
        GameManager gm = Gm;
        // Packets go straight into the handler, with no socket in between, so each one takes
        // effect before the next line runs.
        Action<string> recibir = p => gm.OnRealTimeMessageReceived(true, "rival", Encoding.UTF8.GetBytes(p));
        EnviarSemilla.empezarOk = true;
        // A seed that is not a number, and an empty packet, are expected to leave the start flag
        // set and the board hidden.
        recibir("Ax");
        recibir("");
        Assert.True(EnviarSemilla.empezarOk);
        Assert.False(gm.juegoGO.activeSelf);

        gm.semilla = 5;
        // Own 5 plus rival 6 gives the shared seed 11; the lower seed's player does not move
        // first.
        recibir("A6");
        Assert.False(gm.esMiTurnoOk);
        Assert.Equal(11, gm.semilla);
        Assert.False(EnviarSemilla.empezarOk);
        Assert.True(gm.juegoGO.activeSelf);
        // A second seed after the start is expected to change nothing.
        recibir("A6");
        Assert.Equal(11, gm.semilla);
        EnviarSemilla.empezarOk = true;
        // int.MaxValue twice wraps to -2; with equal seeds the player is expected to move first.
        gm.semilla = int.MaxValue;
        recibir("A" + int.MaxValue);
        Assert.True(gm.esMiTurnoOk);
        Assert.Equal(-2, gm.semilla);

        Frames(3);
        int[,] antes = Copia(Tablero.gemasTablero);
        // Malformed move packets are expected to spawn no movement and leave the board as it was.
        recibir("B/01");
        recibir("B00");
        Frames(1);
        Assert.Null(GameObject.FindWithTag("Movimiento"));
        Assert.Equal(antes, Tablero.gemasTablero);
    }

    [Fact]
    public void LaSemillaDelRivalAntesDelPrimerEnvioPropioRecibeLaNuestraUnaVez()
    {
        Arrancar();
        Ejecutar("click Jugar");
        rival = new Rival();
        EsperarQue(() => Gm.IsRoomConnected());
        // Without frames, so the game sends nothing meanwhile: the rival's send needs its own side up.
        System.Threading.SpinWait.SpinUntil(() => rival.cliente.IsRoomConnected(), 2000);
        Gm.semilla = 7;
        // The rival's seed arrives before the game has sent its own.
        rival.Enviar("A8");
        System.Threading.Thread.Sleep(200);
        EsperarQue(() => Gm.juegoGO.activeSelf && rival.paquetes.Count > 0);
        Segundos(0.5f);
        System.Threading.Thread.Sleep(200);
        Frames(1);
        // Exactly one reply, A7, is expected; 7 + 8 gives board seed 15, and 7 against 8 gives the
        // rival the first move.
        Assert.Equal(new[] { "A7" }, rival.paquetes);
        Assert.False(Gm.esMiTurnoOk);
        Assert.Equal(15, Tablero.semilla);
    }

    [Fact]
    public void LaEsperaOnlineSubeHasta50SinInformeYElInformeLaLleva()
    {
        // A listener on the room's port that accepts and never answers, so no setup progress is
        // ever reported.
        System.Net.Sockets.TcpListener mudo = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, puerto);
        mudo.Start();
        try
        {
            Arrancar();
            Ejecutar("click Jugar");
            UnityEngine.UI.Text porcentaje = Gm.porcentajeCargadoGO.GetComponent<UnityEngine.UI.Text>();
            Segundos(3f);
            // With no report, the wait is expected at 30 % after three seconds and held at half
            // after six.
            Assert.Equal("30 %", porcentaje.text);
            Segundos(3f);
            Assert.Equal(0.5f, Gm.barraCargandoGO.fillAmount, 3);
            Assert.Equal("Conectando", Gm.estadoCargando.text);
            // One report of 30 is expected to carry the wait to 99 % and switch the status text.
            Gm.OnRoomSetupProgress(30f);
            Segundos(3f);
            Assert.Equal("99 %", porcentaje.text);
            Assert.Equal("Searching opponent", Gm.estadoCargando.text);
        }
        finally
        {
            mudo.Stop();
        }
    }

    [Fact]
    public void UnaPartidaEnteraDejaCadaGemaEnSuCasillaTrasCadaCascada()
    {
        PartidaContraIA(12345);
        // The 40000-frame bound keeps a match that never ends from hanging the run; the final
        // assert then fails.
        for (int t = 0; t < 40000 && !Gm.gameEndedOk; t++)
        {
            Transform tablero = GameObject.Find("Tablero").transform;
            GameObject[] gemas = Enumerable.Range(0, tablero.childCount).Select(k => tablero.GetChild(k).gameObject).ToArray();
            // Checks run only when the board is idle: own turn, the wait over, no queued
            // modifiers, and no gem moving or falling.
            if (Gm.esMiTurnoOk && Tablero.tiempoEspera_Ok && Tablero.ObtenerIndiceModificadores() == 0
                && gemas.All(g => g.GetComponent<MoverGema>() == null && g.GetComponent<GemaCayendo>() == null))
            {
                Assert.Equal(64, gemas.Length);
                foreach (GameObject gema in gemas)
                {
                    // Each gem is named by its position, so the gem at x 3, y 5 must be named
                    // "35".
                    Assert.Equal(gema.name, gema.transform.position.x + "" + gema.transform.position.y);
                }
                Assert.DoesNotContain(-1, Tablero.gemasTablero.Cast<int>());
                JugarUnion();
            }
            Frames(1);
        }
        Assert.True(Gm.gameEndedOk);
    }
}
