/*
 * Drives environment scripts through simulated frames and key presses and checks their transforms,
 * values and UI against numbers worked out from each setup. The scripts covered are camera follow
 * and shake, water, slow and gallery zones, splashes, shadows, decals, parallax, lerpers and text
 * effects. Every test starts from Ayuda.Nuevo, builds objects inactive with O, assigns the fields
 * the inspector would, and only then activates them with On, so each script starts with its
 * references in place. Host.Frame advances time, Input.Press and Release hold keys across frames,
 * and Unity's destroyed-object equality is used to check removal.
 */
using EZCameraShake;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using System.Linq;

// Camera, environment zones, gallery, effects, parallax and UI helpers (issue 9).
public class EntornoTests
{
    // An inactive object at (x, y), to be filled as the inspector would and then activated.
    static GameObject O(string n = "o", float x = 0, float y = 0)
    {
        // Deactivating first means components added afterwards don't get Awake or OnEnable until
        // On activates the object.
        var g = Ayuda.Obj(n); g.SetActive(false); g.transform.position = new Vector3(x, y); return g;
    }
    /// <summary>
    /// Adds a script disabled, so it holds its fields but runs none of its own frame code; used for
    /// scripts the tested component only reads or calls.
    /// </summary>
    static T Off<T>(GameObject g) where T : Behaviour { var c = g.AddComponent<T>(); c.enabled = false; return c; }
    static void On(params GameObject[] gs) { foreach (var g in gs) g.SetActive(true); }
    /// <summary>
    /// A square collider of side w; trig makes it a trigger, which the zone tests need so bodies
    /// pass through and still raise enter and exit events.
    /// </summary>
    static BoxCollider2D Box(GameObject g, float w, bool trig = false)
    {
        var c = g.AddComponent<BoxCollider2D>(); c.size = new Vector2(w, w); c.isTrigger = trig; return c;
    }
    // A player as the scene holds it, its scripts switched off: tag, body, collider, JugadorMov and SistemaCombo.
    static JugadorMov Jugador(float x = 0, float y = 0)
    {
        var g = O("Jugador", x, y); g.tag = "Player";
        // A kinematic body lets tests place the player by setting its position without gravity
        // moving it between frames.
        g.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic; Box(g, 1);
        // JugadorMov and SistemaCombo are wired both ways, and later tests read the combo's
        // TiempoRecorte through m.combo.
        var m = Off<JugadorMov>(g); m.rb = g.GetComponent<Rigidbody2D>(); m.anim = g.AddComponent<Animator>();
        m.combo = Off<SistemaCombo>(g); m.combo.mov = m;
        return m;
    }

    [Fact]
    public void CamaraSigueAlJugadorDentroDeSusLimitesYCambiaDeObjetivo()
    {
        Ayuda.Nuevo();
        var j = O("J", 3, 2); var otro = O("Otro", 40, -40);
        var cam = O("Camara");
        // The target point is the player plus posOffset: for the player at (3, 2) that is (3, 3,
        // -10), inside the ±5 limits, which is where the camera settles after 240 frames.
        var f = cam.AddComponent<CameraFollow>();
        (f.player, f.timeOffset, f.posOffset) = (j, 5, new Vector3(0, 1, -10));
        (f.LeftLimit, f.Rightlimit, f.BottomLimit, f.TopLimit) = (-5, 5, -5, 5);
        var t = cam.AddComponent<CamaraTargetManager>();
        var seguidor = O("S"); var fo = seguidor.AddComponent<Follow>();
        (fo.target, fo.offset) = (j.transform, new Vector3(1, 1, 0));
        On(j, otro, cam, seguidor);
        // After one frame the camera has covered only part of the way from x 0 towards 3, while
        // Follow snaps straight to the target plus its offset, (3, 2) + (1, 1) = (4, 3).
        Host.Frame();
        Assert.True(cam.transform.position.x > 0 && cam.transform.position.x < 1);
        Assert.Equal(new Vector3(4, 3, 0), seguidor.transform.position);
        Host.Frames(240);
        Assert.Equal(new Vector3(3, 3, -10), cam.transform.position);
        // The new target at (40, -40) gives (40, -39, -10), which the limits clamp to (5, -5,
        // -10).
        t.Poner_Nueva_Pos(otro);
        Host.Frames(240);
        Assert.Equal(new Vector3(5, -5, -10), cam.transform.position);
    }

    [Fact]
    public void SacudidasDeCamaraPorDistanciaYPorTecla()
    {
        Ayuda.Nuevo();
        var sh = O("Shaker").AddComponent<CameraShaker>();
        var j = O("J", 4);
        // With the player at x 4 the distance shaker is expected to hold one sustained shake at
        // scale 0.6.
        var d = O("D").AddComponent<ShakeByDistance>(); d.Player = j;
        var k = O("K"); k.AddComponent<ShakeOnKeyPress>();
        On(sh.gameObject, j, d.gameObject, k);
        Host.Frame();
        // s keeps that first shake, so the check after moving to x 12 proves the same sustained
        // shake is scaled to 0 rather than replaced.
        var s = sh.LastShake;
        Assert.True(s.Sustained);
        Assert.Equal(0.6f, s.ScaleMagnitude, 4);
        j.transform.position = new Vector3(12, 0);
        Host.Frame();
        Assert.Equal(0f, s.ScaleMagnitude);
        // Left shift starts a separate one-shot shake with magnitude 2, roughness 10 and fade-out
        // 5, which becomes LastShake.
        Input.Press(KeyCode.LeftShift);
        Host.Frame();
        Assert.False(sh.LastShake.Sustained);
        Assert.Equal((2f, 10f, 5f), (sh.LastShake.Magnitude, sh.LastShake.Roughness, sh.LastShake.FadeOutTime));
    }

    [Fact]
    public void ShowByDistanceSigueLaDistanciaHastaQueMuereElJugador()
    {
        Ayuda.Nuevo();
        var j = O("J", 6); var hp = Off<SaludJugador>(j);
        var g = O("Zona"); var s = g.AddComponent<ShowByDistance>();
        var v = g.AddComponent<CanvasGroup>(); v.alpha = 0;
        (s.HP, s.Player, s.VignetteAlpha, s.Min, s.Max, s.Divisor) = (hp, j.transform, new[] { v }, 2, 10, 2);
        (s.Vibrar, s.Camera, s.Music, s.maxVol) = (Off<LerpPos_Rot_Scl>(g), Off<LerpPos_Rot_Scl>(O()), g.AddComponent<AudioSource>(), 10);
        (s.FOV, s.Fov2, s.MaxFOV, s.DivisorFOV) = (g.AddComponent<Camera>(), 12, 60, 2);
        // With the player at x 6, between Min 2 and Max 10, the expected values after 300 frames
        // are vignette alpha 0.5, shake speeds 2.5 and 0.25, music volume 0.6 with maxVol 10, and
        // field of view 15.
        On(j, g);
        Host.Frames(300);
        Assert.Equal(0.5f, v.alpha, 3);
        Assert.Equal((2.5f, 0.25f, 0.6f), (s.Vibrar.VelocidadSacudir, s.Camera.VelocidadSacudir, s.Music.volume));
        Assert.Equal(15f, s.FOV.fieldOfView, 3);
        // Once HP is 0 the vignette keeps the alpha it had even though the player moved, the
        // camera shake speed drops to 0 and the music fades out.
        float a = v.alpha; hp.Actual = 0; j.transform.position = new Vector3(10, 0);
        Host.Frames(300);
        Assert.Equal((a, 0f), (v.alpha, s.Camera.VelocidadSacudir));
        Assert.True(s.Music.volume < 0.01f);
    }

    [Fact]
    public void ZonaLentaCambiaLaVelocidadDelJugadorSinObjeto()
    {
        Ayuda.Nuevo();
        var m = Jugador();
        var z = O("Lenta", 5); Box(z, 2, true);
        z.AddComponent<BoxSpeedPlayer>().DivisionMov = 4;
        On(m.gameObject, z);
        // One frame with the player outside lets physics register both colliders, so moving in
        // produces a real trigger enter.
        Host.Frame();
        m.transform.position = new Vector3(5, 0);
        Host.Frames(3);
        // Inside the zone OrVelocidad becomes 4, matching DivisionMov; leaving restores 13.
        Assert.Equal(4, m.OrVelocidad);
        m.transform.position = Vector3.zero;
        Host.Frames(3);
        Assert.Equal(13, m.OrVelocidad);
    }

    // A water zone at x 5 with the scene's oxygen bar and fill.
    static JumpTriggerWater Agua()
    {
        // The test never assigns OxigenBar or O2Bar on the water script yet reads both later, so
        // the script must find these objects itself and their names here must stay as they are.
        var bar = O("OxigenBar"); bar.AddComponent<CanvasGroup>().alpha = 0;
        var fill = O("RellenoOXIGEN"); fill.AddComponent<Image>();
        // A trigger of side 4 centred on x 5 spans x 3 to 7: the player at x 0 is outside, at x 5
        // inside.
        var z = O("Agua", 5); Box(z, 4, true);
        var w = z.AddComponent<JumpTriggerWater>(); w.Potencia = new Vector2(0, 8);
        On(bar, fill, z);
        return w;
    }

    [Fact]
    public void EnElAguaElJugadorNadaMientrasDuraElOxigenoYSaleDisparado()
    {
        Ayuda.Nuevo();
        // The starting velocity of (3, -6) shows that entering the water stops the player
        // completely.
        var w = Agua(); var m = Jugador(); m.rb.velocity = new Vector2(3, -6); On(m.gameObject);
        Host.Frame();
        m.transform.position = new Vector3(5, 0);
        Host.Frame();
        Assert.Equal((Vector2.zero, 1f), (m.rb.velocity, w.OxigenBar.alpha));
        Host.Frames(6);
        // Six frames in, oxygen has started draining but only a little, so the fill lies between
        // 0.7 and 1.
        Assert.True(w.O2Bar.fillAmount < 1 && w.O2Bar.fillAmount > 0.7f);
        // Something else leaving the water doesn't launch the player out.
        var caja = O("Caja", 5); Box(caja, 1); caja.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        On(caja); Host.Frames(3);
        caja.transform.position = new Vector3(20, 0); Host.Frames(3);
        Assert.Equal((Vector2.zero, 1f), (m.rb.velocity, w.OxigenBar.alpha));
        // Up while oxygen lasts sets the velocity to Potencia, (0, 8).
        Input.Press(KeyCode.UpArrow); Host.Frame(); Input.Release(KeyCode.UpArrow);
        Assert.Equal(new Vector2(0, 8), m.rb.velocity);
        m.rb.velocity = Vector2.zero;
        // After 60 more frames the oxygen is spent: Up no longer swims and the bar has faded out.
        Host.Frames(60);
        Input.Press(KeyCode.UpArrow); Host.Frame();
        Assert.Equal(Vector2.zero, m.rb.velocity);
        Assert.True(w.OxigenBar.alpha < 0.1f);
        // Leaving the water at that point launches the player at (0, 30), not at Potencia.
        m.transform.position = Vector3.zero;
        Host.Frame();
        Assert.Equal(new Vector2(0, 30), m.rb.velocity);
    }

    [Fact]
    public void UnEnemigoQueAgarraAlEntrarAlAguaSueltaAlJugador()
    {
        Ayuda.Nuevo();
        var w = Agua(); var m = Jugador();
        var cam = Off<CameraFollow>(O("Camara"));
        var e = O("Enemigo"); e.tag = "Enemy"; Box(e, 1);
        e.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        var ai = Off<EnemyAI>(e); ai.anim = e.AddComponent<Animator>();
        var p = O("Panel"); var h = Off<HittSkill>(p); ai.HitPanelSkill = p;
        (h.AI, h.Jugador, h.Camara, h.GOF) = (ai, m.gameObject, cam, O("Fase"));
        // The player, camera and GOF start inactive and HittSkill disabled, so only the water's
        // reaction to the enemy can change them.
        On(e, p);
        Host.Frame();
        e.transform.position = new Vector3(5, 0);
        Host.Frame();
        // An enemy entering the water while grabbing brings back the player and GOF, closes the
        // panel, moves the player to the enemy's spot (5, 0), points the camera at the player and
        // returns the enemy's animator to Idle.
        Assert.True(m.gameObject.activeSelf && h.GOF.activeSelf);
        Assert.False(p.activeSelf);
        Assert.Equal((new Vector3(5, 0), m.gameObject), (m.transform.position, cam.player));
        Assert.Equal("Idle", ai.anim.currentState);
    }

    [Fact]
    public void UnCuerpoQueEntraAlAguaSalpicaSegunSuVelocidad()
    {
        Ayuda.Nuevo();
        var z = O("Agua"); Box(z, 10, true);
        var fx = z.AddComponent<EffectsInstancier>();
        (fx.Effect, fx.Low_Effect, fx.PositionWater) = (O("Grande"), O("Chica"), O("Nivel", 0, 3).transform);
        // The level marker sits at y 3; on each entry its x moves to the body's x while its y
        // stays 3.
        On(z, fx.Effect, fx.Low_Effect, fx.PositionWater.gameObject);
        // Falling at speed 6 gives the large effect and at 4 the small one; each body first spends
        // a frame above the water so its entry is a real trigger enter.
        foreach (var (x, v) in new[] { (-2f, 6f), (2f, 4f) })
        {
            var c = O("Cuerpo", x, 20); Box(c, 1);
            var rb = c.AddComponent<Rigidbody2D>(); rb.bodyType = RigidbodyType2D.Kinematic; rb.velocity = new Vector2(0, -v);
            On(c); Host.Frame();
            c.transform.position = new Vector3(x, 0);
            Host.Frame();
            Assert.Equal(new Vector3(x, 3), fx.PositionWater.position);
        }
        // The check expects the clones in creation order, Grande first, placed where the first
        // body entered.
        var g = Object.FindObjectsOfType<Transform>().Where(t => t.name.EndsWith("(Clone)")).ToArray();
        Assert.Equal(new[] { "Grande(Clone)", "Chica(Clone)" }, g.Select(t => t.name));
        Assert.Equal(new Vector3(-2, 0), g[0].position);
        Host.Frames(120);
        // Destroyed Unity objects compare equal to null, so this proves both effects are removed
        // within 120 frames.
        Assert.All(g, t => Assert.True(t == null));
    }

    /// <summary>
    /// Holds a key for exactly one frame, so each call counts as a single press.
    /// </summary>
    static void Tecla(KeyCode k) { Input.Press(k); Host.Frame(); Input.Release(k); }

    [Fact]
    public void GaleriaMuestraYReproduceLasAnimacionesEnElLugarDelJugador()
    {
        Ayuda.Nuevo();
        // English comes first so the first frame's texts can be checked before switching to
        // Spanish.
        var gm = Off<GameManager>(O("GM")); gm.IdiomaActual = Idioma.Ingles;
        var m = Jugador();
        var z = O("Galeria", 5); Box(z, 4, true);
        var g = z.AddComponent<GaleriaInspeccion>();
        var n = new[] { "Lobo", "Gato", "Zorro" };
        g.Transfurs = n.Select(x => O(x)).ToArray();
        g.TransfursAnim = g.Transfurs.Select(t => t.AddComponent<Animator>()).ToArray();
        (g.animPlay, g.Normal, g.SelectedImg) = (n.Select(x => x + "_anim").ToArray(), new Sprite(), new Sprite());
        g.CuadroAnimDispo = n.Select(x => O().AddComponent<Image>()).ToArray();
        (g.TransfurPanel, g.InstruccionActivar) = (O("Panel"), O("Instruccion"));
        var t = O("Textos");
        (g.NombreAnim, g.ReproducirZ, g.SalirZ) = (t.AddComponent<TextMeshProUGUI>(), t.AddComponent<TextMeshProUGUI>(), t.AddComponent<TextMeshProUGUI>());
        // Only form 2 gets a viewer and a sound clip, and it is the form chosen and played below.
        var v = g.Transfurs[2].AddComponent<AnimatorGoViewer>(); v.inpsc = g; v.snd = new[] { AudioClip.Create("grr", 10, 1, 1000, false) };
        g.Transfurs[2].AddComponent<AudioSource>();
        On(gm.gameObject, m.gameObject, z, t);
        Host.Frame();
        Assert.Equal(("[Z] play", "[X] quit"), (g.ReproducirZ.text, g.SalirZ.text));
        gm.IdiomaActual = Idioma.Español;
        // Giving the player velocity and MovX before entering lets the Z press prove that opening
        // the panel stops the player.
        m.transform.position = new Vector3(5, 0); m.rb.velocity = Vector2.up; m.MovX = 5;
        Host.Frame();
        // The texts follow the language change on the next frame while the player is in the zone.
        Assert.Equal(("[Z] reproducir", "[X] salir"), (g.ReproducirZ.text, g.SalirZ.text));
        Assert.True(g.InstruccionActivar.activeSelf);
        Tecla(KeyCode.Z);
        Assert.True(g.TransfurPanel.activeSelf && !g.InstruccionActivar.activeSelf);
        // While the panel is open the combo's TiempoRecorte is 9999 and the player idles.
        Assert.Equal((Vector2.zero, 0f, 9999f, "Idle"), (m.rb.velocity, m.MovX, m.combo.TiempoRecorte, m.anim.currentState));
        // Left from index 0 wraps to the last entry, 2, whose frame shows SelectedImg while the
        // others show Normal; Right then wraps back to 0.
        Tecla(KeyCode.LeftArrow);
        Assert.Equal(("Zorro", 2), (g.NombreAnim.text, g.Selecc));
        Assert.Same(g.SelectedImg, g.CuadroAnimDispo[2].sprite);
        Assert.Same(g.Normal, g.CuadroAnimDispo[0].sprite);
        Tecla(KeyCode.RightArrow);
        Assert.Equal("Lobo", g.NombreAnim.text);
        Tecla(KeyCode.LeftArrow);
        Host.Frames(20);
        Tecla(KeyCode.Z);
        // Playing hides the player and the panel and shows form 2 at the player's position running
        // Zorro_anim.
        Assert.False(m.gameObject.activeSelf || g.TransfurPanel.activeSelf);
        Assert.True(g.Transfurs[2].activeSelf);
        Assert.Equal((m.transform.position, "Zorro_anim"), (g.Transfurs[2].transform.position, g.TransfursAnim[2].currentState));
        Host.Frame();
        v.ReproducirSonido(0);
        // TerminarView brings the player back, hides form 2 and sets TiempoRecorte to -1; the
        // sound played just before is the one one-shot counted.
        v.TerminarView();
        Assert.Single(v.GetComponent<AudioSource>().oneShots);
        Assert.True(m.gameObject.activeSelf && !g.Transfurs[2].activeSelf);
        Assert.Equal(-1f, m.combo.TiempoRecorte);
        Host.Frames(2);
        // Z reopens the panel and X closes it, bringing back the prompt and setting TiempoRecorte
        // to 0.4.
        Tecla(KeyCode.Z);
        Assert.True(g.TransfurPanel.activeSelf);
        Tecla(KeyCode.X);
        Assert.False(g.TransfurPanel.activeSelf);
        Assert.True(g.InstruccionActivar.activeSelf);
        Assert.Equal(0.4f, m.combo.TiempoRecorte);
    }

    [Fact]
    public void SangreEnPantallaSeVeConSusColoresYSeDesvanece()
    {
        Ayuda.Nuevo();
        var g = O("Overlay"); var b = g.AddComponent<BloodOverlay>();
        b.Sangre = new[] { 0, 1, 2, 3, 4 }.Select(i => { var c = O("S", 0, 0); c.AddComponent<Image>(); c.AddComponent<Outline>(); var k = c.AddComponent<CanvasGroup>(); k.alpha = 0; return k; }).ToArray();
        On(g);
        // An amount of 2 shows one or two of the five overlays at alpha 0.5 or more, tinted red
        // with a blue outline.
        b.Añadir_Sangre_Overlay(2, Color.red, Color.blue);
        var l = b.Sangre.Where(c => c.alpha > 0).ToArray();
        Assert.InRange(l.Length, 1, 2);
        Assert.All(l, c => Assert.True(c.alpha >= 0.5f && c.GetComponent<Image>().color.Equals(Color.red) && c.GetComponent<Outline>().effectColor.Equals(Color.blue)));
        float a = l[0].alpha;
        Host.Frames(60);
        // After 60 frames the first visible overlay keeps 55 to 65 percent of its starting alpha.
        Assert.InRange(l[0].alpha, 0.55f * a, 0.65f * a);
    }

    [Fact]
    public void LaSombraSeApoyaEnElSueloYSeEscondeSinSuelo()
    {
        Ayuda.Nuevo();
        // The ground's box of side 2 centred at y -1 has its top at y 0; the body of side 1 at
        // (0.5, 3) floats above it.
        var suelo = O("Suelo", 0, -1); Box(suelo, 2);
        var c = O("Cuerpo", 0.5f, 3); Box(c, 1);
        var s = c.AddComponent<EntityShadow>();
        s.rb = c.AddComponent<Rigidbody2D>(); s.rb.bodyType = RigidbodyType2D.Kinematic;
        var so = O("Sombra"); (s.FakeShadow, s.ShadowRend, s.OffsetY) = (so.transform, so.AddComponent<SpriteRenderer>(), new Vector3(0, -1));
        On(suelo, c, so);
        Host.Frames(2);
        // The shadow lands at the body's x on that top edge, with alpha 0.125 at this height.
        Assert.Equal(new Vector3(0.5f, 0), so.transform.position);
        Assert.Equal(0.125f, s.ShadowRend.color.a, 4);
        Assert.True(so.activeSelf);
        // With the ground switched off nothing lies below, and the shadow object is turned off.
        suelo.SetActive(false);
        Host.Frames(2);
        Assert.False(so.activeSelf);
    }

    [Fact]
    public void DecalDestroyerSonidoYRecoloreo()
    {
        Ayuda.Nuevo();
        var d = O("Decal"); var r = d.AddComponent<SpriteRenderer>(); r.color = Color.red; d.AddComponent<DesaparecerDecal>().Temp = 1;
        var x = O("Caja", 2, 3); var de = x.AddComponent<Destroyer>(); (de.Timer, de.Efecto) = (1, O("Humo"));
        var a = O("Snd"); var src = a.AddComponent<AudioSource>(); var p = a.AddComponent<ChancePitchSound>();
        (p.MinPitch, p.MaxPitch, p.Minvol, p.MaxVol) = (2, 3, 0.2f, 0.4f);
        var rc = O("Rec").AddComponent<RenderReColored>();
        (rc.Sprites, rc.Particles, rc.newColor) = (new[] { r }, new[] { rc.gameObject.AddComponent<ParticleSystem>() }, Color.blue);
        // ChancePitchSound rolls pitch and volume on enable, so they are in range straight after
        // activation with no frame, and re-enabling rolls new ones.
        On(a);
        Assert.True(src.pitch >= 2 && src.pitch <= 3 && src.volume >= 0.2f && src.volume <= 0.4f);
        float pi = src.pitch; a.SetActive(false); a.SetActive(true);
        Assert.NotEqual(pi, src.pitch);
        On(rc.gameObject);
        // The recolorer paints the sprite and the particle start colour blue in its first frame
        // and then disables itself.
        Host.Frame();
        Assert.Equal((Color.blue, Color.blue, false), (r.color, rc.Particles[0].startColor, rc.enabled));
        r.color = Color.red; On(d, x, de.Efecto);
        // With Timer 1 the box must survive 50 frames and be gone by frame 65, leaving a Humo
        // clone at its position (2, 3); Assert on x uses Unity's bool conversion, false once
        // destroyed.
        Host.Frames(50);
        Assert.Equal(Color.red, r.color);
        Assert.True(x);
        Host.Frames(15);
        Assert.False(x);
        Assert.Equal(new Vector3(2, 3), GameObject.Find("Humo(Clone)").transform.position);
        // By frame 125 the decal has faded to alpha 0 while its red channel stays 1.
        Host.Frames(60);
        Assert.Equal((1f, 0f), (r.color.r, (float)System.Math.Round(r.color.a, 2)));
    }

    [Fact]
    public void FondoParallaxSeDesplazaConLaCamaraYDaLaVuelta()
    {
        Ayuda.Nuevo();
        var cam = O("Main", 10, 5); cam.tag = "MainCamera"; cam.AddComponent<Camera>();
        // GetComponent finds a SpriteCycle right after adding the parallax script, and the test
        // fills its list with three sprites of width 10, laid out at 0, 10 and 20 on enable.
        var f = O("Fondo"); var p = f.AddComponent<SpriteCycleParallax>(); p.factor = new Vector2(0.5f, 0.2f);
        var c = f.GetComponent<SpriteCycle>();
        for (int i = 0; i < 3; i++) { var r = O("T", 0, 0); r.transform.parent = f.transform; var s = r.AddComponent<SpriteRenderer>(); s.sprite = new Sprite(10); c.spriteRenderers.Add(s); }
        float[] X() => c.spriteRenderers.Select(s => s.transform.localPosition.x).ToArray();
        On(cam, f);
        Assert.Equal(new[] { 0f, 10, 20 }, X());
        Host.Frame();
        // Each frame the tiles sit at that layout plus camera x times 0.5, and the parent's y is
        // camera y times 0.2: camera (10, 5) gives 5, 15, 25 and y 1.
        Assert.Equal(new[] { 5f, 15, 25 }, X());
        Assert.Equal(1f, f.transform.localPosition.y, 4);
        cam.transform.position = new Vector3(50, 0);
        Host.Frame();
        // At x 50 the shift of 25 gives 25, 35, 45 and the last two come back by the 30-unit strip
        // width to 5 and 15; at x -22 the shift of -11 gives -11, -1, 9 and the first goes forward
        // 30 to 19.
        Assert.Equal(new[] { 25f, 5, 15 }, X());
        cam.transform.position = new Vector3(-22, 0);
        Host.Frame();
        Assert.Equal(new[] { 19f, -1, 9 }, X());
    }

    [Fact]
    public void CharacterMotionGiraYDaVelocidadConElEje()
    {
        Ayuda.Nuevo();
        var g = O("Personaje"); g.AddComponent<Animator>(); g.AddComponent<CharacterMotion>(); On(g);
        var a = g.GetComponent<Animator>();
        // Left faces the character to y 180 with Forward 1; releasing keeps the facing and drops
        // Forward to 0; D turns it back to 0.
        Input.Press(KeyCode.LeftArrow); Host.Frame();
        Assert.Equal((180f, 1f), (g.transform.localEulerAngles.y, a.GetFloat("Forward")));
        Input.Release(KeyCode.LeftArrow); Host.Frame();
        Assert.Equal((180f, 0f), (g.transform.localEulerAngles.y, a.GetFloat("Forward")));
        Input.Press(KeyCode.D); Host.Frame();
        Assert.Equal((0f, 1f), (g.transform.localEulerAngles.y, a.GetFloat("Forward")));
    }

    [Fact]
    public void LerperSeMueveEnPausaYCambiaDeDestino()
    {
        Ayuda.Nuevo();
        var g = O("Panel"); var l = g.AddComponent<LerpPos_Rot_Scl>();
        (l.StartPos, l.FinalPos) = (O("A", -4).transform, O("B", 10, 2).transform);
        (l.Rotation, l.Rot_End, l.Scale, l.Scal_End) = (true, new Vector3(0, 0, 90), true, new Vector3(2, 2, 2));
        // The destination is set before enabling; with time scale 0 the lerper still reaches B
        // (10, 2), scale 2 and a z rotation of 90 within 180 frames.
        l.SetDestinationLerper(1);
        On(g);
        Time.timeScale = 0;
        Host.Frames(180);
        Assert.Equal((new Vector3(10, 2), new Vector3(2, 2, 2)), (g.transform.localPosition, g.transform.localScale));
        Assert.Equal(90f, g.transform.localEulerAngles.z, 3);
        // Destination 0 with Poner_Escala_A_Cero(true) returns to A (-4, 0) and flattens only y,
        // giving (2, 0, 2).
        l.SetDestinationLerper(0); l.Poner_Escala_A_Cero(true);
        Host.Frames(180);
        Assert.Equal((new Vector3(-4, 0), new Vector3(2, 0, 2)), (g.transform.localPosition, g.transform.localScale));
        // Rescalar_a_0 zeroes the whole scale, and it stays zero with Scale turned off.
        l.Rescalar_a_0(); l.Scale = false;
        Host.Frame();
        Assert.Equal(Vector3.zero, g.transform.localScale);
        // Bobbing stops, with no drift, while time is stopped.
        var b = O("Bob"); var s = b.AddComponent<LerpPos_Rot_Scl>();
        (s.TranslatePosition, s.Sin, s.frequency, s.amplitude) = (false, true, 2, 0.1f);
        // Ten frames at normal speed start the bob before time stops; its y must then hold still
        // for 60 frames.
        On(b); Time.timeScale = 1; Host.Frames(10); Time.timeScale = 0;
        var y = b.transform.localPosition.y; Host.Frames(60);
        Assert.Equal(y, b.transform.localPosition.y);
    }

    [Fact]
    public void TextoFadeApareceYDesaparece()
    {
        Ayuda.Nuevo();
        var g = O("Texto"); g.AddComponent<TextMeshProUGUI>(); var a = g.AddComponent<CanvasGroup>(); a.alpha = 0;
        // Ver drives the CanvasGroup alpha to 1 or to 0, each reached within 60 frames.
        var f = g.AddComponent<TextoFade>(); f.Ver = true; On(g);
        Host.Frames(60);
        Assert.True(a.alpha > 0.99f);
        f.Ver = false;
        Host.Frames(60);
        Assert.True(a.alpha < 0.01f);
    }

    [Fact]
    public void LetterWriterEscribeLetraPorLetraYVuelveAEmpezar()
    {
        // Runs once with a Text field and once with a TextMeshProUGUI field, so both outputs are
        // held to the same timing.
        foreach (bool tmp in new[] { false, true })
        {
            Ayuda.Nuevo();
            // The text is another object's, dragged onto the field as the comments say.
            var g = O("Dialogo"); var w = g.AddComponent<LetterWriter>(); var t = O("Texto"); On(t);
            // The text object is already active, so the writer starts with a live target.
            if (tmp) w.dialogueTextTMP = t.AddComponent<TextMeshProUGUI>(); else w.dialogueText = t.AddComponent<Text>();
            (w.sentence, w.dialogSpeed, w.PlaySound, w.Sound) = ("Hola", 0.1f, true, AudioClip.Create("bip", 10, 1, 1000, false));
            var src = g.AddComponent<AudioSource>();
            On(g);
            string T() => tmp ? w.dialogueTextTMP.text : w.dialogueText.text;
            // At 0.1 seconds per frame and per letter, four frames show three letters and seven
            // show all of Hola, with one sound per letter, four in all.
            Host.Frames(4, 0.1f);
            Assert.Equal("Hol", T());
            Host.Frames(3, 0.1f);
            Assert.Equal("Hola", T());
            Assert.Equal(4, src.oneShots.Count);
            // RewriteText empties the text on the next frame and starts over, reaching Ho two
            // frames later.
            w.RewriteText();
            Host.Frame(0.1f);
            Assert.Equal("", T());
            Host.Frames(2, 0.1f);
            Assert.Equal("Ho", T());
        }
    }
}
