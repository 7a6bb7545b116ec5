/*
 * Builds one boss arena by hand: a game manager, a camera shaker and follower, a player with a
 * hitbox, the boss with two health bars, a hurtbox and an attack list, one ordinary enemy and the
 * cinematic double. It then advances Host frames and checks the boss's state, animator and bars
 * against frame counts. Escena or Ayuda.Nuevo starts each test from a reset engine. Console.Error
 * is redirected for the whole test, and whatever was written to it is checked in Dispose.
 */
using System;
using System.IO;
using EZCameraShake;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The boss fight (issue 6) in a small boss scene built as the game's scene is; errors logged by any callback fail the test.
public class BossTests : IDisposable
{
    TextWriter err0 = Console.Error, err = new StringWriter();
    public BossTests() => Console.SetError(err);
    /// <summary>
    /// Restores the real writer before asserting, so a failed check doesn't leave later tests
    /// writing into this StringWriter.
    /// </summary>
    public void Dispose() { Console.SetError(err0); Assert.Equal("", err.ToString()); }

    /// <summary>
    /// xUnit creates a new instance for each test, so these references never carry over between
    /// tests.
    /// </summary>
    JefeAI ai; JefeAIAtaques atq; Animator anim; GameManager gm; HitBox golpe; CameraFollow cam; Camera camara;
    GameObject jefe, jug, barra, apagar, extra; Slider frente, atras; Image fill; EnemyAI malo; Player_Boss_Cinematic cin;

    /// <summary>
    /// Created inactive, so components added to it don't start until Escena activates the objects
    /// at the end, after every reference has been set.
    /// </summary>
    static GameObject R(string n) { var g = Ayuda.Obj(n); g.SetActive(false); return g; }
    static Slider Barra(Transform p)
    {
        var s = Ayuda.Obj("Barra", p).AddComponent<Slider>();
        s.fillRect = Ayuda.Obj("Fill", s.transform).transform;
        // The fill starts pure red, with green at 0. VidaFaseHeridaYMuerte expects a hit to push
        // green above 0.5 and then let it fall back under 0.01 within 100 frames.
        s.fillRect.gameObject.AddComponent<Image>().color = Color.red;
        return s;
    }

    void Escena()
    {
        Ayuda.Nuevo();
        // Disabled so its own Update stays out of the fight; the tests still read its damage
        // total, DañoTotalHecho.
        var g = R("GameManager"); gm = g.AddComponent<GameManager>(); gm.enabled = false;
        var sh = R("Shaker"); sh.AddComponent<CameraShaker>();
        var c = R("Camara"); camara = c.AddComponent<Camera>(); cam = c.AddComponent<CameraFollow>();
        // With limits of ±99 the follower never clamps inside this arena, which spans x -20 to 50.
        cam.LeftLimit = cam.BottomLimit = -99; cam.Rightlimit = cam.TopLimit = 99; cam.timeOffset = 5;

        jug = R("Jugador");
        jug.AddComponent<SaludJugador>().enabled = false;
        var mov = jug.AddComponent<JugadorMov>(); mov.enabled = false; mov.anim = jug.AddComponent<Animator>();
        mov.combo = jug.AddComponent<SistemaCombo>(); mov.combo.enabled = false;
        var h = Ayuda.Obj("HitBox", jug.transform); h.AddComponent<BoxCollider2D>().isTrigger = true;
        // Objetivo matches the "Jefe" tag given to the boss's hurtbox, which is how the hitbox is
        // expected to pick its target.
        golpe = h.AddComponent<HitBox>(); golpe.Parent = jug.transform; golpe.Objetivo = "Jefe"; golpe.EfectoGolpe = Ayuda.Obj("Golpe");
        // The player waits 40 units from the boss; Pegar moves it onto the boss and back here.
        jug.transform.position = new Vector3(-20, 0, 0);

        jefe = R("Jefe");
        anim = jefe.AddComponent<Animator>();
        ai = jefe.AddComponent<JefeAI>(); ai.anim = anim; ai.VidaActual = 100; ai.final = camara;
        // The bar object starts hidden; START_FIGHT is expected to show it.
        ai.BarraJefeOBJ = barra = Ayuda.Obj("BarraJefe"); barra.SetActive(false);
        ai.BarraVidaJefe = frente = Barra(barra.transform); ai.BarraVidaJefeAtras = atras = Barra(barra.transform);
        fill = frente.fillRect.GetComponent<Image>();
        ai.ScaleRot = barra.AddComponent<LerpPos_Rot_Scl>(); ai.ScaleRot.TranslatePosition = false;
        ai.ObjetosDesactivar = new[] { apagar = Ayuda.Obj("Apagar") };
        ai.Musica = Ayuda.Obj("Musica"); ai.mus = jefe.AddComponent<AudioSource>();
        ai.BarLOSE = R("BarLose"); ai.CristalPasar = Ayuda.Obj("Cristal"); ai.CristalEfecto = R("CristalRoto");
        atq = jefe.AddComponent<JefeAIAtaques>(); atq.PsEffect = jefe.transform; atq.CrackEffect = Ayuda.Obj("Grieta");
        // A single attack, so every attack the boss starts plays "Golpe".
        atq.ListaAtaques = new[] { new Ataques { Anim = "Golpe", AtaqueExtra = extra = R("Extra") } };
        var hb = Ayuda.Obj("HurtBox", jefe.transform); hb.tag = "Jefe";
        hb.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        // Unity reports 2D trigger contacts only when one side has a Rigidbody2D; the hitbox has
        // none, so this kinematic body makes the contacts happen.
        hb.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        hb.AddComponent<BossHurtBoxHandler>().BloodNormal = Ayuda.Obj("Sangre");
        jefe.transform.position = new Vector3(20, 0, 0);

        // Far from the player; the test expects it to die when the boss enters its low phase, not
        // from any hit.
        var m = R("Enemigo"); m.transform.position = new Vector3(50, 0, 0);
        malo = m.AddComponent<EnemyAI>(); malo.Player = jug.transform; malo.HitPanelSkill = Ayuda.Obj("Panel");
        malo.anim = m.AddComponent<Animator>(); malo.rb = m.AddComponent<Rigidbody2D>(); malo.render = m.AddComponent<SpriteRenderer>();
        m.AddComponent<BoxCollider2D>();

        var cg = R("Cinematica"); cin = cg.AddComponent<Player_Boss_Cinematic>(); cin.anim = cg.AddComponent<Animator>();
        cin.anims = new[] { "a0", "a1", "a2", "a3", "a4" }; cin.Vel = 5; cin.PlayerGO = jug;
        (cin.StartPos = Ayuda.Obj("Inicio").transform).position = new Vector3(-17, 0, 0);
        (cin.FinalPos = Ayuda.Obj("Final").transform).position = new Vector3(-14, 0, 0);
        ai.player_Boss_Cinematic = cin;

        // The cinematic object and the bar object stay inactive here; the boss's own calls turn
        // them on.
        foreach (var o in new[] { g, sh, c, jug, jefe, m }) o.SetActive(true);
    }

    // The player's hitbox goes over the hurtbox and back off.
    void Pegar(float daño)
    {
        golpe.daño = daño;
        jug.transform.position = jefe.transform.position; Host.Frames(3);
        // Moving back and waiting lets the contact end, so one call counts as one hit and the next
        // call can hit again.
        jug.transform.position = new Vector3(-20, 0, 0); Host.Frames(3);
    }

    [Fact]
    public void VidaFaseHeridaYMuerte()
    {
        Escena();
        // One frame first, so the components have started before the fight begins.
        Host.Frame();
        ai.START_FIGHT();
        Assert.True(barra.activeSelf);
        Host.Frames(60);
        // The front bar is still filling after 60 frames and is full by 240; the back bar follows
        // close behind.
        Assert.InRange(frente.value, 90, 98);
        Host.Frames(180);
        Assert.Equal(100, frente.value);
        Assert.InRange(atras.value, 99, 100);

        // 100 - 10 leaves 90, and the manager counts the 10 as damage dealt.
        Pegar(10);
        Assert.Equal(90, ai.VidaActual);
        Assert.Equal(10, gm.DañoTotalHecho);
        Assert.Equal(90, frente.value);
        Assert.True(fill.color.g > 0.5f);
        // The fill's flash has faded after 100 frames, but the back bar still holds at 100. It
        // only drops to 90 after 120 more frames.
        Host.Frames(100);
        Assert.True(fill.color.g < 0.01f);
        Assert.InRange(atras.value, 99, 100);
        Host.Frames(120);
        Assert.InRange(atras.value, 90, 90.1f);

        // 90 - 35 = 55 is not yet the low phase, while 55 - 10 = 45 is. The threshold therefore
        // lies between those two values.
        Pegar(35);
        Assert.False(ai.Bajo);
        Pegar(10);
        Assert.True(ai.Bajo && anim.GetBool("Bajo") && anim.played.Contains("DAMAGED_Intro") && ai.ScaleRot.Sacudir);
        // The low phase is expected to kill the ordinary enemy, with Vida 0 and its "Hit3" state.
        Assert.Equal(0, malo.Vida);
        Assert.Equal("Hit3", malo.anim.currentState);
        Host.Frames(300);
        // Unity's == treats a destroyed object as null, so this passes once the enemy has been
        // destroyed.
        Assert.True(malo == null);

        Pegar(50);
        // Health goes below zero instead of stopping at 0: 45 - 50 = -5. The damage total is 10 +
        // 35 + 10 + 50 = 105.
        Assert.Equal(-5, ai.VidaActual);
        Assert.Equal(105, gm.DañoTotalHecho);
        Assert.True(ai.Ded && anim.GetBool("Ded"));
        Assert.Equal("9_BOSS_DIE", anim.currentState);
        Assert.False(apagar.activeSelf || atq.enabled);
        // A hit after death leaves the death sequence alone.
        Pegar(10);
        Assert.Single(anim.played, "9_BOSS_DIE");
    }

    [Fact]
    public void JugadorMuertoApagaLaMusica()
    {
        Escena();
        // Only the health value is set; the component is disabled, yet the boss is expected to see
        // the player as dead.
        jug.GetComponent<SaludJugador>().Actual = 0;
        Host.Frames(60);
        // After 60 frames the music is expected to have dropped to between 0.3 and 0.4, not to
        // silence.
        Assert.InRange(ai.mus.volume, 0.3f, 0.4f);
        Assert.Equal("GameOver_Squiddog", anim.currentState);
    }

    [Fact]
    public void AtaquesDelJefe()
    {
        Escena();
        // No attack in the first 235 frames; the first one starts by frame 245.
        Host.Frames(235);
        Assert.Empty(anim.played);
        Host.Frames(10);
        Assert.Equal(new[] { "Golpe" }, anim.played);
        Host.Frames(120);
        Assert.Single(anim.played);
        // After this call the next attack is expected between 115 and 125 frames later.
        atq.ESCOGER_OTRO_ATAQUE(2);
        Host.Frames(115);
        Assert.Single(anim.played);
        Host.Frames(10);
        Assert.Equal(2, anim.played.Count);

        atq.ACTIVAR_ATAQUE_EXTRA();
        Assert.True(extra.activeSelf);
        atq.DES_ACTIVAR_ATAQUE_EXTRA();
        Assert.False(extra.activeSelf);
        atq.SHAKE_CAMARA();
        // LastShake records the shake's settings, so the magnitude can be read back.
        Assert.Equal(2, CameraShaker.Instance.LastShake.Magnitude);
        atq.Crack_FLoor_Instancia();
        // Unity names an instantiated copy after its source plus "(Clone)".
        Assert.NotNull(GameObject.Find("Grieta(Clone)"));

        // This leaves 40 health, which puts the boss in the low phase before the next attack is
        // chosen.
        ai.Dar_Daño(60);
        atq.ESCOGER_OTRO_ATAQUE(2.9f);
        // In the low phase the animator is expected to run at 1.5 times normal speed.
        Assert.Equal(1.5f, anim.speed);
        Host.Frames(115);
        // The wait still ends between 115 and 125 frames, first with the phase intro state and
        // then the attack.
        Assert.Equal("DAMAGED_Intro", anim.currentState);
        Host.Frames(10);
        Assert.Equal("Golpe", anim.currentState);
    }

    [Fact]
    public void AtaqueQueSigueAlJugador()
    {
        Escena();
        // One frame so the boss exists and has started before the attack object is built.
        Host.Frame();
        var a = R("Ataque"); var hn = a.AddComponent<AtaqueHandler>(); hn.anim = a.AddComponent<Animator>(); hn.AI = ai;
        // MaximosAtaquesOriginales 2 with the limit on means two stomps, then the hand leaves.
        hn.ConfigAtaq = AtaqueHandler.Tipo.SEGUIR_ESPERAR_ATAQUE; hn.TiempoEsper = 1; hn.MaximosAtaquesOriginales = 2; hn.UsarLimiteAtaques = true;
        hn.Idle = "Idle"; hn.AtaqueNombre = "Pisa"; hn.TerminarIdle = "Fin"; hn.AlTerminarAtaques = "Vuelve";
        hn.Efecto = Ayuda.Obj("Polvo"); hn.EfecPosInstnc = a.transform;
        var s = R("Sombra"); var px = s.AddComponent<PosicionerX>(); px.hnd = hn; px.SeguirEnTiempoReal = true; px.offsetPOS = new Vector3(0, -1, 0);
        px.Mano = px.Pos = Ayuda.Obj("Mano").transform; px.Mano.position = new Vector3(0, 5, 0); px.offset = Vector3.right;
        px.Efecto = Ayuda.Obj("Chispa"); px.AnimBool = "Brazo";
        a.SetActive(true); s.SetActive(true);
        Assert.Equal("Idle", hn.anim.currentState);
        Host.Frames(10);
        // After 10 frames the attack has moved part of the way from 0 toward the player at -20.
        // After 70 frames it is over the player and stomping.
        Assert.InRange(a.transform.position.x, -19, -10);
        Host.Frames(60);
        Assert.InRange(a.transform.position.x, -20, -19.9f);
        Assert.Equal("Pisa", hn.anim.currentState);
        // The shadow follows the player's x with offsetPOS added: (-20, 0, 0) + (0, -1, 0).
        Assert.Equal(new Vector3(-20, -1, 0), s.transform.position);

        // Stomp one of two: back to Idle, with one stomp left.
        hn.DAR_TIEMPO(1);
        Assert.Equal("Idle", hn.anim.currentState);
        Assert.Equal(1, hn.MaximosAtaques);
        Host.Frames(70);
        Assert.Equal("Pisa", hn.anim.currentState);
        jug.transform.position = new Vector3(-10, 0, 0);
        px.Posicionar();
        // The hand takes the player's new x plus the offset, -10 + 1 = -9, and keeps its own
        // height of 5.
        Assert.Equal(new Vector3(-9, 5, 0), px.Mano.position);
        Host.Frame();
        // The second stomp used up the limit, so the attack ends and the boss plays its return
        // state.
        Assert.Equal("Fin", hn.anim.currentState);
        Assert.Equal("Vuelve", anim.currentState);
        px.RE_SUBIR();
        // The count is expected to drop below zero here, to -1.
        Assert.Equal(-1, hn.MaximosAtaques);

        px.ACTIVAR_BOOL_ANIMACION_BOSS(1);
        Assert.True(anim.GetBool("Brazo"));
        px.ACTIVAR_BOOL_ANIMACION_BOSS(0);
        Assert.False(anim.GetBool("Brazo"));
        hn.GENERAR_EFECTO(); px.INSTANCIAR_EFECTO(); hn.SHAKE_CAMERA();
        Assert.NotNull(GameObject.Find("Polvo(Clone)"));
        Assert.NotNull(GameObject.Find("Chispa(Clone)"));
        Assert.Equal(10, CameraShaker.Instance.LastShake.Roughness);
        // The dust copy is expected to be destroyed within 245 frames.
        Host.Frames(245);
        Assert.Null(GameObject.Find("Polvo(Clone)"));
    }

    [Fact]
    public void RondasDeTrampas()
    {
        Escena();
        // A long wait keeps the boss from attacking during the rounds and shows that the end of
        // the rounds sets it to 3.5.
        atq.TiempoDeEspera = 99;
        var t = R("Trampas"); var al = t.AddComponent<AleatorizarAtaqueConjunto>();
        GameObject a = Ayuda.Obj("A", t.transform), b = Ayuda.Obj("B", t.transform);
        al.tramps = new[] { new Trampas { Trampa = a, MaxTiempo = 1 }, new Trampas { Trampa = b, MaxTiempo = 1 } };
        var suelo = Ayuda.Obj("Suelo"); suelo.AddComponent<TrampaSuelo>().TiempoEsperaParaSaltar = 0.1f; var salta = suelo.AddComponent<Animator>();
        t.SetActive(true);
        Host.Frame();
        // Rounds played are MaximosIntents + 1. The test expects two or three of them, so the
        // random seed decides the count.
        int n = al.MaximosIntents + 1, f = 1;
        Assert.InRange(n, 2, 3);
        // A destroyed component converts to false, so the loop runs until the rounds remove the
        // component. Exactly one trap must be active on every frame.
        for (; al; f++) { Assert.True(a.activeSelf ^ b.activeSelf); Host.Frame(); }
        // Each round takes about 62 frames, so three rounds end between frames 185 and 188.
        Assert.InRange(f, 62 * n - 1, 62 * n + 2);
        Assert.Equal(3.5f, atq.TiempoDeEspera);
        // Each round re-arms the floor trap once; the end of the rounds arms no other.
        Host.Frames(10);
        Assert.Equal(n, salta.played.Count);
    }

    [Fact]
    public void TrampaDeSuelo()
    {
        Ayuda.Nuevo();
        Animator T(bool una)
        {
            var g = R("Suelo"); var s = g.AddComponent<TrampaSuelo>(); s.TiempoEsperaParaSaltar = 1; s.NombreAnim = "Salta"; s.SiUnaVez = una;
            g.SetActive(true); return g.AddComponent<Animator>();
        }
        // a repeats and b fires only once; both wait one second.
        Animator a = T(false), b = T(true);
        // Neither has fired by frame 55, and both fire by frame 65.
        Host.Frames(55);
        Assert.Empty(a.played);
        Host.Frames(10);
        Assert.Equal(new[] { "Salta" }, b.played);
        a.GetComponent<TrampaSuelo>().RECONTAR(); b.GetComponent<TrampaSuelo>().RECONTAR();
        // After RECONTAR, a fires a second time, while b stays at one because SiUnaVez is set.
        Host.Frames(65);
        Assert.Equal(2, a.played.Count);
        Assert.Single(b.played);
    }

    [Fact]
    public void LineaDelBrazo()
    {
        Ayuda.Nuevo();
        // An object with this name must exist before the line starts, so that it can be found as
        // NombrePuntoInicio.
        Ayuda.Obj("Hombro");
        var g = R("Brazo"); var l = g.AddComponent<LineRenderBrazo>(); l._Render = g.AddComponent<LineRenderer>(); l.NombrePuntoInicio = "Hombro";
        Transform P(float x) { var t = Ayuda.Obj("P", g.transform).transform; t.localPosition = new Vector3(x, 1, 0); return t; }
        // All points are children of an object at the origin, so the world and local positions are
        // the same.
        l.Inicio = P(0); l.Mitad = P(0); l.GamTMit = P(1); l.Mano = P(3);
        l.offsetMit = new Vector3(-1, 0, 0); l.offsetMitNEG = Vector3.right; l.offset = Vector3.up;
        g.SetActive(true);
        Host.Frames(2);
        Assert.Equal(new Vector3(0, 1, 0), l._Render.GetPosition(0));
        // With these points the middle vertex is the hand plus offsetMit: (3, 1, 0) + (-1, 0, 0) =
        // (2, 1, 0). The end vertex is the hand plus offset: (3, 2, 0).
        Assert.Equal(new Vector3(2, 1, 0), l._Render.GetPosition(1));
        Assert.Equal(new Vector3(3, 2, 0), l._Render.GetPosition(2));
        l.GamTMit.localPosition = new Vector3(-1, 0, 0); l.Mano.localPosition = new Vector3(5, 1, 0);
        Host.Frames(2);
        // With GamTMit moved to x -1, the middle vertex takes offsetMitNEG instead: (5, 1, 0) +
        // (1, 0, 0) = (6, 1, 0).
        Assert.Equal(new Vector3(6, 1, 0), l._Render.GetPosition(1));
        Assert.Equal(new Vector3(5, 2, 0), l._Render.GetPosition(2));
    }

    [Fact]
    public void Cinematica()
    {
        Escena();
        // Aimed at the boss first, so the later check shows RecolocarJugador_Focus moving the
        // camera back to the player.
        cam.player = jefe;
        Host.Frames(60);
        ai.Musica_Activacion(0);
        Assert.False(ai.Musica.activeSelf);
        ai.Intrcambiar_PLR();
        Assert.False(jug.activeSelf);
        Assert.True(cin.gameObject.activeSelf);
        // The cinematic double starts where the player stood.
        Assert.Equal(new Vector3(-20, 0, 0), cin.transform.position);
        Host.Frames(20);
        Assert.Equal("a4", cin.anim.currentState);
        // At Vel 5, 20 frames cover about 1.67 units (5/3 if frames are a 60th of a second),
        // taking x from -20 to about -18.33.
        Assert.InRange(cin.transform.position.x, -18.5f, -18.2f);
        Host.Frames(20);
        // After 40 frames it has reached StartPos at -17 and stopped there, playing the first
        // animation.
        Assert.Equal(-17, cin.transform.position.x);
        Assert.Equal("a0", cin.anim.currentState);
        ai.Llamar_PLR_Cinematic(1);
        Assert.Equal("a1", cin.anim.currentState);
        ai.Llamar_PLR_Cinematic(5);
        Host.Frames(40);
        // From -17 to FinalPos at -14 is 3 units, which takes 36 frames at the same rate, within
        // the 40 frames given.
        Assert.Equal(-14, cin.transform.position.x);
        Assert.Equal("a3", cin.anim.currentState);
        Assert.False(cin.Move);

        ai.Llamar_PLR_Cinematic(6);
        Assert.False(cin.gameObject.activeSelf);
        Assert.True(jug.activeSelf);
        // The player comes back at the point where the double stopped.
        Assert.Equal(new Vector3(-14, 0, 0), jug.transform.position);
        Assert.Equal("Idle", jug.GetComponent<Animator>().currentState);
        ai.RecolocarJugador_Focus();
        Assert.Same(jug, cam.player);
        Host.Frames(120);
        Assert.InRange(cam.transform.position.x, -14.1f, -13.9f);
        // After 120 frames the camera has centred on the player and its size is close to 10.
        Assert.InRange(camara.orthographicSize, 9.9f, 10);

        ai.Musica_Activacion(1); ai.BarLOseFunction(); ai.Cambiar_Cristal();
        Assert.True(ai.Musica.activeSelf && ai.BarLOSE.activeSelf && ai.CristalEfecto.activeSelf);
        // Cambiar_Cristal is expected to show the broken glass effect, hide the intact glass, and
        // hide the front health bar.
        Assert.False(frente.gameObject.activeSelf || ai.CristalPasar.activeSelf);
    }
}
