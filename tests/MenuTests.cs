/*
 * Plays scene 0 through Program.Ejecutar lines, which name keys with a count or give a bare count,
 * and checks the intro messages, the menu's button navigation, the continue and score flow, two
 * scene-switching helpers and the language choice with its save. Menu builds the scene as a new
 * launch, over an empty save folder when limpio is true, so a following Menu(false) reads what the
 * previous run saved. E fails at the first line that Program.Ejecutar rejects.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Scene 0: the intro messages, the main menu, the language choice and their save, through the start
// program's scene and input lines.
public class MenuTests
{
    // Starts scene 0 as a new run of the game would; limpio gives it an empty save folder.
    internal static GameManager Menu(bool limpio = true)
    {
        if (limpio) Ayuda.Nuevo();
        Host.Reset();
        Host.SceneLoader = Escenas.Cargar;
        Escenas.Menu();
        Host.Frame();
        // Returns the new scene's GameManager so tests can set its fields and save them.
        return Object.FindObjectOfType<GameManager>();
    }

    internal static void E(params string[] lineas)
    {
        foreach (var l in lineas) Assert.True(Program.Ejecutar(l));
    }

    static int Escena => SceneManager.GetActiveScene().buildIndex;

    [Fact]
    public void LaIntroMuestraUnMensajeCadaWaitYLuegoElMenu()
    {
        Menu();
        // One Space tap passes the first screen; each 30-frame step then shows one more message,
        // with 0 to 3 seen at frame 27 of the four steps, and the menu appears within 30 more
        // frames.
        E("Space 1", "1");
        var panel = Object.FindObjectOfType<MenuMessages>();
        int Vistos() => panel.Messages.Count(g => g.activeSelf);
        foreach (var vistos in new[] { 0, 1, 2, 3 })
        {
            E("27");
            Assert.Equal(vistos, Vistos());
            E("3");
        }
        Assert.False(GameObject.Find("MenuPrincipal"));
        E("30");
        Assert.True(GameObject.Find("MenuPrincipal"));
        Assert.False(GameObject.Find("Introduccion"));
    }

    [Fact]
    public void EnModoAleatorioSeVeUnPanelYCualquierTeclaAbreElMenu()
    {
        Ayuda.Nuevo();
        Random.InitState(3);
        var intro = Ayuda.Obj("Intro");
        intro.SetActive(false);
        var m = Ayuda.Obj("Mensajes", intro.transform).AddComponent<MenuMessagesManager>();
        m.Aleatorize = true;
        m.Messages = new GameObject[0];
        m.MessagesShowerRandom = new[] { Ayuda.Obj("A", intro.transform), Ayuda.Obj("B", intro.transform), Ayuda.Obj("C", intro.transform) };
        m.ParentMessages = intro;
        m.MainMenu = Ayuda.Obj("Menu");
        m.MainMenu.SetActive(false);
        // The intro is built inactive and switched on last, so the manager's Awake and OnEnable
        // run only after its fields are set.
        intro.SetActive(true);
        E("30");
        Assert.Single(m.MessagesShowerRandom, g => g.activeSelf);
        Assert.False(m.MainMenu.activeSelf);
        E("K 1");
        Assert.True(m.MainMenu.activeSelf);
        Assert.False(intro.activeSelf);
    }

    [Fact]
    public void ElMenuNavegaDandoLaVueltaYSoloPulsaBotonesActivos()
    {
        Menu();
        // After Space, 150 frames bring up the menu buttons.
        E("Space 1", "150");
        var b = GameObject.Find("BotonesMenu").GetComponent<MenuSelectionButtons>().SelectionableButtons;
        E("DownArrow 1");
        Assert.True(b[1].animator.GetBool("Disabled"));
        Assert.True(b[0].animator.GetBool("Normal"));
        E("S 1");
        Assert.True(b[2].animator.GetBool("Highlighted"));
        // From button 2, two more downs pass button 3 and wrap to 0.
        E("DownArrow 1", "DownArrow 1");
        Assert.Equal(0, GameObject.Find("BotonesMenu").GetComponent<MenuSelectionButtons>().Curr);
        b[3].interactable = false;
        // W from 0 wraps up to button 3, and Space there quits only while it is interactable.
        E("W 1", "Space 1");
        Assert.False(Host.QuitRequested);
        b[3].interactable = true;
        E("Space 1");
        Assert.True(Host.QuitRequested);

        var sistema = Object.FindObjectOfType<MenuSistema>();
        // DarEscena(2) followed by EsperarParaCargar(1) loads scene 2 only after the wait: not at
        // 55 frames, done by 65.
        sistema.DarEscena(2);
        sistema.EsperarParaCargar(1);
        E("55");
        Assert.Equal(0, Escena);
        E("10");
        Assert.Equal(2, Escena);
    }

    [Fact]
    public void ContinuarSinGuardadoQuedaComoEstaYConProgresoCargaEsaEscena()
    {
        var m = Menu();
        var trad = Object.FindObjectOfType<Traductor>();
        // The language panel is skipped straight to the intro, and the Continuar button is made
        // interactable by hand; with no save, 130 frames later it is still interactable.
        trad.TraductorPanelInicio.SetActive(false);
        trad.EmpezarIntroduccion.SetActive(true);
        foreach (Transform t in Object.FindObjectOfType<MenuMessagesManager>().MainMenu.transform)
            if (t.name == "Continuar") t.GetComponent<Button>().interactable = true;
        E("130");
        Assert.True(Object.FindObjectOfType<MenuSistema>().Continuar.interactable);

        m.YaEscogiIdioma = true;
        m.EscenaActual = 3;
        m.Actual = 2;
        m.PuntajeActual = 42;
        // Scene 3 and score 42 are saved; the next Menu(false) reads them and shows the score
        // padded to six digits, 000042.
        m.Guardar_Fases();
        Assert.Equal("000042", Menu(false).Puntaje.text);
        E("130");
        var sistema = Object.FindObjectOfType<MenuSistema>();
        Assert.True(sistema.Continuar.interactable);
        sistema.CALCULAR_PUNTAJE();
        E("1");
        Assert.Equal("000042", sistema.PuntajeFinal.text);
        // Down then Space presses Continuar, which loads the saved scene 3.
        E("DownArrow 1", "Space 1");
        Assert.Equal(3, Escena);
    }

    [Fact]
    public void SceneManagmentGameDejaUnaActivaYDarMensajeCargaConUnaTecla()
    {
        Ayuda.Nuevo();
        var s = Ayuda.Obj("Escenas").AddComponent<SceneManagmentGame>();
        s.Scenes = new[] { Ayuda.Obj("0"), Ayuda.Obj("1"), Ayuda.Obj("2") };
        // After CargarSiguienteEscena only scene 1 is active, ActivarEscenaEspecifica leaves only
        // the chosen scene active, and from the last scene CargarSiguienteEscena keeps scene 2.
        s.CargarSiguienteEscena();
        Assert.Equal(new[] { false, true, false }, s.Scenes.Select(g => g.activeSelf));
        s.ActivarEscenaEspecifica(0);
        Assert.Equal(new[] { true, false, false }, s.Scenes.Select(g => g.activeSelf));
        s.ActivarEscenaEspecifica(2); s.CargarSiguienteEscena();
        Assert.Equal(new[] { false, false, true }, s.Scenes.Select(g => g.activeSelf));

        var d = Ayuda.Obj("Mensaje").AddComponent<DarMensaje>();
        d.Escena = 4;
        d.SaltarEscenaConKey = true;
        // With SaltarEscenaConKey set, three frames leave scene 0, and a Return tap loads scene 4.
        E("3");
        Assert.Equal(0, Escena);
        E("Return 1");
        Assert.Equal(4, Escena);
    }

    [Fact]
    public void ElIdiomaCambiaLosTextosYElegidoSeGuardaYSaltaElPanel()
    {
        Menu();
        var trad = Object.FindObjectOfType<Traductor>();
        // TraductorCountLengt(-1) shows each English text and (1) each Spanish one.
        trad.TraductorCountLengt(-1);
        Assert.All(trad.Traductores, t => Assert.Equal(t.Ingles, t.Texto.text));
        trad.TraductorCountLengt(1);
        Assert.All(trad.Traductores, t => Assert.Equal(t.Español, t.Texto.text));
        // Right then Space chooses English; the choice, the effects toggle and full screen are
        // saved, so the next launch skips the Idioma panel and opens on the intro.
        E("RightArrow 1", "Space 1");

        var m = Menu(false);
        Assert.True(m.YaEscogiIdioma && m.EfectosVisuales.isOn && Screen.fullScreen);
        Assert.Equal(Idioma.Ingles, m.IdiomaActual);
        Assert.False(GameObject.Find("Idioma"));
        Assert.True(GameObject.Find("Introduccion"));
        Assert.Equal("Choose your language", Object.FindObjectOfType<Traductor>().Traductores[0].Texto.text);

        // Read from a dictionary, each text takes the English of its match wherever it stands; one not found stays empty.
        TextosTraduccion T(string es, string en = "") => new TextosTraduccion { Español = es, Ingles = en };
        var dic = ScriptableObject.CreateInstance<Diccionario>();
        dic.PalabrasEnlistadas = new System.Collections.Generic.List<TextosTraduccion> { T("dos", "two"), T("uno", "one") };
        // With two texts both match; with three, tres has no entry and gets an empty English text;
        // the dictionary's order does not matter.
        foreach (int n in new[] { 2, 3 })
        {
            var lector = Ayuda.Obj("Lector").AddComponent<Traductor>();
            lector.Traductores = new[] { "uno", "dos", "tres" }.Take(n).Select(es => T(es)).ToList();
            lector.DiccionarioPorEscribir = dic;
            lector.Leer_El_Diccionario_y_escribir_lista();
            Assert.Equal(new[] { "one", "two", "" }.Take(n), lector.Traductores.Select(t => t.Ingles));
        }
    }
}
