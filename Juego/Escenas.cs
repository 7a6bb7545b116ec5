// The scenes of the start program, built in code as Unity's scene loader would build them from the
// scene files: objects are made inside an inactive root, their fields are set as the inspector
// would, then the root is activated. Art is blank placeholders. Tests build their scenes with this too.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds each scene by hand. Empezar sets the shared root raiz, Obj and Con put every unparented
/// object under it, and Terminar activates the root. Because of that, each builder must start with
/// Empezar and end with Terminar. A second Empezar before Terminar would replace the root of the
/// scene still being built.
/// </summary>
public static class Escenas
{
    /// <summary>
    /// Layer indexes. The floor goes on layer 8 and is sensed with mask 1 &lt;&lt; 8 = 256. The
    /// pipe goes on layer 14 and is found with mask 1 &lt;&lt; 14 = 16384.
    /// </summary>
    public const int CapaPiso = 8, CapaItems = 14;
    /// <summary>
    /// The inactive root of the scene being built. It is null outside Empezar and Terminar, so an
    /// object made then with no parent lands at the top of the scene.
    /// </summary>
    static Transform raiz;

    /// <summary>Scene loader hook: builds scene 0 (menu) or 1 (level); other indexes stay empty.</summary>
    public static void Cargar(int escena)
    {
        // Program registers this method as Host.SceneLoader and also calls it with 0 at startup.
        if (escena == 0) Menu();
        if (escena == 1) Nivel();
    }

    public static GameObject Obj(string nombre, Transform padre = null, float x = 0, float y = 0)
    {
        var g = new GameObject(nombre);
        // With no parent given, the object goes under the current root. After Terminar, raiz is
        // null, so it has no parent at all.
        g.transform.parent = padre ?? raiz;
        // The position is local to the parent, and z is always 0.
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    public static T Con<T>(string nombre, Transform padre = null, float x = 0, float y = 0) where T : Component
    {
        // Returns the component rather than the object, so callers reach the object through
        // .gameObject.
        return Obj(nombre, padre, x, y).AddComponent<T>();
    }

    static TextMeshProUGUI Texto(string nombre, Transform padre, string texto)
    {
        var t = Con<TextMeshProUGUI>(nombre, padre);
        t.text = texto;
        return t;
    }

    static Button Boton(string nombre, Transform padre, params UnityEngine.Events.UnityAction[] alPulsar)
    {
        var b = Con<Button>(nombre, padre);
        b.gameObject.AddComponent<Animator>();
        // The label is the button's first child. TextoDe relies on this to find the text to
        // translate.
        Texto("Texto", b.transform, nombre);
        // Listeners are added in argument order, so one click runs the actions in that order. For
        // example, Volver saves, hides the panel, shows the menu and then shrinks the menu.
        foreach (var a in alPulsar) b.onClick.AddListener(a);
        return b;
    }

    static MenuSelectionButtons Botones(string nombre, Transform padre, MenuSelectionButtons.Dir dir, params Button[] botones)
    {
        var m = Con<MenuSelectionButtons>(nombre, padre);
        // Each button group carries its own AudioSource.
        m.gameObject.AddComponent<AudioSource>();
        m.DirectionButton = dir;
        m.SelectionableButtons = botones;
        // A child named Seleccion becomes ButtonsTranformer, so it lives under the group, not
        // under any button.
        m.ButtonsTranformer = Obj("Seleccion", m.transform).transform;
        m.Positions = new Transform[botones.Length];
        // Positions[i] is the transform of SelectionableButtons[i], so both arrays list the
        // buttons in the same order.
        for (int i = 0; i < botones.Length; i++) m.Positions[i] = botones[i].transform;
        return m;
    }

    static Slider Barra(string nombre, Transform padre, float max = 1)
    {
        var s = Con<Slider>(nombre, padre);
        // Only the maximum is set here; the minimum keeps the Slider default. For example,
        // CargaReseteo runs up to 7 and CargaFuerza up to 30.
        s.maxValue = max;
        s.fillRect = Con<Image>("Relleno", s.transform).transform;
        return s;
    }

    static void Empezar(string nombre)
    {
        raiz = new GameObject(nombre).transform;
        // Under an inactive root, added components do not run Awake or OnEnable yet. Every field
        // set afterwards is therefore in place before the scripts start.
        raiz.gameObject.SetActive(false);
    }

    static void Terminar()
    {
        // Activation starts every object that is active in itself. Objects switched off with
        // SetActive(false) stay off.
        raiz.gameObject.SetActive(true);
        raiz = null;
    }

    /// <summary>The manager with its HUD, option widgets, music and camera, as every scene has them.</summary>
    static GameManager Manager(SaludJugador jugador)
    {
        var control = Con<ControlJuego>("ControlJuego");
        // ControlJuego gets fresh mixers. Its Awake runs on Terminar and loads the saved options
        // then.
        control.mus = new AudioMixer();
        control._sfX = new AudioMixer();
        var cam = Con<Camera>("Main Camera", null, 0, 0);
        cam.tag = "MainCamera";
        cam.gameObject.AddComponent<VignetteAndChromaticAberration>();
        cam.gameObject.AddComponent<AudioListener>();
        // The follow component is added and given the player in one step. The next line fetches
        // the same component again to set its values.
        cam.gameObject.AddComponent<CameraFollow>().player = jugador.gameObject;
        var cf = cam.GetComponent<CameraFollow>();
        cf.timeOffset = 5; cf.posOffset = new Vector3(0, 2, -10);
        // The bounds span x from -50 to 50 and y from -10 to 20, with offset (0, 2, -10).
        cf.LeftLimit = -50; cf.Rightlimit = 50; cf.BottomLimit = -10; cf.TopLimit = 20;
        // Nivel reads this Camara back to get the camera's VignetteAndChromaticAberration, so
        // Manager must run before that.
        jugador.Camara = cf;

        var m = Con<GameManager>("GameManager");
        var hud = Obj("HUD").transform;
        var seleccionMusica = hud.gameObject.AddComponent<LerpPos_Rot_Scl>();
        seleccionMusica.TranslatePosition = false;
        seleccionMusica.PonerYEnCero = true;
        m.PlayerHP = jugador;
        m.Puntaje = Texto("Puntaje", hud, "000000");
        m.AlphaHud = hud.gameObject.AddComponent<CanvasGroup>();
        m.PanelNegro = Con<CanvasGroup>("PanelNegro", hud);
        m.PanelParaContinuar = Con<CanvasGroup>("PanelParaContinuar", hud);
        m.BordesRojos = Con<CanvasGroup>("BordesRojos", hud);
        // The red borders start fully transparent.
        m.BordesRojos.alpha = 0;
        m.Ambiente = Con<AudioSource>("Ambiente", m.transform);
        m.Batalla = Con<AudioSource>("Batalla", m.transform);
        // Both clips start together, but Batalla is silent at volume 0.
        m.Batalla.volume = 0;
        // Each clip is 1 sample long, 1 channel, 44100 Hz, not streamed.
        m.Ambiente.clip = AudioClip.Create("Ambiente", 1, 1, 44100, false);
        m.Batalla.clip = AudioClip.Create("Batalla", 1, 1, 44100, false);
        m.Ambiente.Play(); m.Batalla.Play();
        m.listenFinal = Con<AudioListener>("AudioFinal", m.transform);
        // A value of -1 has every bit set, so the mask includes every layer.
        m.NormalVista = new LayerMask { value = -1 };
        // ~(1 << 10) is ~1024 = -1025: every layer except layer 10.
        m.SinParticulas = new LayerMask { value = ~(1 << 10) };

        var opciones = Obj("Opciones", hud).transform;
        m.EfectosVisuales = Con<Toggle>("EfectosVisuales", opciones);
        m.Particulas = Con<Toggle>("Particulas", opciones);
        // Both toggles start on, the same as ControlJuego's EfV and PArtil defaults.
        m.EfectosVisuales.isOn = m.Particulas.isOn = true;
        m.SFX = Barra("SFX", opciones);
        m.Musica = Barra("Musica", opciones);
        // Full volume; the minimum stays above 0, as NIVEL_MUSICA asks.
        m.SFX.minValue = m.Musica.minValue = 0.0001f;
        // Both sliders start at 1, their default maximum.
        m.SFX.value = m.Musica.value = 1;
        m.PantallaCompleta = Con<Toggle>("PantallaCompleta", opciones);
        m.ResolucionDrop = Con<TMP_Dropdown>("Resolucion", opciones);
        m.GoreTipoDrop = Con<TMP_Dropdown>("Gore", opciones);
        // Option index 0 is Normal and index 1 is BRUTAL. DAR_TIPO_DE_GORE receives that index.
        m.GoreTipoDrop.AddOptions(new List<string> { "Normal", "BRUTAL" });
        // Listeners go on after the values above, so no handler runs before GameManager.Start.
        m.Musica.onValueChanged.AddListener(m.NIVEL_MUSICA);
        m.SFX.onValueChanged.AddListener(m.NIVEL_SFX);
        m.PantallaCompleta.onValueChanged.AddListener(m.FullScreen);
        m.ResolucionDrop.onValueChanged.AddListener(m.SetResolusion);
        m.GoreTipoDrop.onValueChanged.AddListener(m.DAR_TIPO_DE_GORE);

        var pausa = Obj("Pausa", hud);
        m.PausaPanel = pausa;
        Botones("Botones", pausa.transform, MenuSelectionButtons.Dir.Vertical,
            Boton("Continuar", pausa.transform, m.Reanudar), Boton("Menu", pausa.transform, () => m.Salir_Al_menu(0)));
        // The pause panel starts hidden.
        pausa.SetActive(false);
        m.KeyParaReset = Texto("MantenZ", hud, "Manten Z para reiniciar").gameObject;
        m.Reseteando = Obj("Reseteando", hud);
        // The reset bar fills up to 7. Both it and the Z hint start hidden.
        m.CargaReseteo = Barra("CargaReseteo", m.Reseteando.transform, 7);
        m.KeyParaReset.SetActive(false);
        m.Reseteando.SetActive(false);
        return m;
    }

    /// <summary>Scene 0: language choice, intro messages and the main menu.</summary>
    public static void Menu()
    {
        Empezar("Menu");
        // Manager needs a SaludJugador for the camera's target and PlayerHP. This one is switched
        // off, so its scripts never start in the menu.
        var jugador = Con<SaludJugador>("JugadorMenu");
        jugador.gameObject.SetActive(false);
        var m = Manager(jugador);
        // Pausing is turned off in the menu scene.
        m.PuedePausar = false;

        var intro = Obj("Introduccion");
        var menu = Obj("MenuPrincipal");
        var trad = Con<Traductor>("Traductor");
        var idioma = Obj("Idioma").transform;
        trad.TraductorPanelInicio = idioma.gameObject;
        trad.EmpezarIntroduccion = intro;
        var titulo = Texto("Titulo", idioma, "");
        // elegir is added after each button's own action. So TraductorCountLengt gets 1 for
        // Español or -1 for English first, then the language is applied, options are saved, and
        // the intro replaces the language panel.
        UnityEngine.Events.UnityAction elegir = () => { trad.SeleccionarIdioma(); m.Guardar_Opciones(); idioma.gameObject.SetActive(false); intro.SetActive(true); };
        Botones("BotonesIdioma", idioma, MenuSelectionButtons.Dir.Horizontal,
            Boton("Español", idioma, () => trad.TraductorCountLengt(1), elegir),
            Boton("English", idioma, () => trad.TraductorCountLengt(-1), elegir));

        var mensajes = Con<MenuMessagesManager>("Mensajes", intro.transform);
        mensajes.MainMenu = menu;
        mensajes.ParentMessages = intro;
        // A single MenuMessages panel holds all three lines, with Wait set to 0.5.
        var panel = Con<MenuMessages>("Panel", intro.transform);
        panel.manager = mensajes;
        panel.Wait = 0.5f;
        var lineas = new[] {
            Texto("Mensaje1", panel.transform, ""), Texto("Mensaje2", panel.transform, ""), Texto("Mensaje3", panel.transform, "") };
        panel.Messages = new[] { lineas[0].gameObject, lineas[1].gameObject, lineas[2].gameObject };
        // The manager's Messages array contains only that one panel.
        mensajes.Messages = new[] { panel.gameObject };
        // The intro stays hidden until a language is chosen.
        intro.SetActive(false);

        var sistema = Con<MenuSistema>("Sistema", menu.transform);
        sistema.PuntajeFinal = Texto("PuntajeFinal", menu.transform, "");
        sistema.Continuar = Boton("Continuar", menu.transform, sistema.Cargar_La_Escena_Anterior);
        // The Continuar entry starts disabled.
        sistema.Continuar.interactable = false;
        // Empezar_DE_NUEVO runs before CargarEscena(1) is asked for the level.
        var nuevo = Boton("NuevoJuego", menu.transform, m.Empezar_DE_NUEVO, () => sistema.CargarEscena(1));
        // No listener is attached here; PanelOpciones adds the one that opens the options panel.
        var opciones = Boton("Opciones", menu.transform);
        var salir = Boton("Salir", menu.transform, m.SalirDelJuego);
        // From top to bottom the entries are new game, continue, options and quit. The returned
        // LerpPos_Rot_Scl lets other code make the menu grow back.
        var lerpMenu = Crecer(Botones("BotonesMenu", menu.transform, MenuSelectionButtons.Dir.Vertical, nuevo, sistema.Continuar, opciones, salir));
        menu.SetActive(false);

        // The texts were built empty, or with the button name. Each call registers both languages
        // for one text.
        Traducir(trad, titulo, "Elige tu idioma", "Choose your language");
        Traducir(trad, lineas[0], "Este juego contiene violencia.", "This game contains violence.");
        Traducir(trad, lineas[1], "Usa las flechas para moverte.", "Use the arrows to move.");
        Traducir(trad, lineas[2], "Z golpea, X usa.", "Z hits, X uses.");
        Traducir(trad, TextoDe(nuevo), "Nuevo juego", "New game");
        Traducir(trad, TextoDe(sistema.Continuar), "Continuar", "Continue");
        Traducir(trad, TextoDe(opciones), "Opciones", "Options");
        Traducir(trad, TextoDe(salir), "Salir", "Quit");
        // The panel is built before Terminar, so it also waits under the inactive root.
        PanelOpciones(m, trad, opciones, menu, lerpMenu);
        Terminar();
    }

    /// <summary>
    /// A menu that grows back from scale 0 when shown: MenuSelectionButtons ignores keys under 0.1,
    /// so the Space that showed it does not also press one of its entries in the same frame.
    /// </summary>
    static LerpPos_Rot_Scl Crecer(MenuSelectionButtons botones)
    {
        var l = botones.gameObject.AddComponent<LerpPos_Rot_Scl>();
        l.TranslatePosition = false;
        l.Scale = true;
        // Only scale is animated, with full size as the target.
        l.Scal_End = Vector3.one;
        return l;
    }

    /// <summary>
    /// Scene 0's options panel, opened by abrir in place of the main menu. The sliders and the gore
    /// dropdown are moved by an OpcionesExtraMobibles until X or Z; Back saves and shows the menu.
    /// </summary>
    static void PanelOpciones(GameManager m, Traductor trad, Button abrir, GameObject menu, LerpPos_Rot_Scl lerpMenu)
    {
        var panel = Obj("PanelOpciones");
        // One shared arrows text serves as MoviblOBJ for all three movers and starts hidden.
        var flechas = Texto("Flechas", panel.transform, "< >").gameObject;
        flechas.SetActive(false);
        // Each mover gets either a slider or a dropdown, with the other left null.
        OpcionesExtraMobibles Mover(Slider sld, TMP_Dropdown drop)
        {
            var o = Con<OpcionesExtraMobibles>("Mover", panel.transform);
            o.sld = sld;
            o.drop = drop;
            o.MoviblOBJ = flechas;
            return o;
        }
        var musica = Mover(m.Musica, null);
        var sfx = Mover(m.SFX, null);
        var gore = Mover(null, m.GoreTipoDrop);
        // Each entry is labeled with its Spanish text and registered for translation right after
        // it is built.
        Button Entrada(string español, string ingles, params UnityEngine.Events.UnityAction[] alPulsar)
        {
            var b = Boton(español, panel.transform, alPulsar);
            Traducir(trad, TextoDe(b), español, ingles);
            return b;
        }
        // Seven entries are stacked vertically. The first three flip GameManager's toggles, the
        // next three hand the keys to a mover, and Volver runs its four actions in order.
        var botones = Botones("BotonesOpciones", panel.transform, MenuSelectionButtons.Dir.Vertical,
            Entrada("Efectos visuales", "Visual effects", () => m.CambiarValorToggle(m.EfectosVisuales)),
            Entrada("Particulas", "Particles", () => m.CambiarValorToggle(m.Particulas)),
            Entrada("Pantalla completa", "Full screen", () => m.CambiarValorToggle(m.PantallaCompleta)),
            Entrada("Musica", "Music", () => musica.Usar_Scrip(true)),
            Entrada("Efectos de sonido", "Sound effects", () => sfx.Usar_Scrip(true)),
            Entrada("Gore", "Gore", () => gore.Usar_Scrip(true)),
            Entrada("Volver", "Back", m.Guardar_Opciones, () => panel.SetActive(false), () => menu.SetActive(true), lerpMenu.Rescalar_a_0));
        // All three movers get the options button list as S.
        musica.S = sfx.S = gore.S = botones;
        var lerp = Crecer(botones);
        // Opening the panel hides the menu, shows the panel and shrinks the options list to 0, so
        // it grows back into view.
        abrir.onClick.AddListener(() => { menu.SetActive(false); panel.SetActive(true); lerp.Rescalar_a_0(); });
        panel.SetActive(false);
    }

    static TextMeshProUGUI TextoDe(Button b)
    {
        // Returns the TextMeshProUGUI of the first child, which Boton makes as the label. If the
        // button has no children, it returns null.
        foreach (Transform t in b.transform) return t.GetComponent<TextMeshProUGUI>();
        return null;
    }

    static void Traducir(Traductor trad, TextMeshProUGUI texto, string español, string ingles)
    {
        // Each call appends a new entry, so translating the same text twice adds two entries.
        trad.Traductores.Add(new TextosTraduccion { Texto = texto, Español = español, Ingles = ingles });
    }

    static GameObject Marcador(string nombre)
    {
        // The marker is placed at (0, -100) under the root and given a SpriteRenderer. The
        // builders hand it out as effect objects.
        var g = Obj(nombre, null, 0, -100);
        g.AddComponent<SpriteRenderer>();
        return g;
    }

    static HitBox Golpe(string nombre, Transform padre, string objetivo, float daño, GameObject efecto)
    {
        // The hitbox sits one unit to the parent's right; the enemy builder moves its own to x =
        // -1.
        var h = Con<HitBox>(nombre, padre, 1, 0);
        var c = h.gameObject.AddComponent<BoxCollider2D>();
        c.isTrigger = true;
        h.Parent = padre;
        h.Objetivo = objetivo;
        h.daño = daño;
        h.Fuerza = new Vector2(5, 3);
        h.TiempoAturdir = 0.5f;
        // Hit1 is also the name of the clip each enemy gets in Nivel.
        h.NombreAnimacion = "Hit1";
        h.EfectoGolpe = efecto;
        h.PotenciaCamara = 1;
        // The hitbox starts off and is switched on only by the Active steps of the attack clips.
        h.gameObject.SetActive(false);
        return h;
    }

    /// <summary>Scene 1: one phase with the player, two enemies, an item, a health pickup and the exit.</summary>
    public static void Nivel()
    {
        Empezar("Nivel");
        var efecto = Marcador("EfectoGolpe");
        var sangre = Marcador("Sangre");
        // The floor is a 200 by 1 box at y = -1, spanning x from -100 to 100.
        var piso = Con<BoxCollider2D>("Piso", null, 0, -1);
        piso.size = new Vector2(200, 1);
        piso.gameObject.layer = CapaPiso;
        var mascaraPiso = new LayerMask { value = 1 << CapaPiso };
        // Characters slide on a frictionless material; the items keep the default one and come to rest.
        var sinFriccion = new PhysicsMaterial2D { friction = 0 };
        // Prefabs are assets, not scene objects: they wait under an inactive holder, and their clones are active.
        var prefabs = Obj("Prefabs");
        // Holders are inactive, so anything built under them, such as the transfur form, never
        // starts in the scene.
        prefabs.SetActive(false);

        var jug = Obj("Jugador", null, 0, 0);
        // Enemy hitboxes aim at the Player tag.
        jug.tag = "Player";
        var cuerpo = jug.AddComponent<Rigidbody2D>();
        cuerpo.freezeRotation = true;
        // Rotation is locked and gravity is scaled by 4. Enemies get the same values.
        cuerpo.gravityScale = 4;
        jug.AddComponent<BoxCollider2D>().sharedMaterial = sinFriccion;
        jug.AddComponent<AudioSource>();
        var mov = jug.AddComponent<JugadorMov>();
        var salud = jug.AddComponent<SaludJugador>();
        var combo = jug.AddComponent<SistemaCombo>();
        mov.anim = jug.AddComponent<Animator>();
        mov.combo = combo;
        mov.rb = jug.GetComponent<Rigidbody2D>();
        mov.PosCheck = new Vector3(0, -0.5f, 0);
        // The ground check is a 0.8 by 0.2 box, 0.5 below the center, tested against the floor
        // mask. Enemies use the same numbers.
        mov.Tamaño = new Vector2(0.8f, 0.2f);
        mov.Piso = mascaraPiso;
        mov.jumpTime = 0.35f;
        mov.GroundRememberTime = 0.15f;
        mov.AlCaerEnElPiso = Marcador("Aterrizaje");

        // Manager runs after the player exists, so the camera can follow it.
        var m = Manager(salud);
        var hud = m.AlphaHud.transform;
        // These HUD objects are made by name only; nothing here keeps a reference to them.
        foreach (var n in new[] { "Gamepla", "EquipedItem", "USOS_OBJ_PIVOT" }) Obj(n, hud);
        foreach (var n in new[] { "KeySpecial", "CEquipPn", "KeySoltarPn", "KeyLanzarPn", "KeyPegar" }) Con<Image>(n, hud);
        // The item health bar runs up to 70.
        Barra("VidaObjetoSLD", hud, 70);
        Texto("USOS_OBJ", hud, "");

        salud.BarraVida = Con<Image>("BarraVida", hud);
        salud.BarraVidaFalsa = Con<Image>("BarraVidaFalsa", hud);
        salud.HPBajaUI = Con<Animator>("HPBaja", hud).gameObject;
        salud.SangreVolando = Con<ParticleSystem>("SangreVolando", jug.transform);
        salud.SangreInstc = sangre;
        // The player and both enemies share this one-sprite array.
        salud.SPRSangre = new[] { new Sprite() };
        salud.BloodNormal = salud.BloodMasiva = salud.BloodUppercut = efecto;

        combo.mov = mov;
        combo.TiempoRecorte = -1;
        combo.AtaqueK = KeyCode.Z;
        combo.DropeoK = KeyCode.C;
        combo.ColocarseK = KeyCode.V;
        combo.LanzarK = KeyCode.F;
        combo.TiempoDebug = Con<Text>("TiempoDebug", hud);
        combo.LerpItemPanel = Con<LerpPos_Rot_Scl>("PanelItem", hud);
        combo.LerpItemPanel.TranslatePosition = false;
        combo.ObjetoView = Obj("ObjetoView", hud);
        combo.ColocarsePanel = Obj("ColocarsePanel", hud);
        combo.ColocandosePanel = Obj("ColocandosePanel", hud);
        // The placing bar fills up to 5 and starts hidden with its panel.
        combo.ColocandoseBarra = Barra("ColocandoseBarra", combo.ColocandosePanel.transform, 5);
        combo.CargaFuerzaItem = Barra("CargaFuerza", hud, 30);
        combo.NombreObjeto = Texto("NombreObjeto", combo.ObjetoView.transform, "");
        combo.ImagenObjeto = Con<Image>("ImagenObjeto", combo.ObjetoView.transform);
        combo.EnMano = Con<SpriteRenderer>("EnMano", jug.transform);
        combo.ItemEnManoPegable = Con<SpriteRenderer>("EnManoPegable", jug.transform);
        combo.RenderEnemGrab = Con<SpriteRenderer>("Agarrado", jug.transform);
        combo.InstancierPosActiv = Obj("PosActivacion", jug.transform, 1, 0).transform;
        // This mask matches the pipe's layer, and items are searched within CircleCheck = 3.
        combo.ObjetoMask = new LayerMask { value = 1 << CapaItems };
        combo.CircleCheck = 3;
        combo.funniMeme = new[] { AudioClip.Create("Meme", 1, 1, 44100, false) };
        // The player has one hitbox, aimed at Enemy for 10 damage, and it is linked back to combo.
        combo.Hitboxes = new[] { Golpe("HitboxJugador", jug.transform, "Enemy", 10, efecto) };
        combo.Hitboxes[0].combo = combo;
        combo.ColocandosePanel.SetActive(false);
        // The grab trigger starts off; the G_Colin_Start_Grab clip turns it on from 0.1 to 0.3.
        var agarre = Con<GrabbingHitBox>("AgarreJugador", jug.transform, 1, 0);
        agarre.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        agarre.combo = combo;
        agarre.Objetivo = "Enemy";
        agarre.gameObject.SetActive(false);

        // The clips of the states the code plays (placeholder times): a punch switches the hitbox on for a
        // moment and sets the cooldown; the first punch also opens the window for the second.
        var caja = combo.Hitboxes[0].gameObject;
        // Each punch clip lasts 0.35 s. At 0 it calls DarTiempoCorrutina with 0.4, and the hitbox
        // is on from 0.1 to 0.2: 6 frames at 1/60 s.
        Animator.Clip Puño(string estado) => mov.anim.AddClip(estado, 0.35f).Event(0, "DarTiempoCorrutina", 0.4f).Active(0.1f, caja, true).Active(0.2f, caja, false);
        foreach (var n in new[] { "0 AtaquePuño1", "0_1 AtaquePuño-1" })
            Puño(n).Event(0, "DarNombreCombo", "2 AtaquePuño2").Event(0.15f, "MasCombos", 1).Event(0.3f, "MasCombos", 0);
        foreach (var n in new[] { "2 AtaquePuño2", "1 Lateral1", "4 Upercut", "5 GanchoAire" }) Puño(n);
        mov.anim.AddClip("G_Colin_Start_Grab", 0.4f).Active(0.1f, agarre.gameObject, true).Active(0.3f, agarre.gameObject, false);
        // The throw calls LANZAR_EL_ITEM 0.1 s into its clip.
        mov.anim.AddClip("Colin_Item_Throw", 0.3f).Event(0.1f, "LANZAR_EL_ITEM");
        mov.anim.AddClip("Colin_Grab_Item", 0.3f).Event(0, "VER_OBJETO", 1);

        var panelAgarre = Obj("HitPanelSkill", hud);
        // One skill panel, starting hidden, is shared by both enemies and the transfur form.
        panelAgarre.SetActive(false);
        var fase = Con<NivelStartup>("Fase1");
        fase.PosicionInicial = Obj("Inicio", fase.transform, 0, 0).transform;
        fase.HP = salud;
        // This reads the Camara that Manager set on the player.
        fase.crom = salud.Camara.GetComponent<VignetteAndChromaticAberration>();
        fase.MensajeContinuar = Obj("MensajeContinuar", hud);
        fase.MensajeUI = Texto("MensajeUI", fase.MensajeContinuar.transform, "");
        m.Fases = new[] { fase };
        m.Vignette = fase.crom;
        for (int i = 0; i < 2; i++)
        {
            // Enemies sit under the phase at x = 8 + 4i, so i = 0 gives 8 and i = 1 gives 12.
            var e = Con<EnemyAI>("Enemigo" + (i + 1), fase.transform, 8 + 4 * i, 0);
            e.tag = "Enemy";
            e.gameObject.AddComponent<Rigidbody2D>().freezeRotation = true;
            e.GetComponent<Rigidbody2D>().gravityScale = 4;
            e.gameObject.AddComponent<BoxCollider2D>().sharedMaterial = sinFriccion;
            e.gameObject.AddComponent<AudioSource>();
            e.render = e.gameObject.AddComponent<SpriteRenderer>();
            e.anim = e.gameObject.AddComponent<Animator>();
            e.Player = jug.transform;
            e.Piso = mascaraPiso;
            e.PosCheck = new Vector3(0, -0.5f, 0);
            e.Tamaño = new Vector2(0.8f, 0.2f);
            e.Velocidad = 4;
            e.Moverse = true;
            e.RecibirDaño = true;
            e.HitPanelSkill = panelAgarre;
            e.Canvas = hud;
            e.SangreDead = Obj("SangreMuerto", e.transform);
            e.SangreDead.SetActive(false);
            e.SangreInstc = sangre;
            e.SPRSangre = salud.SPRSangre;
            e.BloodNormal = e.BloodMasiva = e.BloodUppercut = efecto;
            // Wall hits and gore share one clip array for each enemy.
            e.GolpeMuro = e.GoreSnd = new[] { AudioClip.Create("Golpe", 1, 1, 44100, false) };
            var golpe = Golpe("HitboxEnemigo", e.transform, "Player", 10, efecto);
            golpe.Enemigo = true;
            // The enemy's hitbox is on its left, at x = -1, and aims at Player.
            golpe.transform.localPosition = new Vector3(-1, 0, 0);
            // The attack stops the chase while it plays; a hit that cuts it short lets the enemy move again.
            e.gameObject.AddComponent<VidaEemigo>().AI = e;
            e.anim.AddClip("Golpe1", 0.6f).Event(0, "Moverse", 0)
                .Active(0.3f, golpe.gameObject, true).Active(0.45f, golpe.gameObject, false).Event(0.6f, "Moverse", 1);
            // Hit1 lasts 0.3 s and ends by letting the enemy move again.
            e.anim.AddClip("Hit1", 0.3f).Event(0.3f, "Moverse", 1);
            // Each enemy joins the phase's list of enemies to defeat.
            fase.EnemigosDerrotar.Add(new Enemigo { ai = e });
        }

        var item = Con<ItemHitbox>("Tubo", fase.transform, 4, 0);
        item.gameObject.layer = CapaItems;
        // The pipe keeps the default material and gravity, so it falls onto the floor.
        item.gameObject.AddComponent<Rigidbody2D>();
        item.gameObject.AddComponent<BoxCollider2D>();
        item.gameObject.AddComponent<AudioSource>();
        item.REnder = item.gameObject.AddComponent<SpriteRenderer>();
        item.Control = Texto("PulsaX", item.transform, "X").gameObject;
        item.Shadow = Obj("Sombra", item.transform);
        // The pipe's hitbox aims at Enemy for 15 damage. hitBox points at the same HitBox
        // component.
        item.HitboxEtc = Golpe("HitboxItem", item.transform, "Enemy", 15, efecto).gameObject;
        item.hitBox = item.HitboxEtc.GetComponent<HitBox>();
        item.ImpactEfecto = efecto;
        item.ImpactoSND = item.funniSound = new[] { AudioClip.Create("Impacto", 1, 1, 44100, false) };
        item.SizeBox = new Vector2(1, 1);
        item.Nombre = "Tubo";
        item.NombreIngles = "Pipe";
        // Normal, Activado and ImagenSpr share one sprite.
        item.Normal = item.Activado = item.ImagenSpr = new Sprite();
        // What the pipe turns the player into: its clip ends in the transfur game over.
        var forma = Con<EnemyAI>("Transfur", prefabs.transform);
        // The form's EnemyAI is disabled. Its only clip, Transfur, is the default state and calls
        // Transfurmar at 1.5 s, the clip's end.
        forma.enabled = false;
        forma.Player = jug.transform;
        forma.HitPanelSkill = panelAgarre;
        forma.anim = forma.gameObject.AddComponent<Animator>();
        forma.anim.defaultState = "Transfur";
        forma.anim.AddClip("Transfur", 1.5f).Event(1.5f, "Transfurmar");
        forma.gameObject.AddComponent<VidaEemigo>().AI = forma;
        item.TransfurOBJ = forma.gameObject;

        // The health pickup sits at x = 20 as a trigger, with a marker as its Efecto.
        var cura = Con<HPJugador>("Botiquin", fase.transform, 20, 0);
        cura.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        cura.Efecto = Marcador("Curacion");

        var salida = Con<ContinuarFase>("Salida", fase.transform, 30, 0);
        salida.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        salida.ParaContinuar = Texto("PulsaXContinuar", hud, "X: continuar").gameObject;
        // The exit at x = 30 keeps its prompt hidden at start.
        salida.ParaContinuar.SetActive(false);

        var sangreUI = Con<BloodOverlay>("BloodOverlay", hud);
        // Three overlay layers start at alpha 0, each with an Image and an Outline.
        sangreUI.Sangre = new CanvasGroup[3];
        for (int i = 0; i < 3; i++)
        {
            sangreUI.Sangre[i] = Con<CanvasGroup>("Sangre" + i, sangreUI.transform);
            sangreUI.Sangre[i].alpha = 0;
            sangreUI.Sangre[i].gameObject.AddComponent<Image>();
            sangreUI.Sangre[i].gameObject.AddComponent<Outline>();
        }
        // Activation starts everything built above, except objects switched off in themselves,
        // such as the prefab holder and the hidden panels.
        Terminar();
    }
}
