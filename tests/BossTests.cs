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
    public void Dispose() { Console.SetError(err0); Assert.Equal("", err.ToString()); }

    JefeAI ai; JefeAIAtaques atq; Animator anim; GameManager gm; HitBox golpe; CameraFollow cam; Camera camara;
    GameObject jefe, jug, barra, apagar, extra; Slider frente, atras; Image fill; EnemyAI malo; Player_Boss_Cinematic cin;

    static GameObject R(string n) { var g = Ayuda.Obj(n); g.SetActive(false); return g; }
    static Slider Barra(Transform p)
    {
        var s = Ayuda.Obj("Barra", p).AddComponent<Slider>();
        s.fillRect = Ayuda.Obj("Fill", s.transform).transform;
        s.fillRect.gameObject.AddComponent<Image>().color = Color.red;
        return s;
    }

    void Escena()
    {
        Ayuda.Nuevo();
        var g = R("GameManager"); gm = g.AddComponent<GameManager>(); gm.enabled = false;
        var sh = R("Shaker"); sh.AddComponent<CameraShaker>();
        var c = R("Camara"); camara = c.AddComponent<Camera>(); cam = c.AddComponent<CameraFollow>();
        cam.LeftLimit = cam.BottomLimit = -99; cam.Rightlimit = cam.TopLimit = 99; cam.timeOffset = 5;

        jug = R("Jugador");
        jug.AddComponent<SaludJugador>().enabled = false;
        var mov = jug.AddComponent<JugadorMov>(); mov.enabled = false; mov.anim = jug.AddComponent<Animator>();
        mov.combo = jug.AddComponent<SistemaCombo>(); mov.combo.enabled = false;
        var h = Ayuda.Obj("HitBox", jug.transform); h.AddComponent<BoxCollider2D>().isTrigger = true;
        golpe = h.AddComponent<HitBox>(); golpe.Parent = jug.transform; golpe.Objetivo = "Jefe"; golpe.EfectoGolpe = Ayuda.Obj("Golpe");
        jug.transform.position = new Vector3(-20, 0, 0);

        jefe = R("Jefe");
        anim = jefe.AddComponent<Animator>();
        ai = jefe.AddComponent<JefeAI>(); ai.anim = anim; ai.VidaActual = 100; ai.final = camara;
        ai.BarraJefeOBJ = barra = Ayuda.Obj("BarraJefe"); barra.SetActive(false);
        ai.BarraVidaJefe = frente = Barra(barra.transform); ai.BarraVidaJefeAtras = atras = Barra(barra.transform);
        fill = frente.fillRect.GetComponent<Image>();
        ai.ScaleRot = barra.AddComponent<LerpPos_Rot_Scl>(); ai.ScaleRot.TranslatePosition = false;
        ai.ObjetosDesactivar = new[] { apagar = Ayuda.Obj("Apagar") };
        ai.Musica = Ayuda.Obj("Musica"); ai.mus = jefe.AddComponent<AudioSource>();
        ai.BarLOSE = R("BarLose"); ai.CristalPasar = Ayuda.Obj("Cristal"); ai.CristalEfecto = R("CristalRoto");
        atq = jefe.AddComponent<JefeAIAtaques>(); atq.PsEffect = jefe.transform; atq.CrackEffect = Ayuda.Obj("Grieta");
        atq.ListaAtaques = new[] { new Ataques { Anim = "Golpe", AtaqueExtra = extra = R("Extra") } };
        var hb = Ayuda.Obj("HurtBox", jefe.transform); hb.tag = "Jefe";
        hb.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        hb.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        hb.AddComponent<BossHurtBoxHandler>().BloodNormal = Ayuda.Obj("Sangre");
        jefe.transform.position = new Vector3(20, 0, 0);

        var m = R("Enemigo"); m.transform.position = new Vector3(50, 0, 0);
        malo = m.AddComponent<EnemyAI>(); malo.Player = jug.transform; malo.HitPanelSkill = Ayuda.Obj("Panel");
        malo.anim = m.AddComponent<Animator>(); malo.rb = m.AddComponent<Rigidbody2D>(); malo.render = m.AddComponent<SpriteRenderer>();
        m.AddComponent<BoxCollider2D>();

        var cg = R("Cinematica"); cin = cg.AddComponent<Player_Boss_Cinematic>(); cin.anim = cg.AddComponent<Animator>();
        cin.anims = new[] { "a0", "a1", "a2", "a3", "a4" }; cin.Vel = 5; cin.PlayerGO = jug;
        (cin.StartPos = Ayuda.Obj("Inicio").transform).position = new Vector3(-17, 0, 0);
        (cin.FinalPos = Ayuda.Obj("Final").transform).position = new Vector3(-14, 0, 0);
        ai.player_Boss_Cinematic = cin;

        foreach (var o in new[] { g, sh, c, jug, jefe, m }) o.SetActive(true);
    }

    // The player's hitbox goes over the hurtbox and back off.
    void Pegar(float daño)
    {
        golpe.daño = daño;
        jug.transform.position = jefe.transform.position; Host.Frames(3);
        jug.transform.position = new Vector3(-20, 0, 0); Host.Frames(3);
    }

    [Fact]
    public void VidaFaseHeridaYMuerte()
    {
        Escena();
        Host.Frame();
        ai.START_FIGHT();
        Assert.True(barra.activeSelf);
        Host.Frames(60);
        Assert.InRange(frente.value, 90, 98);
        Host.Frames(180);
        Assert.Equal(100, frente.value);
        Assert.InRange(atras.value, 99, 100);

        Pegar(10);
        Assert.Equal(90, ai.VidaActual);
        Assert.Equal(10, gm.DañoTotalHecho);
        Assert.Equal(90, frente.value);
        Assert.True(fill.color.g > 0.5f);
        Host.Frames(100);
        Assert.True(fill.color.g < 0.01f);
        Assert.InRange(atras.value, 99, 100);
        Host.Frames(120);
        Assert.InRange(atras.value, 90, 90.1f);

        Pegar(35);
        Assert.False(ai.Bajo);
        Pegar(10);
        Assert.True(ai.Bajo && anim.GetBool("Bajo") && anim.played.Contains("DAMAGED_Intro") && ai.ScaleRot.Sacudir);
        Assert.Equal(0, malo.Vida);
        Assert.Equal("Hit3", malo.anim.currentState);
        Host.Frames(300);
        Assert.True(malo == null);

        Pegar(50);
        Assert.Equal(-5, ai.VidaActual);
        Assert.Equal(105, gm.DañoTotalHecho);
        Assert.True(ai.Ded && anim.GetBool("Ded"));
        Assert.Equal("9_BOSS_DIE", anim.currentState);
        Assert.False(apagar.activeSelf || atq.enabled);
    }

    [Fact]
    public void JugadorMuertoApagaLaMusica()
    {
        Escena();
        jug.GetComponent<SaludJugador>().Actual = 0;
        Host.Frames(60);
        Assert.InRange(ai.mus.volume, 0.3f, 0.4f);
        Assert.Equal("GameOver_Squiddog", anim.currentState);
    }
}
