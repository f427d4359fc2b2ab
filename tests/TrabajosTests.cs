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
    public void J01_ArranqueCargaElMenuConservaDatosYMusicaYLeeYEscribeLosDatos()
    {
        Directory.CreateDirectory(carpeta);
        File.WriteAllText(Path.Combine(carpeta, "datos.xml"),
            "<DatosMovil><victorias>3</victorias><derrotas>2</derrotas><sonidoActivadoOk>false</sonidoActivadoOk></DatosMovil>");
        UnityEngine.SceneManagement.SceneManager.LoadScene("Cargando");
        Frames(4);
        Image barra = GameObject.Find("Barra Carga").GetComponent<Image>();
        Assert.Equal(0.2f, barra.fillAmount, 3);
        Assert.Equal("20 %", GameObject.Find("Porcentaje Carga").GetComponent<Text>().text);
        Frames(11);
        Assert.Equal("MainMenu", Escena);
        GameObject datos = GameObject.Find("Datos"), musica = GameObject.Find("Musica");
        Assert.Equal(3, IniciarDatos.Instance.datos.victorias);
        Assert.False(IniciarDatos.Instance.datos.sonidoActivadoOk);

        Ejecutar("click Un jugador");
        Frames(2);
        Assert.Same(datos, GameObject.Find("Datos"));
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
        Frames(2);
        Assert.Same(datos, GameObject.Find("Datos"));
        Assert.Same(musica, GameObject.Find("Musica"));

        datos.GetComponent<GestionarXML>().guardarOk = true;
        Frames(1);
        Assert.Contains("<derrotas>3</derrotas>", File.ReadAllText(Path.Combine(carpeta, "datos.xml")));
    }

    [Fact]
    public void J02_InicioSilenciosoDesconectarYJugarAbreJuego()
    {
        Arrancar();
        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
        Ejecutar("click Desconectar");
        Assert.False(PlayGamesPlatform.Instance.IsAuthenticated());
        Ejecutar("click Jugar");
        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
        Assert.Equal("MainMenu", Escena);
        Ejecutar("click Jugar");
        Assert.Equal("Juego", Escena);
    }

    [Fact]
    public void J03_ContraLaIAElJugadorEmpiezaYLaIAContestaTrasSusEfectos()
    {
        PartidaContraIA(7);
        Assert.True(Gm.IA_ok);
        Assert.True(Gm.esMiTurnoOk);
        Assert.Equal(7, Tablero.semilla);
        JugarUnion();
        Assert.False(Gm.esMiTurnoOk);
        EsperarQue(() => Tablero.ObtenerIndiceModificadores() > 0);
        EsperarQue(() => Tablero.ObtenerIndiceModificadores() == 0);
        EsperarQue(() => GameObject.FindWithTag("Movimiento") != null);
        Assert.True(Gm.esMiTurnoOk);
    }

    [Fact]
    public void J04_OnlineProgresoSemillasYMismoTablero()
    {
        Arrancar();
        Ejecutar("click Jugar");
        Text estado = Gm.estadoCargando;
        EsperarQue(() => estado.text == "Searching opponent");
        Assert.False(Gm.juegoGO.activeSelf);
        rival = new Rival();
        EsperarQue(() => rival.paquetes.Exists(p => p.StartsWith("A")));
        int semillaPropia = Gm.semilla;
        Assert.Equal("A" + semillaPropia, rival.paquetes[0]);
        rival.Enviar("A" + (semillaPropia - 1));
        EsperarQue(() => Gm.juegoGO.activeSelf);
        Frames(3);
        Assert.False(Gm.panelEsperaGO.activeSelf);
        Assert.True(Gm.esMiTurnoOk);
        Assert.Equal(unchecked(semillaPropia + semillaPropia - 1), Tablero.semilla);
    }

    [Fact]
    public void J05_TableroDeLaSemillaMostradoSinUniones()
    {
        PartidaContraIA(1234);
        int[,] primero = Copia(Tablero.gemasTablero);
        Assert.False(Tablero.ComprobarUnionesTablero(primero).resultado_ok);
        Assert.NotNull(GameObject.Find("77"));
        Assert.StartsWith(primero[0, 7] + " " + primero[1, 7] + " ", GameObject.Find("Matriz").GetComponent<Text>().text);
        UnityEngine.SceneManagement.SceneManager.LoadScene("JuegovsIA");
        Gm.semilla = 1234;
        Frames(3);
        Assert.Equal(primero, Tablero.gemasTablero);
    }

    [Fact]
    public void J06_SeleccionarIntercambiarRellenarYRebotar()
    {
        PartidaContraIA(7);
        SeleccionarGema seleccionar = GameObject.Find("Tablero").GetComponent<SeleccionarGema>();
        Ejecutar("tap 0 0");
        Assert.Equal("00", seleccionar.seleccion.name);
        Assert.NotNull(GameObject.FindWithTag("Seleccion"));
        Ejecutar("tap 0 0");
        Assert.True(seleccionar.seleccion == null);
        Assert.Null(GameObject.FindWithTag("Seleccion"));
        Ejecutar("tap 0 0", "tap 5 5");
        Assert.Equal("55", seleccionar.seleccion.name);
        Ejecutar("tap 5 5");

        int[,] antes = Copia(Tablero.gemasTablero);
        int j = 0;
        while (seleccionar.ComprobarSiCreaUniones("0" + j, "0" + (j + 1)))
        {
            j++;
        }
        Ejecutar("tap 0 " + j, "tap 0 " + (j + 1));
        Assert.NotNull(GameObject.Find("0" + j).GetComponent<MoverGema>());
        Segundos(1f);
        Assert.Equal(antes, Tablero.gemasTablero);
        Assert.Equal(j, GameObject.Find("0" + j).transform.position.y);
        Assert.True(Gm.esMiTurnoOk);

        JugarUnion();
        Assert.NotEqual(antes, Tablero.gemasTablero);
        EsperarQue(() => Tablero.ObtenerIndiceModificadores() > 0);
        EsperarQue(() => GameObject.FindWithTag("Movimiento") != null);
        EsperarQue(() => GameObject.FindWithTag("Movimiento") == null);
        Assert.DoesNotContain(-1, Tablero.gemasTablero.Cast<int>());
        Assert.False(Tablero.ComprobarUnionesTablero(Tablero.gemasTablero).resultado_ok);
    }

    [Fact]
    public void J07_CadaIntercambioViajaComoPaqueteByElDelRivalSeRepite()
    {
        PartidaOnline(int.MinValue);
        Quaternion union = Tablero.ComprobarUnionesPosibles(Tablero.gemasTablero, 0);
        JugarUnion();
        string enviado = "B" + union.x + union.y + "/" + union.z + union.w;
        EsperarQue(() => rival.paquetes.Contains(enviado));

        EsperarQue(() => !Gm.esMiTurnoOk && Tablero.ObtenerIndiceModificadores() == 0 && GameObject.FindWithTag("Movimiento") == null);
        int[,] antes = Copia(Tablero.gemasTablero);
        union = Tablero.ComprobarUnionesPosibles(antes, 0);
        rival.Enviar("B" + union.x + union.y + "/" + union.z + union.w);
        EsperarQue(() => GameObject.FindWithTag("Movimiento") != null);
        Assert.NotEqual(antes, Tablero.gemasTablero);
        Assert.True(Gm.esMiTurnoOk);
    }
}
