/*
 * Tests the menu options and their save, the in-level session (pause, battle music, score) and the
 * end screen. Menu and E come from MenuTests. A later Menu(false) call sees what an earlier menu
 * saved, and SaveSystem.CargarOpciones reads the saved data back directly. Nivel builds a level
 * scene instead, with scene loads sent through Escenas.Cargar. Final saves statistics and wave
 * data, resets the host, then builds an end screen in a fresh menu scene.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static MenuTests;

// The options and their save, the in-level session (pause, music, score) and the end screen.
public class SesionTests
{
    static GameManager Nivel()
    {
        Ayuda.Nuevo(1);
        // Scene loads go through the test scenes, which lets the pause test reach build index 0.
        Host.SceneLoader = Escenas.Cargar;
        Escenas.Nivel();
        Escenas.Con<TextMeshProUGUI>("DebugGame");
        Host.Frame();
        return Object.FindObjectOfType<GameManager>();
    }

    [Fact]
    public void LasOpcionesSeGuardanYSeRestauranSinPerderElProgreso()
    {
        // Guardar_Fases stores scene 3, phase 2 and score 40. The options saved later must keep
        // these.
        var m = Menu();
        m.YaEscogiIdioma = true;
        m.EscenaActual = 3;
        m.Actual = 2;
        m.PuntajeActual = 40;
        m.Guardar_Fases();
        m = Menu(false);
        m.ObjetosHardcore = new[] { Ayuda.Obj("SoloHardcore") };
        m.Dar_Hardore(true);
        Assert.True(m.ModoHardcore && m.ObjetosHardcore[0].activeSelf);
        m.Dar_Hardore(false);
        // Turning hardcore off clears the menu flag and the game control's flag, and hides the
        // hardcore-only objects.
        Assert.False(m.ModoHardcore || m.ControlDelJuego.Hardcore || m.ObjetosHardcore[0].activeSelf);
        m.EfectosVisuales.isOn = m.Particulas.isOn = false;
        m.SFX.value = 0.1f;
        m.Musica.value = 0.5f;
        m.DAR_TIPO_DE_GORE(1);
        m.PantallaCompleta.isOn = false;
        m.ResolucionDrop.value = 1;
        E("1");
        // With particles off, the camera uses the SinParticulas mask.
        Assert.Equal(m.SinParticulas.value, Camera.main.cullingMask);
        m.Guardar_Opciones();
        Assert.True(File.Exists(Ayuda.Datos + "ChangedParodia.Teff"));

        // The screen is forced to fullscreen 1920 wide, so the assertions below show the saved
        // windowed resolution (index 1, width 1366) being applied again.
        Screen.SetResolution(1920, 1080, true);
        m = Menu(false);
        Assert.Equal(Gore.BRUTAL, m.TipoDeGore);
        Assert.Equal(1, m.GoreTipoDrop.value);
        Assert.Equal(0.1f, m.SFX.value);
        Assert.Equal(0.5f, m.Musica.value);
        Assert.True(m.ControlDelJuego.mus.GetFloat("Musica", out float db) & m.ControlDelJuego._sfX.GetFloat("SFX", out float sfx));
        // The asserted values equal 20·log10 of the sliders: 0.5 gives -6.02 dB and 0.1 gives -20
        // dB.
        Assert.Equal((-6.02f, -20f), ((float)System.Math.Round(db, 2), sfx));
        Assert.False(m.EfectosVisuales.isOn || m.Particulas.isOn || m.PantallaCompleta.isOn || Screen.fullScreen);
        Assert.Equal((1, 1366), (m.ResolucionDrop.value, Screen.width));
        Assert.False(m.ModoHardcore);
        E("130");
        Assert.True(Object.FindObjectOfType<MenuSistema>().Continuar.interactable);
        // Saving the options keeps the phase 2 and scene 3 stored by Guardar_Fases.
        Assert.Equal((2, 3), (SaveSystem.CargarOpciones().UltimaFase, SaveSystem.CargarOpciones().UltimaEscena));
        // Saved from scene 12 or later, the loaded score is kept.
        m.EscenaActual = 12;
        m.Guardar_Opciones();
        Assert.Equal(40, SaveSystem.CargarOpciones().Puntaje);
    }

    [Fact]
    public void EmpezarDeNuevoGuardaEstadisticasYFaseEnCero()
    {
        var m = Menu();
        m.YaEscogiIdioma = true;
        m.EscenaActual = 4;
        m.Actual = 2;
        m.Guardar_Fases();
        m = Menu(false);
        m.EnemigosDerrotados = 4;
        m.CamarasDestruidas = 2;
        m.PuntajeActual = 9;
        m.ControlDelJuego.Hardcore = true;
        // Starting over zeroes the kills, cameras, phase and score and clears hardcore, even
        // though all were set just before.
        m.Empezar_DE_NUEVO();
        var d = SaveSystem.CargarOpciones();
        Assert.Equal((0, 0, 0, 0, false), (d.EnemigosDerrotados, d.CamarasDestruidas, d.UltimaFase, d.Puntaje, d.Hardcore));
        Menu(false);
        E("130");
        Assert.False(Object.FindObjectOfType<MenuSistema>().Continuar.interactable);
    }

    [Fact]
    public void UnGuardadoConOtroTipoRaizNoSeCarga()
    {
        Ayuda.Nuevo();
        void Escribir(object o)
        {
            using (var f = File.Create(Ayuda.Datos + "ChangedParodia.Teff")) new BinaryFormatter().Serialize(f, o);
        }
        // A file whose root is a List<int> loads as null.
        Escribir(new System.Collections.Generic.List<int> { 1 });
        Assert.Null(SaveSystem.CargarOpciones());
        Escribir(new System.Version(1, 2));
        // A file whose root is a Version makes loading throw instead.
        Assert.Throws<SerializationException>(() => SaveSystem.CargarOpciones());
    }

    [Fact]
    public void ElPanelDeOpcionesSeManejaConTeclasYVolverGuarda()
    {
        var m = Menu();
        E("Space 1", "150", "DownArrow 1", "DownArrow 1", "Space 5");
        var s = GameObject.Find("BotonesOpciones").GetComponent<MenuSelectionButtons>();
        Assert.True(m.EfectosVisuales.isOn && !GameObject.Find("MenuPrincipal"));
        E("Space 1", "DownArrow 1", "DownArrow 1", "Space 1", "DownArrow 1", "Space 1", "LeftArrow 30");
        Assert.InRange(m.Musica.value, 0.85f, 0.89f);
        // At this point the menu manager and the option buttons are both disabled, and visual
        // effects and fullscreen are off.
        Assert.False(m.enabled || s.enabled || m.EfectosVisuales.isOn || Screen.fullScreen);
        E("X 1", "DownArrow 1", "DownArrow 1", "Space 1", "RightArrow 1", "Z 1");
        Assert.True(m.enabled && s.enabled && m.TipoDeGore == Gore.BRUTAL);
        E("DownArrow 1", "Space 1");
        // Going back writes the options to disk: effects off and gore 1.
        Assert.Equal((false, 1), (SaveSystem.CargarOpciones().EfV, SaveSystem.CargarOpciones().Gore));
        Assert.True(GameObject.Find("MenuPrincipal") && !GameObject.Find("PanelOpciones"));
        // Opened again, the Space that opens it does not press Back, where the cursor stayed.
        E("5", "Space 5");
        Assert.True(GameObject.Find("PanelOpciones"));
    }

    [Fact]
    public void LaPausaDetieneAlJugadorYDesdeElLaSalidaLlevaAlMenu()
    {
        var m = Nivel();
        var j = GameObject.Find("Jugador");
        E("Escape 1");
        Assert.True(m.PausaPanel.activeSelf);
        // Pausing stops time and disables the player's movement, combo and health components.
        // Resuming restores all of these.
        Assert.Equal(0, Time.timeScale);
        Assert.False(j.GetComponent<JugadorMov>().enabled || j.GetComponent<SistemaCombo>().enabled || j.GetComponent<SaludJugador>().enabled);
        E("P 1");
        Assert.False(m.PausaPanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.True(j.GetComponent<JugadorMov>().enabled && j.GetComponent<SistemaCombo>().enabled && j.GetComponent<SaludJugador>().enabled);
        E("P 1", "DownArrow 1", "Space 1");
        // Leaving from the pause loads build index 0 and sets time back to 1, so the menu is not
        // left frozen.
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameObject.Find("Idioma"));
    }

    [Fact]
    public void LaMusicaDeBatallaEntraConUnGolpeYVuelveAlAmbiente()
    {
        var m = Nivel();
        // The enemies are switched off, so only the hit and the flag drive the music.
        GameObject.Find("Enemigo1").SetActive(false);
        GameObject.Find("Enemigo2").SetActive(false);
        m.PlayerHP.DarDaño(10, 0.5f, "Hit1");
        m.PlayBatalla = true;
        E("60");
        Assert.True(m.Batalla.volume > 0.95f && m.Ambiente.volume < 0.05f);
        // After 60 frames the battle track is near full volume, the ambient track near silent, and
        // the battle timer reads 5.
        Assert.Equal(5, m.TiempoEnBatalla);
        m.PlayBatalla = false;
        E("290");
        // Clearing the flag does not switch back at once: the timer is still above zero and battle
        // stays loud after 290 frames.
        Assert.True(m.TiempoEnBatalla > 0 && m.Batalla.volume > 0.95f);
        E("60");
        Assert.True(m.Ambiente.volume > 0.95f && m.Batalla.volume < 0.4f);

        m.DarPuntaje(5);
        m.CamarasDestruidas = 2;
        E("1");
        // The score is padded to six digits, so 5 shows as "000005".
        Assert.Equal("000005", m.Puntaje.text);
        Assert.Matches(@"^0, 0, 0, 10, 00:\d\d\.\d\d, 0, 2, 0, <color=red>0</color>$", GameObject.Find("DebugGame").GetComponent<TextMeshProUGUI>().text);
    }

    static TextMeshProUGUI[] Textos(int n, Transform padre)
    {
        var t = new TextMeshProUGUI[n];
        // Creates n texts named T0 to T(n-1) under the parent.
        for (int i = 0; i < n; i++) t[i] = Ayuda.Obj("T" + i, padre).AddComponent<TextMeshProUGUI>();
        return t;
    }

    // Saves the statistics, then starts a scene with the manager and the end screen.
    static Ending_Manager_Game Final(int muertes, int camaras, bool soloEstats = false)
    {
        var m = Menu();
        m.EnemigosDerrotados = muertes;
        m.CamarasDestruidas = camaras;
        m.ReiniciosTotales = 2;
        m.DañoTotalHecho = 7.5f;
        m.DañoTotalRecibido = 3;
        m.TiempoDeJuego = 75.5f;
        m.ArmasDeManoRotas = 1;
        m.ObjetosLanzados = 6;
        m.Guardar_Opciones();
        // The wave manager stays inactive. It only carries the values that GuardarOleadas saves.
        var w = Ayuda.Obj("Oleadas");
        w.SetActive(false);
        var ola = w.AddComponent<WaveModeGameManager>();
        ola.OleadaActual = 7;
        ola.TiempoDeJuego = 90;
        ola.Puntaje = 1234;
        ola.EnemigosDerrotadosTotales = 55;
        SaveSystem.GuardarOleadas(ola);

        // The reset and a new menu make the end screen read the saved statistics, not the live
        // fields.
        Host.Reset();
        Escenas.Menu();
        var f = Ayuda.Obj("Final");
        f.SetActive(false);
        var e = f.AddComponent<Ending_Manager_Game>();
        e.manager = Object.FindObjectOfType<GameManager>();
        e.SoloCargarEstats = soloEstats;
        e.Estadisticas = Textos(8, f.transform);
        e.DatasWave = Textos(4, f.transform);
        e.GradientImg = f.AddComponent<Image>();
        e.Pacifista = Ayuda.Obj("Pacifista", f.transform);
        e.Neutral = Ayuda.Obj("Neutral", f.transform);
        e.Destructor = Ayuda.Obj("Destructor", f.transform);
        e.Bad = Ayuda.Obj("Malo", f.transform);
        // All endings start hidden, so Final_ can tell which single one the screen turned on.
        foreach (var g in new[] { e.Pacifista, e.Neutral, e.Destructor, e.Bad }) g.SetActive(false);
        e.PacifistaColor = Color.green;
        e.NeutralColor = Color.blue;
        e.DestructorColor = Color.red;
        f.SetActive(true);
        E("30");
        return e;
    }

    /// <summary>
    /// Single throws unless exactly one ending is active.
    /// </summary>
    static string Final_(Ending_Manager_Game e) =>
        new[] { e.Pacifista, e.Neutral, e.Destructor, e.Bad }.Single(g => g.activeSelf).name;

    [Fact]
    public void LaPantallaFinalMuestraLasEstadisticasYElFinalSegunMuertesYCamaras()
    {
        var e = Final(30, 20);
        // The order is kills, restarts, damage dealt, damage received, play time, broken weapons,
        // cameras and thrown objects. 7.5 shows as "07.5" and 75.5 s as "01:15.50".
        Assert.Equal(new[] { "30", "2", "07.5", "03.0", "01:15.50", "1", "20", "6" }, System.Array.ConvertAll(e.Estadisticas, t => t.text));
        Assert.Equal("Destructor", Final_(e));
        Assert.Equal(Color.red, e.GradientImg.color);
        // 0 kills gives Pacifista. 5 kills gives Neutral whether there are 19 or 20 cameras.
        Assert.Equal("Pacifista", Final_(Final(0, 20)));
        Assert.Equal("Neutral", Final_(Final(5, 19)));
        Assert.Equal("Neutral", Final_(Final(5, 20)));

        e = Final(30, 20, true);
        // With SoloCargarEstats, the wave data is shown: 90 s becomes "01:30.00" and 1234 becomes
        // "001234". The statistics are still filled in, but no ending is chosen and the component
        // ends disabled.
        Assert.Equal(new[] { "7", "01:30.00", "001234", "55" }, System.Array.ConvertAll(e.DatasWave, t => t.text));
        Assert.Equal("30", e.Estadisticas[0].text);
        Assert.False(e.Destructor.activeSelf || e.enabled);
    }
}
