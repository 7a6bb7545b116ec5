/*
 * Runs the level scene through its phase logic and checks the exit, escape mode, wave mode and
 * spawners against timed frame counts. Nivel loads the scene and can clone the first phase into an
 * inactive second one. The GameManager found there holds the phases, the player's health and the
 * music tracks the tests read. Objects the tests add are built inactive through Apagado or Con and
 * activated only once their fields are set. Saved options and wave records are read back through
 * SaveSystem to check what survives a reload or Host.Reset.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Level phases and the exit, escape mode, wave mode and the spawners, on the start program's level scene.
public class FasesTests
{
    // The start program's level; with `dos`, a copy of Fase1 is the inactive second phase.
    static GameManager Nivel(bool dos = true)
    {
        Escenas.Nivel();
        var m = Object.FindObjectOfType<GameManager>();
        if (dos)
        {
            // The copy keeps Fase1's parent and is switched off before being listed, so the level
            // starts on phase 0 with phase 1 ready for the exit to activate.
            var f2 = Object.Instantiate(m.Fases[0].gameObject, m.Fases[0].transform.parent);
            f2.name = "Fase2";
            f2.SetActive(false);
            m.Fases = new[] { m.Fases[0], f2.GetComponent<NivelStartup>() };
        }
        return m;
    }

    [Fact]
    public void LaFasePoneAlJugadorYLasMuertesBajanLaCuota()
    {
        Ayuda.Nuevo(2);
        var m = Nivel(false);
        var f = m.Fases[0];
        // Moving the start point and lowering HP before the first frame shows the phase places the
        // player at PosicionInicial and restores health to 100.
        f.PosicionInicial.localPosition = new Vector3(-3, 0, 0);
        m.PlayerHP.Actual = 30;
        Host.Frame();
        Assert.Equal(new Vector3(-3, 0, 0), m.PlayerHP.transform.localPosition);
        Assert.Equal(100, m.PlayerHP.Actual);
        // With two listed enemies the quota is 1, so the message uses the singular; the continue
        // hint is gone within 130 frames.
        Assert.Equal(1, f.MaximosDerrotar);
        Assert.Equal(2, f.TotalCount);
        f.MOSTRAR_FALTANTES();
        Assert.Equal("Derrota <color=orange>1</color> Enemigo Más", f.MensajeUI.text);
        Assert.True(f.MensajeContinuar.activeSelf);
        Host.Frames(130);
        Assert.False(f.MensajeContinuar.activeSelf);
        var e = Object.FindObjectsOfType<EnemyAI>();
        // Two adjacent entries with the killed enemy's ID both go.
        f.EnemigosDerrotar.Insert(f.EnemigosDerrotar.FindIndex(x => x.ai == e[0]) + 1, new Enemigo { ai = e[0], ID = e[0].ID });
        f.TotalCount++;
        // The extra entry raised TotalCount to 3; killing e[0] must remove both entries carrying
        // its ID, leaving 1, open PUEDE_PASAR and set the battle music flag.
        e[0].DarDaño(100, 1, "Hit1");
        Host.Frame();
        Assert.True(f.PUEDE_PASAR);
        Assert.Equal(1, f.TotalCount);
        Assert.True(m.PlayBatalla);
        // A gore kill counts once, even when hit again in the same frame.
        e[1].GORE_KILL(); e[1].GORISTICKILL = new[] { new GameObject("Gore") };
        // After GORE_KILL, two lethal hits in one frame must count one defeat: EnemigosDerrotados
        // 2 and quota 1 - 2 = -1.
        e[1].DarDaño(100, 1, "Hit1"); e[1].DarDaño(100, 1, "Hit1");
        Host.Frame();
        Assert.Equal((2, -1), (m.EnemigosDerrotados, f.MaximosDerrotar));
        Assert.Equal(0, f.TotalCount);
        Assert.Empty(f.EnemigosDerrotar);
        // With the list empty the battle flag drops, and within 600 frames the battle track falls
        // below 0.1 while the ambient track rises above 0.9.
        Assert.False(m.PlayBatalla);
        Host.Frames(60 * 10);
        Assert.True(m.Batalla.volume < 0.1f && m.Ambiente.volume > 0.9f, m.Batalla.volume + " " + m.Ambiente.volume);
    }

    [Fact]
    public void EnHardcoreLaCuotaSigueSusReglas()
    {
        Ayuda.Nuevo(2);
        var m = Nivel(false);
        // Hardcore is set before the first frame, giving health 200, a quota of 2 for the same two
        // enemies and the plural message.
        Object.FindObjectOfType<ControlJuego>().Hardcore = true;
        var f = m.Fases[0];
        Host.Frame();
        Assert.Equal(200, m.PlayerHP.Actual);
        Assert.Equal(2, f.MaximosDerrotar);
        Assert.Equal(2, f.TotalCount);
        f.MOSTRAR_FALTANTES();
        Assert.Equal("Derrota <color=orange>2</color> Enemigos Más", f.MensajeUI.text);

        Ayuda.Nuevo(2);
        m = Nivel(false);
        Object.FindObjectOfType<ControlJuego>().Hardcore = true;
        f = m.Fases[0];
        // With the entries only in HARDCORE, the phase ends up using that list as
        // EnemigosDerrotar, with a quota of 1.
        f.HARDCORE = f.EnemigosDerrotar;
        f.EnemigosDerrotar = new System.Collections.Generic.List<Enemigo>();
        Host.Frame();
        Assert.Equal(1, f.MaximosDerrotar);
        Assert.Same(f.HARDCORE, f.EnemigosDerrotar);
    }

    [Fact]
    public void LaSalidaPasaDeFaseGuardaYAlFinalCargaLaSiguienteEscena()
    {
        Ayuda.Nuevo(2);
        // Loading scene index 2 rebuilds the level with two phases, so a reload keeps the same
        // setup.
        Host.SceneLoader = i => { if (i == 2) Nivel(); };
        var m = Nivel();
        // Stopped enemies can't disturb the player on the way to the exit.
        foreach (var e in Object.FindObjectsOfType<EnemyAI>()) e.Moverse = false;
        Host.Frame();
        var jug = m.PlayerHP.transform;
        // At x 30 the player stands in the exit, which shows PulsaXContinuar.
        jug.position = new Vector3(30, 0, 0);
        Host.Frames(3);
        Assert.True(GameObject.Find("PulsaXContinuar"));
        PulsarX();
        // X covers the screen and switches off the player's movement.
        Assert.True(m.CubrirFase);
        Assert.False(m.PlayerHP.mov.enabled);
        // After 61 frames phase 0 is off, phase 1 on, Actual 1 and the player at the new phase's
        // origin; 120 frames later control is back and UltimaFase 1 is saved.
        Host.Frames(61);
        Assert.False(m.Fases[0].gameObject.activeSelf);
        Assert.True(m.Fases[1].gameObject.activeSelf);
        Assert.Equal(1, m.Actual);
        Assert.Equal(Vector3.zero, jug.localPosition);
        Host.Frames(120);
        Assert.True(m.PlayerHP.mov.enabled);
        Assert.False(m.CubrirFase);
        Assert.Equal(1, SaveSystem.CargarOpciones().UltimaFase);

        // Reloading goes through the loader above, and the saved phase brings the level back on
        // phase 1.
        m.RecargarEscena();
        Host.Frames(2);
        m = Object.FindObjectOfType<GameManager>();
        Assert.Equal(1, m.Actual);
        Assert.False(m.Fases[0].gameObject.activeSelf);
        Assert.True(m.Fases[1].gameObject.activeSelf);

        // A single-phase level starts on phase 0, so its exit is the last one and leads to the
        // next scene.
        Host.Reset(2);
        m = Nivel(false);
        Host.Frame();
        Assert.Equal(0, m.Actual);
        Assert.True(m.Fases[0].gameObject.activeSelf);
        m.PlayerHP.transform.position = new Vector3(30, 0, 0);
        Host.Frames(3);
        PulsarX();
        // While the next scene loads, the panel stays covered and the player frozen.
        Host.Frames(60 * 3 + 30);
        Assert.True(m.CubrirFase);
        Assert.False(m.PlayerHP.mov.enabled);
        Host.Frames(35);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(0, SaveSystem.CargarOpciones().UltimaFase);
        Assert.Equal(3, SaveSystem.CargarOpciones().UltimaEscena);
    }

    static GameObject Apagado(string n, float y = 0)
    {
        var g = new GameObject(n);
        g.transform.position = new Vector3(0, y, 0);
        // Inactive, so components added afterwards wait for their fields before their start code
        // runs.
        g.SetActive(false);
        return g;
    }

    static void PulsarX(int cuadros = 1)
    {
        // X is held for one frame only, then cuadros - 1 more frames pass, so PulsarX(60) spans 60
        // frames.
        Input.Press(KeyCode.X); Host.Frame(); Input.Release(KeyCode.X);
        Host.Frames(cuadros - 1);
    }

    [Fact]
    public void EscapeAlarmaCuentaAtrasYLaSalidaPideLaTarjeta()
    {
        Ayuda.Nuevo(2);
        var m = Nivel(false);
        foreach (var e in Object.FindObjectsOfType<EnemyAI>()) e.Moverse = false;
        var g = Apagado("Escape");
        var esc = g.AddComponent<EscapeModoManager>();
        esc.AlarmSnd = g.AddComponent<AudioSource>();
        esc.AlarmSnd.clip = AudioClip.Create("Alarma", 1, 1, 44100, false);
        esc.Activator = new[] { Apagado("Activador") };
        // The flares go on the scene camera, disabled, so escape mode can be seen turning them on.
        esc.flares = Object.FindObjectOfType<Camera>().gameObject.AddComponent<UnityStandardAssets.ImageEffects.BloomAndFlares>();
        esc.flares.enabled = false;
        esc.Tiempo = new GameObject("Tiempo").AddComponent<TextMeshProUGUI>();
        esc.UIKeycard = Apagado("UIKeycard");
        esc.Niveles = new[] { new GameObject("N0").transform, Apagado("N1", 10).transform };
        esc.Actual = new GameObject("Marcador").transform;
        g.SetActive(true);
        var tarjeta = new GameObject("Tarjeta");
        tarjeta.transform.position = new Vector3(20, 0, 0);
        tarjeta.AddComponent<BoxCollider2D>().isTrigger = true;
        tarjeta.AddComponent<KeyCardPicker>();
        var salida = Object.FindObjectOfType<ContinuarFase>();
        salida.RequiereKey = true;
        salida.Keycard = Apagado("PideTarjeta");
        // EscenaEspecifica 7 makes this exit load scene 7 once the card requirement is met.
        salida.EscenaEspecifica = 7;

        // At 235 frames the alarm is silent and the clock reads zeros; by 245 it sounds but Play
        // is still false.
        Host.Frames(60 * 4 - 5);
        Assert.False(esc.AlarmSnd.isPlaying);
        Assert.Equal("00:00.00", esc.Tiempo.text);
        Host.Frames(10);
        Assert.True(esc.AlarmSnd.isPlaying);
        Assert.False(esc.Play);
        // 240 frames later the escape runs: flares and the activator are on and the clock text
        // starts with 07:59.
        Host.Frames(60 * 4);
        Assert.True(esc.Play && esc.flares.enabled && esc.Activator[0].activeSelf);
        Assert.StartsWith("07:59", esc.Tiempo.text);
        // The marker follows the current phase to Niveles[1] at y 10; Actual is put back before
        // the exit checks.
        m.Actual = 1;
        Host.Frame();
        Assert.Equal(10, esc.Actual.position.y);
        m.Actual = 0;

        var jug = m.PlayerHP.transform;
        jug.position = new Vector3(30, 0, 0);
        Host.Frames(3);
        // Without the card the exit shows the card prompt instead of the continue hint, and 60
        // frames of X don't cover the screen.
        Assert.True(salida.Keycard.activeSelf);
        Assert.False(salida.ParaContinuar.activeSelf);
        PulsarX(60);
        Assert.False(m.CubrirFase);
        // Picking up the card at x 20 destroys it and shows the card UI at scale 2.
        jug.position = new Vector3(20, 0, 0);
        Host.Frames(3);
        Assert.False(tarjeta);
        Assert.True(esc.TieneKeyCard && esc.UIKeycard.activeSelf);
        Assert.Equal(Vector3.one * 2, esc.UIKeycard.transform.localScale);
        jug.position = new Vector3(30, 0, 0);
        Host.Frames(3);
        Assert.True(salida.ParaContinuar.activeSelf);
        // With the card the exit works: the screen is covered, the card is used up and its UI
        // hidden, and 245 frames later scene 7 is active.
        PulsarX();
        Assert.True(m.CubrirFase);
        Assert.False(esc.TieneKeyCard || esc.UIKeycard.activeSelf);
        Host.Frames(60 * 4 + 5);
        Assert.Equal(7, SceneManager.GetActiveScene().buildIndex);
    }

    // The wave sector (inactive until chosen) with its texts and panels, and the area chooser, on the level scene.
    static WaveManAreaSelect Oleadas()
    {
        var m = Nivel(false);
        foreach (var e in Object.FindObjectsOfType<EnemyAI>()) e.Moverse = false;
        // Enemigo2 from the scene becomes the wave template: switched off, given a
        // WaveEnemyHandler and set to wait 99 before hitting.
        var enemigo = GameObject.Find("Enemigo2");
        enemigo.SetActive(false);
        enemigo.AddComponent<WaveEnemyHandler>();
        enemigo.GetComponent<EnemyAI>().EsperaAntesPegar = 99; // they chase, but don't attack
        var sector = Apagado("Sector");
        var w = sector.AddComponent<WaveModeGameManager>();
        // Every public TextMeshProUGUI and LerpPos_Rot_Scl field of the wave manager gets its own
        // new object named after the field, so every UI target the manager writes to exists.
        foreach (var f in typeof(WaveModeGameManager).GetFields())
        {
            if (f.FieldType == typeof(TextMeshProUGUI)) f.SetValue(w, new GameObject(f.Name).AddComponent<TextMeshProUGUI>());
            if (f.FieldType == typeof(LerpPos_Rot_Scl)) f.SetValue(w, new GameObject(f.Name).AddComponent<LerpPos_Rot_Scl>());
        }
        w.PanelOleada.TranslatePosition = w.CompletadoRound.TranslatePosition = w.CompletadoTxt.TranslatePosition = false;
        w.OleadaLabel = w.pos = sector.transform;
        w.GameOverPanel = Apagado("GameOver");
        w.Facil = new[] { enemigo };
        w.GeneradorPos = new[] { new GameObject("Generador").transform };
        w.GeneradorPos[0].position = new Vector3(10, 0, 0);
        w.Casilleros = Apagado("Casilleros");
        w.BatallaMus = sector.AddComponent<AudioSource>();
        var area = new GameObject("Areas").AddComponent<WaveManAreaSelect>();
        area.Sectores = new[] { sector };
        area.Panel = new GameObject("PanelAreas");
        area.PanelStart = area.gameObject.AddComponent<CanvasGroup>();
        // One frame lets the chooser start before SeleccionarArea(0) enables the only sector; a
        // second frame lets the sector start.
        area.man = m;
        Host.Frame();
        area.SeleccionarArea(0);
        Host.Frame();
        return area;
    }

    [Fact]
    public void LasOleadasGeneranEnemigosPuntuanYCrecen()
    {
        Ayuda.Nuevo(2);
        var area = Oleadas();
        var w = Object.FindObjectOfType<WaveModeGameManager>();
        Assert.False(area.Panel.activeSelf);
        Assert.Equal(1, area.PanelStart.alpha);
        // Choosing the area hides its panel with PanelStart at alpha 1; the round starts between
        // frames 170 and 180, cloning Casilleros.
        Host.Frames(170);
        Assert.False(w.START || GameObject.Find("Casilleros(Clone)"));
        Host.Frames(10);
        Assert.True(w.START && GameObject.Find("Casilleros(Clone)"));
        // The first wave enemy appears between 115 and 125 frames after START.
        Host.Frames(60 * 2 - 5);
        Assert.Empty(Object.FindObjectsOfType<WaveEnemyHandler>());
        Host.Frames(10);
        Assert.Single(Object.FindObjectsOfType<WaveEnemyHandler>());
        // 600 frames later five wave enemies are out, active and moving.
        Host.Frames(60 * 10);
        var e = Object.FindObjectsOfType<EnemyAI>().Where(a => a.GetComponent<WaveEnemyHandler>()).ToArray();
        Assert.Equal(5, e.Length);
        Assert.All(e, a => Assert.True(a.Moverse && a.gameObject.activeSelf));
        // A 10-point hit shows as 0000010, padded to seven digits.
        e[0].DarDaño(10, 0.1f, "Hit1");
        Assert.Equal("0000010", w.PuntajeActual.text);
        foreach (var a in e) a.DarDaño(100, 0.1f, "Hit1");
        Assert.Equal(5, w.EnemigosVencs);
        // With all five beaten, 360 frames bring wave 2 with 7 or 8 enemies and a difficulty of
        // 0.6.
        Host.Frames(60 * 6);
        Assert.Equal(2, w.OleadaActual);
        Assert.Equal("2", w.OleadaActualCont.text);
        Assert.InRange(w.EnemigosActuales, 7, 8);
        Assert.Equal(0.6f, w.dificultad);
    }

    [Fact]
    public void AlMorirGuardaLosRecordsMayoresYMuestraElPanel()
    {
        Ayuda.Nuevo(2);
        // A manager that is never activated serves only to save an earlier record: wave 3, time
        // 100, score 10.
        var r = Apagado("Records").AddComponent<WaveModeGameManager>();
        r.OleadaActual = 3; r.TiempoDeJuego = 100; r.Puntaje = 10;
        SaveSystem.GuardarOleadas(r);
        Oleadas();
        var w = Object.FindObjectOfType<WaveModeGameManager>();
        Assert.Equal("0000010", w.BestScore.text);
        w.Dar_Puntaje(50);
        // The player's death slows time to 0.001 and saves records field by field: the old wave
        // and time stay, and the score of 50 replaces 10.
        Object.FindObjectOfType<SaludJugador>().DarDaño(500, 1, "Hit1");
        Host.Frame();
        Assert.Equal(0.001f, Time.timeScale);
        var d = SaveSystem.CargarOleadas();
        Assert.Equal((3f, 100f, 50f), (d.mejorOleada, d.mejorTiempo, d.mejorPuntaje));
        // The game-over panel stays hidden for 115 frames and is shown by frame 305.
        Host.Frames(115);
        Assert.False(w.GameOverPanel.activeSelf);
        Host.Frames(10 + 180);
        Assert.True(w.GameOverPanel.activeSelf);
        // Only the score beat its record, so only its text is yellow; waves are shown as two
        // digits.
        Assert.Equal(("0000050", "0000010", "01", "03"), (w.PuntajeTerminado.text, w.MejorPuntajeFinalTxt.text, w.OleadaTerminada.text, w.MejorOleada.text));
        Assert.Equal(Color.yellow, w.PuntajeTerminado.color);
        Assert.NotEqual(Color.yellow, w.OleadaTerminada.color);
        Assert.NotEqual(Color.yellow, w.TiempoDurado.color);
        // Resetear_Juego hides the panel and brings time scale back to 1.
        w.Resetear_Juego();
        Host.Frame();
        Assert.False(w.GameOverPanel.activeSelf);
        Assert.Equal(1, Time.timeScale);

        // After a reset, the best score of 50 saved above is what the new run shows.
        Host.Reset(2);
        Oleadas();
        Assert.Equal("0000050", Object.FindObjectOfType<WaveModeGameManager>().BestScore.text);
    }

    /// <summary>
    /// Counts objects with exactly this name; FindObjectsOfType leaves out inactive ones.
    /// </summary>
    static int N(string n) => Object.FindObjectsOfType<GameObject>().Count(o => o.name == n);

    /// <summary>
    /// Sets the position and adds the component while the object is still inactive.
    /// </summary>
    static T Con<T>(string n, float x = 0) where T : Component
    {
        var g = Apagado(n);
        g.transform.position = new Vector3(x, 0, 0);
        return g.AddComponent<T>();
    }

    [Fact]
    public void GeneradoresYDecoradoAleatorio()
    {
        Ayuda.Nuevo(2);
        // A fixed seed makes the random picks and timers repeat on every run.
        Random.InitState(3);
        // The disabled NivelStartup is still expected to become RandomSpawn's parent.
        var nivel = new GameObject("Nivel").AddComponent<NivelStartup>();
        nivel.enabled = false;
        var sp = Con<EnemySpawner>("Generador");
        sp.SpawnPoints = new[] { new GameObject("Punto").transform };
        sp.SpawnPoints[0].position = new Vector3(5, 2, 0);
        sp.Enemigos = new[] { Apagado("Enemigo") };
        var ip = Con<InstanciaPorDistancia>("Onda");
        ip.OBJInstanciar = new GameObject("Pico");
        ip.TiempoInstancs = 0.5f;
        ip.TiempoEsperaDesactivar = 1.6f;
        var rs = Con<RandomSpawn>("Activa");
        rs.ActivarOBJS = true;
        rs.Calls = new[] { Apagado("A"), Apagado("B"), Apagado("C") };
        var ri = Con<RandomSpawn>("Crea", 7);
        ri.Cuenta = 2;
        ri.Calls = new[] { new GameObject("Caja") };
        var mb = Con<MultiObjPosBorrar>("Borrar");
        mb.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        mb.LayerObjetos = 9; mb.Y = 1; mb.MinDist = 2; mb.MaxDist = 4;
        // Activating them runs their start code at once, before any frame, which the next checks
        // rely on.
        foreach (var c in new Component[] { sp, ip, rs, ri, mb }) c.gameObject.SetActive(true);

        Assert.Same(nivel.transform, rs.transform.parent);
        // The activating RandomSpawn turns on one or two of its three objects; the creating one
        // clones Caja twice at its own position (7, 0, 0).
        Assert.InRange(rs.Calls.Count(c => c.activeSelf), 1, 2);
        Assert.Equal(2, N("Caja(Clone)"));
        Assert.Equal(new Vector3(7, 0, 0), GameObject.Find("Caja(Clone)").transform.position);
        // MultiObjPosBorrar moves itself to a local x between MinDist 2 and MaxDist 4, at Y 1.
        Assert.InRange(mb.transform.localPosition.x, 2, 4);
        Assert.Equal(1, mb.transform.localPosition.y);
        // Two bodies are placed on it; only the one on layer 9 is expected to be switched off.
        var capas = new[] { 9, 0 }.Select(l => Con<Rigidbody2D>("Cosa", mb.transform.position.x)).ToArray();
        capas[0].gameObject.layer = 9;
        foreach (var c in capas) { c.gameObject.AddComponent<BoxCollider2D>(); c.gravityScale = 0; c.transform.position = mb.transform.position; c.gameObject.SetActive(true); }

        Host.Frame();
        // The spawner makes its first enemy on the first frame at the spawn point, then waits
        // TempActual seconds, between 1 and 3, for the next.
        Assert.Equal(1, N("Enemigo(Clone)"));
        Assert.Equal(new Vector3(5, 2, 0), GameObject.Find("Enemigo(Clone)").transform.position);
        Assert.InRange(sp.TempActual, 1, 3);
        Host.Frames((int)(sp.TempActual * 60) + 1);
        Assert.Equal(2, N("Enemigo(Clone)"));
        Assert.False(capas[0].gameObject.activeSelf);
        Assert.True(capas[1].gameObject.activeSelf);
        // This brings the total to 100 frames: by then three Pico clones exist, scaled in y to 1,
        // 1.4 and 1.8, InstanciaPorDistancia is gone and the last camera effect lasted 0.3.
        Host.Frames(90 - (int)(sp.TempActual * 60) + 10);
        Assert.Equal(new[] { 1, 1.4f, 1.8f }, Object.FindObjectsOfType<GameObject>().Where(o => o.name == "Pico(Clone)").Select(o => o.transform.localScale.y));
        Assert.False(ip);
        Assert.Equal(0.3f, DitzeGames.Effects.CameraEffects.LastDuration);
    }
}
