/*
 * Registers one builder per scene name with the engine host, and each builder creates that scene's
 * objects afresh. A builder sets the public fields the game's scripts read and hooks every
 * button's onClick to a method of a component it has just built. All objects come from Objeto,
 * which can parent them, and Texto and Boton add a Text or a Button on top of it. Juego and
 * JuegovsIA share the match layout built by Partida. Juego keeps that layout inactive behind a
 * waiting panel whose GestionarMenuCarga holds it as juegoGO, while JuegovsIA leaves it active
 * from the start.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the four scenes that the scripts look up, as the Unity editor would have laid them out:
/// the objects with the names the scripts find, the components with the fields they read, and the
/// buttons wired as a scene's OnClick would be. Art and sounds are blank placeholders.
/// </summary>
public static class Escenas
{
    public static void Registrar()
    {
        EngineHost.RegisterScene("Cargando", Cargando);
        EngineHost.RegisterScene("MainMenu", MainMenu);
        EngineHost.RegisterScene("Juego", Juego);
        // Partida returns its root GameObject, while the other builders return nothing, so it is
        // wrapped in a lambda that drops the result.
        EngineHost.RegisterScene("JuegovsIA", () => Partida());
    }

    static void Cargando()
    {
        GameObject barra = Objeto("Barra Carga", null);
        barra.AddComponent<Image>().fillAmount = 0f;
        Texto("Porcentaje Carga", barra, "0 %");
        // The loader gets the name of the scene to move on to and the bar object, whose Image
        // starts at fillAmount 0.
        ChangeSceneAsync cargador = Objeto("Cargador", null).AddComponent<ChangeSceneAsync>();
        cargador.sceneName = "MainMenu";
        cargador.barraCargado = barra;
    }

    static void MainMenu()
    {
        // One object, Datos, carries the data, save, game-manager and multiplayer components, with
        // the multiplayer message text as its child.
        GameObject datos = Objeto("Datos", null);
        datos.AddComponent<IniciarDatos>();
        datos.AddComponent<GestionarXML>();
        GameManager gameManager = datos.AddComponent<GameManager>();
        gameManager.sonido11 = new AudioClip("sonido11");
        gameManager.sonido15 = new AudioClip("sonido15");
        datos.AddComponent<DatosAccionesMultijugador>();
        datos.AddComponent<DontDestroyOnLoadDatos>();
        Texto("Mensaje Multiplayer", datos, "");

        GameObject musica = Objeto("Musica", null);
        musica.AddComponent<AudioSource>().clip = new AudioClip("musica");
        musica.AddComponent<DontDestroyOnLoadMusica>();

        ConectarGooglePlay googlePlay = Objeto("Google Play", null).AddComponent<ConectarGooglePlay>();
        SinglePlayer singlePlayer = Objeto("Single Player", null).AddComponent<SinglePlayer>();
        Objeto("Actualizador Salir", null).AddComponent<ActualizadorSalir>();
        AbrirURL abrirURL = Objeto("Abrir URL", null).AddComponent<AbrirURL>();
        abrirURL.URL = "https://www.example.com/gemas";
        ActivarDesactivarBoton activar = Objeto("Activar Opciones", null).AddComponent<ActivarDesactivarBoton>();
        MultiLanguage idiomas = Objeto("Idiomas", null).AddComponent<MultiLanguage>();
        // Idiomas.csv is read from beside the running program, and a missing file makes
        // File.ReadAllText throw, which stops the MainMenu build there.
        idiomas.csv = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Idiomas.csv")));

        GameObject panel = Objeto("Panel Menu", null);
        panel.AddComponent<AjustarResolucion>();
        GameObject opciones = Objeto("Panel Opciones", panel);
        // The options panel starts hidden, and the Opciones button passes this same object to
        // ActivarDesactivar.
        opciones.SetActive(false);
        Texto("Titulo Opciones", opciones, "Opciones");
        // Each listener is a method of a component created above, which is why the buttons are
        // wired last.
        Boton("Jugar", panel, googlePlay.OnPlayClicked);
        Boton("Un jugador", panel, singlePlayer.SinglePLayerOnClick);
        Boton("Desconectar", panel, googlePlay.OnSignoutClicked);
        Boton("Web", panel, abrirURL.Abrir);
        Boton("Opciones", panel, () => activar.ActivarDesactivar(opciones));
    }

    static void Juego()
    {
        GameObject partida = Partida();
        // The match is built complete but inactive, and is handed to GestionarMenuCarga as
        // juegoGO.
        partida.SetActive(false);
        GameObject espera = Objeto("Panel Espera", null);
        GestionarMenuCarga carga = espera.AddComponent<GestionarMenuCarga>();
        carga.estadoCargando = Texto("Estado Carga", espera, "Conectando");
        // Only the percentage text's GameObject is stored, not its Text.
        carga.porcentajeCargadoGO = Texto("Porcentaje Carga", espera, "0 %").gameObject;
        carga.barraCargandoGO = Objeto("Barra Carga", espera).AddComponent<Image>();
        carga.juegoGO = partida;
        Boton("Cancelar", espera, carga.SalirPartida);
        Objeto("Enviar Semilla", null).AddComponent<EnviarSemilla>();
    }

    /// <summary>The match: board, both sides' canvases, sounds, the result and leave canvases.</summary>
    static GameObject Partida()
    {
        GameObject raiz = Objeto("Partida", null);
        GameObject camara = Objeto("Main Camera", raiz, typeof(Camera));
        // Anfitrion's tap command maps board coordinates through this camera. With a 1280 by 800
        // screen and orthographic size 5, the half width is 8, so cell 3.5,3.5 lands at mid-screen
        // and cell 0,0 lands at pixel 286,120.
        camara.transform.position = new Vector3(3.5f, 3.5f, -10f);

        GameObject tablero = Objeto("Tablero", raiz);
        DatosTablero datosTablero = tablero.AddComponent<DatosTablero>();
        datosTablero.sonido = new AudioClip("sonido");
        datosTablero.sonido3 = new AudioClip("sonido3");
        datosTablero.sonido16 = new AudioClip("sonido16");
        datosTablero.sonido17 = new AudioClip("sonido17");
        datosTablero.sonido19 = new AudioClip("sonido19");
        MostrarTablero mostrar = tablero.AddComponent<MostrarTablero>();
        // Gemas is filled in this order, so index i holds the colores[i] gem. Each gem has a
        // collider child, a body and an effect that starts inactive.
        string[] colores = { "Roja", "Verde", "Azul", "Amarilla", "Morada" };
        for (int i = 0; i < colores.Length; i++)
        {
            GameObject gema = Objeto("Gema " + colores[i], null);
            Objeto("Colisionador", gema, typeof(Collider)).layer = 8;
            Objeto("Cuerpo", gema);
            Objeto("Efecto", gema).SetActive(false);
            // The gem objects are made with no parent rather than under raiz, and each one becomes
            // a prefab.
            mostrar.Gemas[i] = EngineHost.MakePrefab(gema);
        }
        mostrar.textoMatriz = Texto("Matriz", raiz, "");
        SeleccionarGema seleccionar = tablero.AddComponent<SeleccionarGema>();
        seleccionar.GUISeleccion = Objeto("GUISeleccion", null);
        // The Seleccion tag is set before MakePrefab is called on the object.
        seleccionar.GUISeleccion.tag = "Seleccion";
        EngineHost.MakePrefab(seleccionar.GUISeleccion);
        seleccionar.sonido18 = new AudioClip("sonido18");

        GestionarInicioPartida inicio = Objeto("Inicio Partida", raiz).AddComponent<GestionarInicioPartida>();
        // Lado builds each side's canvas with its life, rage, counter and defense displays, and
        // returns its Stats.
        inicio.statsPropio = Lado("Canvas Propio", "Propio", raiz);
        inicio.statsEnemigo = Lado("Canvas Enemigo", "Enemigo", raiz);
        GameObject sonidos = Objeto("Sonidos", raiz, typeof(AudioSource));
        sonidos.AddComponent<ReproducirSonido>();
        Objeto("Cubix", raiz, typeof(Animator));

        ChangeScene cambiarEscena = Objeto("Cambiar Escena", raiz).AddComponent<ChangeScene>();
        inicio.canvasVictoriaGO = Final("Canvas Victoria", "Victoria", raiz, cambiarEscena);
        inicio.canvasDerrotaGO = Final("Canvas Derrota", "Derrota", raiz, cambiarEscena);
        // The exit canvas is filled before being hidden. Its Abandonar button and the Salir
        // Partida button both call inicio.SalirPartida, and ActualizadorAbandonarRoom is given the
        // same canvas.
        inicio.canvasSalirGO = Objeto("Canvas Salir", raiz);
        Texto("Texto Salir", inicio.canvasSalirGO, "¿Abandonar la partida?");
        Boton("Abandonar", inicio.canvasSalirGO, inicio.SalirPartida);
        inicio.canvasSalirGO.SetActive(false);
        inicio.botonSalirGO = Boton("Salir Partida", raiz, inicio.SalirPartida);
        Objeto("Abandonar Room", raiz).AddComponent<ActualizadorAbandonarRoom>().CanvasSalirGO = inicio.canvasSalirGO;

        CambiarPausa pausa = Objeto("Pausa", raiz).AddComponent<CambiarPausa>();
        // Pause and resume both go through CambiarPausa.OnCambiar, with true and false. The Pausar
        // button also carries a CdButton with a 3 second timeCD and an Image child as its
        // amountImage.
        GameObject pausar = Boton("Pausar", raiz, () => pausa.OnCambiar(true));
        CdButton cd = pausar.AddComponent<CdButton>();
        cd.timeCD = 3f;
        cd.amountImage = Objeto("Espera Pausar", pausar).AddComponent<Image>();
        Boton("Reanudar", raiz, () => pausa.OnCambiar(false));
        return raiz;
    }

    static Stats Lado(string nombre, string sufijo, GameObject raiz)
    {
        GameObject canvas = Objeto(nombre, raiz, typeof(RectTransform), typeof(Canvas));
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
        Stats stats = canvas.AddComponent<Stats>();
        // Every child name ends with the side's suffix, so for example "Vida Propio" and "Vida
        // Enemigo" stay distinct for lookups by name such as GameObject.Find.
        stats.barraVidaImage = Objeto("Barra Vida " + sufijo, canvas).AddComponent<Image>();
        stats.vidaText = Texto("Vida " + sufijo, canvas, "");
        stats.barraRageImage = Objeto("Barra Rage " + sufijo, canvas).AddComponent<Image>();
        stats.rageText = Texto("Rage " + sufijo, canvas, "");
        stats.counterGO = Objeto("Counter " + sufijo, canvas);
        stats.counterText = Texto("Texto Counter " + sufijo, stats.counterGO, "");
        stats.defenseGO = Objeto("Defensa " + sufijo, canvas);
        stats.defenseText = Texto("Texto Defensa " + sufijo, stats.defenseGO, "");
        stats.sonido5 = new AudioClip("sonido5");
        stats.sonido9 = new AudioClip("sonido9");
        return stats;
    }

    /// <summary>
    /// Builds a hidden result canvas that shows texto, with a Menu button that loads MainMenu
    /// through the shared ChangeScene.
    /// </summary>
    static GameObject Final(string nombre, string texto, GameObject raiz, ChangeScene cambiarEscena)
    {
        GameObject canvas = Objeto(nombre, raiz);
        Texto("Texto " + texto, canvas, texto);
        Boton("Menu", canvas, () => cambiarEscena._LoadScene("MainMenu"));
        canvas.SetActive(false);
        return canvas;
    }

    static GameObject Objeto(string nombre, GameObject padre, params Type[] componentes)
    {
        // The components are created together with the object, and with no parent the object stays
        // at the scene root.
        GameObject go = new GameObject(nombre, componentes);
        if (padre != null)
        {
            go.transform.SetParent(padre.transform);
        }
        return go;
    }

    static Text Texto(string nombre, GameObject padre, string texto)
    {
        Text t = Objeto(nombre, padre).AddComponent<Text>();
        t.text = texto;
        return t;
    }

    static GameObject Boton(string nombre, GameObject padre, Action alPulsar)
    {
        GameObject go = Objeto(nombre, padre);
        go.AddComponent<Button>().onClick.AddListener(alPulsar);
        // The GameObject is returned rather than the Button, so callers such as the Pausar setup
        // can add more components to it.
        return go;
    }
}
