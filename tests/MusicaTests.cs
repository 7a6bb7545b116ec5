/*
 * Tests a custom MP3 playlist in the menu, and the import of an audio file picked in a file
 * browser. Each playlist test first calls Ayuda.Nuevo and fills an Audio folder under
 * Application.dataPath with Carpeta. Menu then wires an inactive scene root, activates it and runs
 * 60 frames. The tests check the picker's list entries, the slot labels, the picker's AudioSource,
 * the level source and the alerts on screen. The importer tests build a separate object holding a
 * Browser, an importer of a given type and an AudioSource, select a file, and check the resulting
 * clip or error.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Custom MP3 playlist (CustomAudioPicker, its slot and list buttons, PickerMusicaPers) and audio import from a browser.
public class MusicaTests
{
    /// <summary>
    /// Tono(1) gives the path to data/tono1.mp3 beside the test binary.
    /// </summary>
    static string Tono(int n) => Path.Combine(AppContext.BaseDirectory, "data", "tono" + n + ".mp3");

    static string Carpeta(params string[] archivos)
    {
        string dir = Application.dataPath + "/Audio/";
        // With no names, this still leaves an empty folder, which the empty-list test needs.
        Directory.CreateDirectory(dir);
        foreach (var a in archivos)
            if (a.StartsWith("tono")) File.Copy(Tono(a[4] - '0'), dir + a); else File.WriteAllText(dir + a, "no es audio");
        return dir;
    }

    static TextMeshProUGUI Txt(Transform p) => Ayuda.Obj("texto", p).AddComponent<TextMeshProUGUI>();
    static GameObject Icono(Transform p) { var g = Ayuda.Obj("icono", p); g.SetActive(false); return g; }
    /// <summary>
    /// Only active DebugHolders are found, so the inactive template under "prefabs" never counts.
    /// An equality check on this array therefore means exactly that set of alerts is on screen.
    /// </summary>
    static string[] Msgs() => UnityEngine.Object.FindObjectsOfType<DebugHolder>().Select(d => d.Texto.text).ToArray();
    /// <summary>
    /// Single throws when no entry or more than one entry has that title, so the name must be
    /// unique in the list.
    /// </summary>
    static ReproduccionAudioUIBtn Entrada(CustomAudioPicker pk, string nombre) =>
        pk.Container.Cast<Transform>().Select(t => t.GetComponent<ReproduccionAudioUIBtn>()).Single(b => b.Titulo.text == nombre);

    // The menu with the playlist panel, two slots and a level music source on slot 0, as the scene holds them.
    static (CustomAudioPicker pk, BtonParaSeleccMusica[] slots, AudioSource nivel, Toggle tg) Menu(Idioma idioma)
    {
        // The templates sit under an inactive parent, so their components do not run and Msgs does
        // not see them.
        var prefabs = Ayuda.Obj("prefabs"); prefabs.SetActive(false);
        var al = Ayuda.Obj("Alerta", prefabs.transform);
        var dh = al.AddComponent<DebugHolder>();
        dh.Texto = Txt(al.transform); dh.info = Icono(al.transform); dh.save = Icono(al.transform); dh.error = Icono(al.transform);
        var bm = Ayuda.Obj("BotonMusica", prefabs.transform);
        bm.AddComponent<ReproduccionAudioUIBtn>().Titulo = Txt(bm.transform);

        // The root stays inactive until every reference is set, so the components only start once
        // the wiring is complete.
        var raiz = Ayuda.Obj("escena"); raiz.SetActive(false);
        var gm = Ayuda.Obj("GameManager", raiz.transform).AddComponent<GameManager>();
        gm.enabled = false; gm.IdiomaActual = idioma;
        Ayuda.Obj("debugger", raiz.transform).AddComponent<MusicSystemDebugger>().CuadroAlerta = al;
        var tg = Ayuda.Obj("PLAYL_TOOGLE", raiz.transform).AddComponent<Toggle>();
        var pg = Ayuda.Obj("picker", raiz.transform);
        pg.AddComponent<AudioSource>();
        var pk = pg.AddComponent<CustomAudioPicker>();
        pk.BotonMusica = bm;
        pk.PanelSeleccionMusica = Ayuda.Obj("panel", raiz.transform);
        pk.Container = Ayuda.Obj("lista", pk.PanelSeleccionMusica.transform).transform;
        pk.TextosUI = new[] { Txt(raiz.transform), Txt(raiz.transform) };
        // Both slots start with an empty name and path. The second run of the first test shows
        // saved values replacing these.
        pk.Musicas = new[] { new PathAudioNiveles { Nombre = "", Path = "" }, new PathAudioNiveles { Nombre = "", Path = "" } };
        // There is one clip per slot, and each slot is indexed by its IDMusicaPlyer, 0 or 1.
        pk.MusicasSeleccionadas = new AudioClip[2];
        pk.RecargarTodosLosPickers = true;
        var slots = new BtonParaSeleccMusica[2];
        Sprite rep = new Sprite(), det = new Sprite();
        for (int i = 0; i < 2; i++)
        {
            var s = slots[i] = Ayuda.Obj("slot", raiz.transform).AddComponent<BtonParaSeleccMusica>();
            s.Manager = pk; s.IDMusicaPlyer = i; s.Reproducir = rep; s.Detener = det;
            s.NombreSng = Txt(s.transform); s.PanelSng = s.gameObject.AddComponent<Image>();
            s.SPREstadoMus = Ayuda.Obj("estado", s.transform).AddComponent<Image>();
        }
        var fu = Ayuda.Obj("musica nivel", raiz.transform).AddComponent<AudioSource>();
        // The level's own clip "propia" (100 samples, mono, 22050 Hz) is expected back once the
        // playlist is turned off.
        fu.clip = AudioClip.Create("propia", 100, 1, 22050, false);
        fu.gameObject.AddComponent<PickerMusicaPers>().fuente = fu;
        raiz.SetActive(true);
        // After these frames the list is loaded and its alert is shown, before the first assertion
        // runs.
        Host.Frames(60);
        return (pk, slots, fu, tg);
    }

    [Fact]
    public void ListaEligeReproduceGuardaYSeUsaEnElNivel()
    {
        Ayuda.Nuevo();
        string dir = Carpeta("tono1.mp3", "tono2.mp3", "notas.txt");
        var (pk, slots, nivel, tg) = Menu(Idioma.Ingles);
        // notas.txt is left out of the list. The titles are sorted here because the test does not
        // fix the list's order.
        Assert.Equal(new[] { "tono1.mp3", "tono2.mp3" }, pk.Container.Cast<Transform>()
            .Select(t => t.GetComponent<ReproduccionAudioUIBtn>().Titulo.text).OrderBy(n => n));
        Assert.Equal(new[] { "[list loaded succesfully]" }, Msgs());

        var s = slots[0];
        pk.PanelSeleccionMusica.SetActive(true);
        s.DarParaSeleccionDeMusica();
        Assert.Equal("<color=#99CBFF>Choosing...</color>", s.NombreSng.text);
        Entrada(pk, "tono2.mp3").DarParametros();
        // Picking an entry writes the file name and full path into the chosen slot and closes the
        // panel.
        Assert.Equal(("tono2.mp3", dir + "tono2.mp3", false), (s.NombreSng.text, s.PathSng, pk.PanelSeleccionMusica.activeSelf));

        // ReproducirSong toggles playback. The first call plays a clip named after the file
        // without its extension, and the second call stops it.
        s.ReproducirSong();
        Assert.True(pk.source.isPlaying);
        Assert.Equal(("tono2", 22050), (pk.source.clip.name, pk.source.clip.frequency));
        s.ReproducirSong();
        Assert.False(pk.source.isPlaying);

        // With the playlist on, saving writes the file and puts the chosen song on the level
        // source, which starts playing at once.
        pk.UsarPlaylist(true);
        pk.Guardar_Musicas();
        Assert.True(File.Exists(Ayuda.Datos + "OpcionesMusica.Preffs"));
        Assert.Equal("tono2", nivel.clip.name);
        Assert.True(nivel.isPlaying);
        // The save alert is still shown after 264 frames and is gone 66 frames later.
        Host.Frames(264);
        Assert.Equal(new[] { "[List succesfully saved]" }, Msgs());
        Host.Frames(66);
        Assert.Empty(Msgs());

        // Next start: the saved playlist is shown and the level plays the chosen song; with the playlist off, its own.
        Host.Reset();
        (pk, slots, nivel, tg) = Menu(Idioma.Ingles);
        Assert.Equal(("tono2.mp3", "tono2.mp3", true), (pk.TextosUI[0].text, slots[0].NombreSng.text, tg.isOn));
        Assert.Equal(("tono2", true), (nivel.clip.name, nivel.isPlaying));
        pk.UsarPlaylist(false);
        pk.Guardar_Musicas();
        Assert.Equal(("propia", true), (nivel.clip.name, nivel.isPlaying));
    }

    [Fact]
    public void ListaVaciaArchivoBorradoYClipIlegibleEnEspañol()
    {
        Ayuda.Nuevo();
        Carpeta();
        var (pk, slots, _, _) = Menu(Idioma.Español);
        // With an empty folder, only the Spanish "list loaded" alert appears.
        Assert.Equal(new[] { "[lista cargada exitosamente]" }, Msgs());
        slots[0].DarParaSeleccionDeMusica();
        // Cancelling a choice on an empty list leaves the placeholder label and adds an empty-list
        // alert.
        pk.Cancelar_Pedido();
        Assert.Equal("[-----]", slots[0].NombreSng.text);
        Assert.Contains("[la lista esta vacia]", Msgs());

        Ayuda.Nuevo();
        string dir = Carpeta("tono1.mp3", "tono2.mp3", "roto.mp3");
        (pk, slots, _, _) = Menu(Idioma.Español);
        slots[0].DarParaSeleccionDeMusica();
        Entrada(pk, "roto.mp3").DarParametros();
        slots[0].ReproducirSong();
        // roto.mp3 holds text, so playing it gives the "not found" alert. Contains is used because
        // other alerts may be on screen too.
        Assert.Contains("[Archivo no encontrado]", Msgs());

        // The song at the list's first place is deleted outside and the list reloaded.
        string primera = pk.Nombres[0];
        slots[1].DarParaSeleccionDeMusica();
        Entrada(pk, primera).DarParametros();
        File.Delete(dir + primera);
        // Reloading after the file is deleted leaves the slot with a path that no longer exists.
        // Playing it then marks the label in red and adds both the reload and removed alerts.
        pk.ObtenerIDSMusica(true);
        slots[1].ReproducirSong();
        Assert.Equal("<color=#FF4E4E>[????]</color>", slots[1].NombreSng.text);
        Assert.Contains("[lista recargada]", Msgs());
        Assert.Contains("[Audio removido de forma externa]", Msgs());
    }

    static ImporterExample Importador<T>() where T : AudioImporter
    {
        // The object stays inactive until the browser, importer and source are set. T chooses
        // which importer type is tested.
        var g = Ayuda.Obj("importador"); g.SetActive(false);
        var ex = g.AddComponent<ImporterExample>();
        ex.browser = g.AddComponent<Browser>(); ex.importer = g.AddComponent<T>(); ex.audioSource = g.AddComponent<AudioSource>();
        g.SetActive(true);
        return ex;
    }

    [Fact]
    public void ImportaYReproduceElMp3Elegido()
    {
        Ayuda.Nuevo();
        // Both importer types must decode the same fixture the same way.
        foreach (var ex in new[] { Importador<NAudioImporter>(), Importador<MobileImporter>() })
        {
            ex.browser.SelectFile(Tono(1));
            Host.Frames(2);
            var c = ex.audioSource.clip;
            Assert.True(ex.audioSource.isPlaying);
            // The fixture decodes to 12672 mono samples at 22050 Hz. The peak above 0.3 shows the
            // samples are not silent.
            Assert.Equal((22050, 1, 12672), (c.frequency, c.channels, c.samples));
            var d = new float[c.samples];
            c.GetData(d, 0);
            Assert.True(d.Max() > 0.3f);
        }
    }

    [Fact]
    public void ImportarUrlArchivoIlegibleOFaltante()
    {
        Ayuda.Nuevo();
        File.WriteAllText(Ayuda.Datos + "roto.mp3", "no es audio");
        var log = new StringWriter();
        var err = Console.Error;
        // stderr is captured to check the logged errors. The finally block restores it even when
        // an assertion fails.
        Console.SetError(log);
        try
        {
            var na = Importador<NAudioImporter>();
            na.browser.SelectFile("http://localhost/tono.mp3");
            // A URL is rejected at once, without waiting any frames.
            Assert.Equal((true, "NAudioImporter does not support URLs"), (na.importer.isError, na.importer.error));
            na.browser.SelectFile(Ayuda.Datos + "roto.mp3");
            Assert.True(na.importer.isError);
            Assert.Null(na.audioSource.clip);
            var mo = Importador<MobileImporter>();
            // The missing file is only reported after two frames, and the file name appears in the
            // stderr log.
            mo.browser.SelectFile(Ayuda.Datos + "falta.mp3");
            Host.Frames(2);
            Assert.True(mo.importer.isError);
            Assert.Null(mo.audioSource.clip);
        }
        finally { Console.SetError(err); }
        Assert.Contains("NAudioImporter does not support URLs", log.ToString());
        Assert.Contains("falta.mp3", log.ToString());
    }
}
