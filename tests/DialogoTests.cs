/*
 * Builds a dialogue scene with every object inactive, wires the references, then activates the UI
 * and the zone and runs three frames. By then the player, standing inside the zone's trigger, has
 * made the X prompt appear. Tecla holds a key for exactly one frame, and the tests read the typed
 * text, the sounds played and the objects shown from frame to frame. Timing is checked against
 * Time.time and frame counts.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// NPC dialogue: a CallDialog zone, the player and its stand-in, DialogSystemManager with its box, and a GameManager
// (held disabled: its own Update is the session's, only its language and pause flags are used here).
public class DialogoTests
{
    DialogSystemManager dm;
    GameManager gm;
    GameObject jugador, doble, tecla;
    /// <summary>
    /// A clip of its own, so the test can count typing sounds by comparing the clip object.
    /// </summary>
    AudioClip voz = AudioClip.Create("voz", 1, 1, 44100, false);

    // Lines as "Spanish|English".
    static Dialog_Script_Obj Dlg(params string[] lineas)
    {
        var d = ScriptableObject.CreateInstance<Dialog_Script_Obj>();
        // Every line must contain '|', or Split gives one part and the [1] index throws.
        d.Dialogos = lineas.Select(l => new DialogoTXT { Mess = l.Split('|')[0], MessEnglishSent = l.Split('|')[1], AnimNombre = "" }).ToArray();
        return d;
    }

    static Respuestas_Disponibles Resp(string es, string en, Dialog_Script_Obj sigue) =>
        new Respuestas_Disponibles { Mess = es, MessIngles = en, ContinuacionDialog = sigue };

    static T Hijo<T>(GameObject p, string n) where T : Component => Ayuda.Obj(n, p.transform).AddComponent<T>();

    void Escena(Dialog_Script_Obj d, Idioma idioma = Idioma.Español)
    {
        Ayuda.Nuevo();
        gm = Ayuda.Obj("GameManager").AddComponent<GameManager>();
        gm.enabled = false;
        gm.IdiomaActual = idioma;

        var ui = Ayuda.Obj("Dialogo");
        // Inactive while wiring, so the manager's start-up code sees a complete set of references
        // when the UI is activated.
        ui.SetActive(false);
        ui.AddComponent<AudioSource>();
        dm = ui.AddComponent<DialogSystemManager>();
        dm.DialogoCaja = Ayuda.Obj("Caja", ui.transform).transform;
        dm.RenderTexto = Hijo<TextMeshProUGUI>(ui, "Texto");
        dm.NombrePanl = Hijo<CanvasGroup>(ui, "PanelNombre");
        dm.ImagenPerson = Hijo<Image>(ui, "Retrato");
        dm.PivotImagen = dm.ImagenPerson.transform;
        dm.DesicionObj = Hijo<Slider>(ui, "Decision");
        dm.DesicionObj.gameObject.SetActive(false);
        dm.ContinuarSeñal = Ayuda.Obj("Seguir", ui.transform);
        dm.ContinuarSeñal.SetActive(false);
        dm.TransEleccionPosicion = Ayuda.Obj("Respuestas", ui.transform).transform;
        // The button is a template kept outside the UI; the answer buttons the tests count are its
        // copies under TransEleccionPosicion.
        var boton = Ayuda.Obj("BotonRespuesta");
        var ce = boton.AddComponent<ControlDeEleccion>();
        ce.Label = Hijo<TextMeshProUGUI>(boton, "Label");
        dm.EleccionBoton = boton;
        // 0.05 s per character, matching the 0.04 to 0.07 s gap between the first two texts.
        dm.Velocidad = 0.05f;
        dm.SpeakSFX = voz;
        dm.Continue = AudioClip.Create("sigue", 1, 1, 44100, false);
        dm.Dialogo_Actual = d;

        jugador = Ayuda.Obj("Player");
        jugador.tag = "Player";
        // At (2, 0) the player is inside the 10 by 10 trigger around the origin, and no gravity
        // lets it drift out.
        jugador.transform.localPosition = new Vector3(2, 0, 0);
        jugador.AddComponent<Rigidbody2D>().gravityScale = 0;
        jugador.AddComponent<BoxCollider2D>();
        doble = Ayuda.Obj("Remplazo");
        doble.SetActive(false);
        tecla = Ayuda.Obj("X");
        tecla.SetActive(false);

        var zona = Ayuda.Obj("Zona");
        zona.SetActive(false);
        zona.AddComponent<BoxCollider2D>().isTrigger = true;
        zona.GetComponent<BoxCollider2D>().size = new Vector2(10, 10);
        var cd = zona.AddComponent<CallDialog>();
        cd.Dialogue = dm;
        cd.IntructionX = tecla;
        cd.player = jugador;
        cd.remplazo = doble;
        dm.Llamada = cd;
        ui.SetActive(true);
        zona.SetActive(true);
        // Three frames are enough for the trigger to see the player and show the X prompt.
        Host.Frames(3);
    }

    static void Tecla(KeyCode k) { Input.Press(k); Host.Frame(); Input.Release(k); }

    [Fact]
    public void HablarConElNpc()
    {
        const string l0 = "<color=red>Hola</color>, tú.";
        Escena(Dlg(l0 + "|Hi, you.", "Adiós-amigo|Bye-friend"));
        Assert.True(tecla.activeSelf);

        Tecla(KeyCode.X);
        float t0 = Time.time;
        Assert.False(jugador.activeSelf);
        Assert.True(doble.activeSelf);
        // The double appears where the player was, and the player is hidden.
        Assert.Equal(jugador.transform.localPosition, doble.transform.localPosition);
        Assert.False(tecla.activeSelf);
        // Both pause flags are off while the dialogue runs and come back on when it closes.
        Assert.False(gm.PuedePausar || gm.PausarJuegoEntero);
        Assert.True(dm.MostartDialogoBox);

        // Each new text and the time it showed.
        var vistos = new List<(float t, string s)>();
        for (int i = 0; i < 120 && !dm.ContinuarSeñal.activeSelf; i++)
        {
            Host.Frame();
            // Records only the frames where the text differs from the last recorded text, so each
            // entry is one typing step.
            if (dm.RenderTexto.text != (vistos.Count > 0 ? vistos.Last().s : "")) vistos.Add((Time.time, dm.RenderTexto.text));
        }
        // The first character shows about 0.4 s after X, while the box is still opening.
        Assert.InRange(vistos[0].t - t0, 0.39f, 0.42f);
        // Tags arrive whole with the first visible character, and the closing tag is added at
        // once, so the text stays balanced.
        Assert.Equal("<color=red>H</color>", vistos[0].s);
        Assert.Equal("<color=red>Hola</color>,", vistos[4].s);
        Assert.Equal(l0, vistos.Last().s);
        // "Hola, tú." has 9 visible characters, the space included, giving 9 steps and 9 typing
        // sounds.
        Assert.Equal(9, vistos.Count);
        Assert.InRange(vistos[1].t - vistos[0].t, 0.04f, 0.07f);
        // The step after the comma waits about 0.35 s, not the usual 0.05 s.
        Assert.InRange(vistos[5].t - vistos[4].t, 0.34f, 0.37f);
        var src = dm.GetComponent<AudioSource>();
        Assert.Equal(9, src.oneShots.Count(o => o.clip == voz));

        // Z at the end of a line: the next one; Z while typing: the whole line at once.
        Tecla(KeyCode.Z);
        // Z clears the text and plays the Continue clip before typing the next line.
        Assert.Equal("", dm.RenderTexto.text);
        Assert.Equal(dm.Continue, src.oneShots.Last().clip);
        Host.Frames(30);
        Assert.StartsWith("Adi", dm.RenderTexto.text);
        Tecla(KeyCode.Z);
        Assert.Equal("Adiós-amigo", dm.RenderTexto.text);
        Assert.True(dm.ContinuarSeñal.activeSelf);

        // Z after the last line: the box closes and the player comes back where the stand-in stands.
        doble.transform.localPosition = new Vector3(5, 1, 0);
        Tecla(KeyCode.Z);
        Host.Frames(30);
        Assert.True(jugador.activeSelf);
        Assert.False(doble.activeSelf);
        Assert.Equal(new Vector3(5, 1, 0), jugador.transform.localPosition);
        Assert.True(gm.PuedePausar && gm.PausarJuegoEntero);
        Assert.False(dm.InicioDialogo);
        Host.Frames(60);
        // The box is expected to shrink vertically until its scale is almost 0.
        Assert.True(dm.DialogoCaja.localScale.y < 0.05f);
    }

    /// <summary>
    /// Only answer buttons under TransEleccionPosicion count; the template lies outside it.
    /// </summary>
    ControlDeEleccion[] Botones() => dm.TransEleccionPosicion.GetComponentsInChildren<ControlDeEleccion>();

    [Fact]
    public void RespuestasConTiempoYElegidas()
    {
        var bien = Dlg("Bien|Good");
        var pregunta = Dlg("¿Y ahora?|And now?");
        pregunta.Respuestas_Disponibles = new[] { Resp("Sí", "Yes", Dlg("x|x")), Resp("No", "No", bien) };
        var d = Dlg("¿Cuál?|Which one?");
        d.Respuestas_Disponibles = new[] { Resp("A", "A", bien), Resp("B", "B", bien) };
        d.RequiereTiempo = true;
        d.MaxTiempoDecid = 1;
        d.AlNoResponder = pregunta;
        // Idioma.Ingles selects the MessEnglishSent texts and the MessIngles answer labels.
        Escena(d, Idioma.Ingles);
        Tecla(KeyCode.X);

        // The timed answers: the bar runs down, and at 0 the AlNoResponder dialogue starts.
        Host.Frames(70);
        Assert.Equal("Which one?", dm.RenderTexto.text);
        Assert.Equal(2, Botones().Length);
        Assert.True(dm.DesicionObj.gameObject.activeSelf);
        // With MaxTiempoDecid 1, the bar is part of the way down here, about one second after
        // typing.
        Assert.InRange(dm.DesicionObj.value, 0.1f, 0.99f);
        Host.Frames(60);
        // When the time runs out, the AlNoResponder dialogue replaces the current one, and the
        // buttons and the bar go away.
        Assert.Same(pregunta, dm.Dialogo_Actual);
        Assert.Empty(Botones());
        Assert.False(dm.DesicionObj.gameObject.activeSelf);

        // Its answers, labelled in English; choosing one starts its continuation and removes the buttons.
        Host.Frames(70);
        Assert.Equal("And now?", dm.RenderTexto.text);
        Assert.Equal(new[] { "Yes", "No" }, Botones().Select(b => b.Label.text));
        // The second button is "No", whose continuation is bien.
        Botones()[1].LanzarRespuesta();
        Host.Frame();
        Assert.Empty(Botones());
        Assert.Same(bien, dm.Dialogo_Actual);
        // The line index restarts at 0 for the new dialogue.
        Assert.Equal(0, dm.Actual);
        Host.Frames(60);
        Assert.Equal("Good", dm.RenderTexto.text);
    }

    [Fact]
    public void AlTerminarEncadena()
    {
        var d = Dlg("Uno|One");
        d.AlTerminar = Dlg("Dos|Two");
        d.TiempoEspera = 1;
        Escena(d);
        Tecla(KeyCode.X);
        Host.Frames(60);
        Tecla(KeyCode.Z);
        // Z on the last line closes the box and queues AlTerminar as the current dialogue.
        Assert.False(dm.MostartDialogoBox);
        Assert.Same(d.AlTerminar, dm.Dialogo_Actual);
        Host.Frames(114);
        // With TiempoEspera 1, the box is still closed 114 frames later and has reopened, with
        // "Dos" typed, after 60 more frames.
        Assert.False(dm.MostartDialogoBox);
        Host.Frames(60);
        Assert.True(dm.MostartDialogoBox);
        Assert.Equal("Dos", dm.RenderTexto.text);
    }

    [Fact]
    public void CancelarCierraYBloquea()
    {
        var d = Dlg("¿Cuál?|Which one?");
        // The only answer leads back to this same dialogue.
        d.Respuestas_Disponibles = new[] { Resp("A", "A", d) };
        d.RequiereTiempo = true;
        d.AlNoResponder = Dlg("Tarde|Late");
        Escena(d);
        Tecla(KeyCode.X);
        Host.Frames(60);
        Assert.Single(Botones());
        // Cancelling during the timed answers closes the box.
        dm.CancelarDialogo();
        Host.Frames(400);
        Assert.True(dm.DialogoCaja.localScale.y < 0.05f);
        // The current dialogue is still d after 400 frames, so the AlNoResponder dialogue never
        // started. The bar value is expected to be above 4.
        Assert.Same(d, dm.Dialogo_Actual);
        Assert.True(dm.DesicionObj.value > 4);
    }
}
