/*
 * Drives the level scene frame by frame through Host and simulated Input, then checks the player,
 * the enemies, the GameManager counters and the UI. Each test first calls Nivel, which starts from
 * Ayuda.Nuevo(1), sends scene loads through Escenas.Cargar and builds the level. The static
 * lookups J, C, M, E and Tubo then find the live objects by type or by name. The cached fields j
 * and tubo are looked up again whenever Unity's null check reports the cached object destroyed, as
 * happens after a reload. Pon, Agarre, Panel and Pulso add objects the level lacks and switch
 * hitboxes on the way clips would.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.KeyCode;

// Player movement, combat, items and grabs in the start program's level scene (Escenas.Nivel).
public class JugadorTests
{
    static JugadorMov j;
    /// <summary>
    /// Unity's overloaded bool is false for a destroyed object, so a cached player from a reloaded
    /// scene is replaced by the new one.
    /// </summary>
    static JugadorMov J => j ? j : (j = Object.FindObjectOfType<JugadorMov>());
    static SistemaCombo C => J.combo;
    static GameManager M => Object.FindObjectOfType<GameManager>();
    /// <summary>
    /// GameObject.Find only returns active objects, so an enemy hidden during a grab must already
    /// be held in a variable, as the grab test does.
    /// </summary>
    static EnemyAI E(int i) => GameObject.Find("Enemigo" + i).GetComponent<EnemyAI>();
    /// <summary>
    /// Counts active Transforms with exactly this name, which is how spawned clones such as effects
    /// are counted.
    /// </summary>
    static int N(string n) => Object.FindObjectsOfType<Transform>().Count(t => t.name == n);
    /// <summary>
    /// Taps a key: it is held for n frames, then released with one more frame so the release is
    /// seen before the next step.
    /// </summary>
    static void K(KeyCode k, int n = 1) { Input.Press(k); Host.Frames(n); Input.Release(k); Host.Frame(); }

    /// <summary>
    /// quietos clears Moverse on both enemies so their chasing does not undo the positions the
    /// tests set; the five frames let the scene's startup run before any assertion.
    /// </summary>
    static void Nivel(bool quietos = true)
    {
        Ayuda.Nuevo(1);
        Host.SceneLoader = Escenas.Cargar;
        Escenas.Nivel();
        if (quietos) { E(1).Moverse = false; E(2).Moverse = false; }
        Host.Frames(5);
    }

    [Fact]
    public void CorreSaltaYAterriza()
    {
        Nivel();
        Assert.True(J.EnPiso);
        // Three held frames are enough to reach the full run speed of 13 either way, and moving
        // left sets Volteo.
        Input.Press(RightArrow); Host.Frames(3);
        Assert.Equal(13, J.rb.velocity.x);
        Input.Release(RightArrow); Input.Press(LeftArrow); Host.Frames(3);
        Assert.Equal(-13, J.rb.velocity.x);
        Assert.True(J.Volteo);
        Input.Release(LeftArrow); Host.Frames(2);
        // The landing effects are counted before the jump so that this landing must add exactly
        // one.
        int efectos = N("Aterrizaje(Clone)");
        Input.Press(UpArrow); Host.Frames(6);
        Assert.True(J.isJumping);
        float y = J.transform.position.y;
        Assert.True(y > 0.5f, "y " + y);
        Input.Release(UpArrow); Host.Frame();
        Assert.False(J.isJumping);
        Host.Frames(50);
        Assert.True(J.EnPiso);
        Host.Frames(20);
        Assert.Equal(efectos + 1, N("Aterrizaje(Clone)"));
        // Up just after leaving the ground still jumps; later it does not.
        J.transform.position = new Vector3(0, 4, 0); Host.Frames(3);
        Assert.False(J.EnPiso);
        Input.Press(UpArrow); Host.Frames(3);
        // Three frames after leaving y 4 are still within the window, so Up gives an upward speed
        // above 10.
        Assert.True(J.rb.velocity.y > 10);
        Input.Release(UpArrow);
        // Fifteen frames of falling from y 9 at rest put the player past that window, so Up leaves
        // the speed negative.
        J.transform.position = new Vector3(0, 9, 0); J.rb.velocity = Vector2.zero; Host.Frames(15);
        Input.Press(UpArrow); Host.Frames(3);
        Assert.True(J.rb.velocity.y < 0);
    }

    /// <summary>
    /// Shortcut to the player's animator; the tests read its currentState.
    /// </summary>
    static Animator A => J.anim;

    [Fact]
    public void GolpesYCombosDañanALosEnemigos()
    {
        Nivel();
        // Typed as in the start program: the punch's clip switches the hitbox on; facing left it pushes left.
        var e = E(1);
        e.transform.position = new Vector3(-1.2f, 0, 0); Host.Frames(2);
        // The line is passed to Program.Ejecutar through MenuTests.E. One hit on the enemy at x
        // -1.2 takes Vida from 70 to 60 and counts 10 damage dealt.
        MenuTests.E("LeftArrow+Z 1", "8");
        Assert.Equal(60, e.Vida);
        Assert.True(e.rb.velocity.x < -1);
        Assert.Equal(10, M.DañoTotalHecho);
        Assert.Equal(2, N("EfectoGolpe(Clone)")); // the hit and the blood
        // Its cooldown holds the next attack; the first punch opens a window where Z chains the second.
        Host.Frames(40);
        // The enemy is put back 1.2 units left of the player and stopped before each hit, because
        // every hit knocks it away.
        void Junto() { e.transform.position = J.transform.position - new Vector3(1.2f, 0, 0); e.rb.velocity = Vector2.zero; }
        Junto();
        K(Z); Host.Frames(2);
        K(Z);
        // The second tap comes while the first punch still plays, so either of the two first-punch
        // states may be current.
        Assert.Contains(A.currentState, new[] { "0 AtaquePuño1", "0_1 AtaquePuño-1" });
        Host.Frames(4);
        // Only the first punch has landed so far: 60 to 50.
        Assert.Equal(50, e.Vida);
        Junto();
        // Z inside the window chains the second punch, which deals another 10: 50 to 40.
        K(Z);
        Assert.Equal("2 AtaquePuño2", A.currentState);
        Host.Frames(10);
        Assert.Equal(40, e.Vida);
        Host.Frames(30);
        // Down with Z chooses the uppercut, a held side arrow the side attack, and being in the
        // air the air hook; the 30 frames between attacks let each cooldown pass.
        Input.Press(DownArrow); K(Z); Input.Release(DownArrow);
        Assert.Equal("4 Upercut", A.currentState);
        Host.Frames(30);
        Input.Press(RightArrow); Host.Frames(2); K(Z); Input.Release(RightArrow);
        Assert.Equal("1 Lateral1", A.currentState);
        Host.Frames(30);
        // Placed at height 4, the player is airborne two frames later.
        J.transform.position = new Vector3(0, 4, 0); Host.Frames(2);
        K(Z);
        Assert.Equal("5 GanchoAire", A.currentState);

        Host.Frames(60);
        e = E(2);
        e.transform.position = new Vector3(J.transform.position.x + 1.2f, 0, 0); e.rb.velocity = Vector2.zero;
        // With Vida 5, one 10-damage punch kills, which counts one defeat and lowers the startup's
        // MaximosDerrotar quota by one.
        e.Vida = 5;
        int cuota = Object.FindObjectOfType<NivelStartup>().MaximosDerrotar;
        Host.Frames(2); K(Z); Host.Frames(10);
        Assert.Equal(1, M.EnemigosDerrotados);
        Assert.Equal(cuota - 1, Object.FindObjectOfType<NivelStartup>().MaximosDerrotar);
        // The body still exists 280 frames after the kill and is gone 30 frames later.
        Host.Frames(280);
        Assert.True(e);
        Host.Frames(30);
        Assert.False(e);
        int puntos = M.PuntajeActual;
        E(1).MATAR();
        // MATAR on the other enemy adds 5 to the score.
        Assert.Equal(puntos + 5, M.PuntajeActual);
    }

    /// <summary>
    /// Takes the first direct child with this name; First throws if there is none.
    /// </summary>
    static GameObject Hijo(Component c, string n) => c.transform.Cast<Transform>().First(t => t.name == n).gameObject;
    static SaludJugador S => J.GetComponent<SaludJugador>();
    /// <summary>
    /// Makes a GameObject named after T at (x, y) with a square trigger box of side lado, then adds
    /// T so it can react to colliders that overlap it.
    /// </summary>
    static T Pon<T>(float x, float y = 0, float lado = 1) where T : Component
    {
        var g = new GameObject(typeof(T).Name);
        g.transform.position = new Vector3(x, y, 0);
        var c = g.AddComponent<BoxCollider2D>();
        c.isTrigger = true;
        c.size = new Vector2(lado, lado);
        return g.AddComponent<T>();
    }

    [Fact]
    public void EnemigosPersiguenSaltanYAtacan()
    {
        // Nivel(false) leaves both enemies free to move.
        Nivel(false);
        var e = E(1);
        Host.Frames(30);
        // After 30 frames Enemigo1 has walked left toward the player without turning; with the
        // player moved to x 16 it turns 180 degrees and walks right.
        Assert.True(e.transform.position.x < 7.5f && e.rb.velocity.x < -1);
        Assert.Equal(0, e.transform.localRotation.eulerAngles.y);
        J.transform.position = new Vector3(16, 0, 0); Host.Frames(30);
        Assert.Equal(180, e.transform.localRotation.eulerAngles.y);
        Assert.True(e.rb.velocity.x > 1);
        // Within 3 units it waits EsperaAntesPegar (1 s), then attacks: the clip stops it, switches its hitbox on
        // for a moment and lets it move again.
        J.transform.position = Vector3.zero;
        e.transform.position = new Vector3(1.5f, 0, 0); e.rb.velocity = Vector2.zero;
        // At 40 frames there is no attack yet; by 70 Golpe1 has played, and its hit takes the
        // player from 100 to 90.
        Host.Frames(40);
        Assert.DoesNotContain("Golpe1", e.anim.played);
        Host.Frames(30);
        Assert.Contains("Golpe1", e.anim.played);
        Assert.False(e.Moverse);
        Host.Frames(20);
        Assert.Equal(90, S.Actual);
        // When its clip ends it does not attack at once: the delay starts again, then it attacks again.
        Host.Frames(20);
        // Twenty frames after the clip only one attack has played, and the second comes within 80
        // more.
        Assert.Equal(1, e.anim.played.Count(n => n == "Golpe1"));
        Host.Frames(80);
        Assert.Equal(2, e.anim.played.Count(n => n == "Golpe1"));

        E(2).Moverse = false; E(2).transform.position = new Vector3(12, 0, 0); E(2).rb.velocity = Vector2.zero;
        // A 6-unit JumpAI zone is centred on the stopped Enemigo2 at x 12; a mask value of 1
        // selects layer 0 only.
        var zona = Pon<JumpAI>(12, 0, 6);
        zona.SaltoPotencia = 10; zona.SaltoEnX = -3; zona.EnemigMask = new LayerMask { value = 1 };
        Host.Frames(30);
        Assert.DoesNotContain("Salto", E(2).anim.played);
        // The jump comes only between 30 and 90 frames, with a leftward speed from SaltoEnX -3.
        Host.Frames(60);
        Assert.Contains("Salto", E(2).anim.played);
        Assert.True(E(2).rb.velocity.x < 0);
        // With PararEnTrigger two enemies in the zone stop; one that walks out moves again.
        var alto = Pon<JumpAI>(-30); alto.transform.localScale = new Vector3(6, 6, 1); alto.gameObject.layer = 2;
        (alto.PararEnTrigger, alto.JugadorEnArea, alto.EnemigMask) = (true, 0, new LayerMask { value = 1 });
        // The zone at x -30, scaled to 6, covers both enemies placed at -31 and -29.
        E(1).transform.position = new Vector3(-31, 0, 0); E(2).transform.position = new Vector3(-29, 0, 0);
        E(1).Moverse = E(2).Moverse = true;
        Host.Frames(10);
        Assert.False(E(1).Moverse || E(2).Moverse);
        E(2).transform.position = new Vector3(-40, 0, 0); Host.Frames(2);
        Assert.True(E(2).Moverse);
        Assert.False(E(1).Moverse);
        // Enemigo1 is set moving again so that the dead-player part starts from a chasing enemy.
        E(1).Moverse = true;

        // With the player dead, enemies come near the body and stop.
        S.MuertePersonalizada = true; S.Actual = 0;
        // Started 9 units right of the body, after 240 frames it rests between 3.5 and 4.5 units
        // away with a speed within 0.5 of zero.
        e.transform.position = J.transform.position + new Vector3(9, 0, 0);
        Host.Frames(240);
        Assert.InRange(e.transform.position.x - J.transform.position.x, 3.5f, 4.5f);
        Assert.InRange(e.rb.velocity.x, -0.5f, 0.5f);
    }

    /// <summary>
    /// Shows whether the level's save file exists in Ayuda.Datos yet.
    /// </summary>
    static bool Guardado => System.IO.File.Exists(Ayuda.Datos + "ChangedParodia.Teff");

    [Fact]
    public void HeridoConPocaVidaMuereYLaEscenaSeRecarga()
    {
        Nivel();
        // A 30-point hit takes health from 100 to 70, fills the bar to 0.7 and turns off the
        // player's control while the hit lasts.
        S.DarDaño(30, 0.5f, "Hit1"); Host.Frame();
        Assert.Equal(70, S.Actual);
        Assert.Equal(0.7f, S.BarraVida.fillAmount, 3);
        Assert.False(J.enabled);
        Assert.Equal(30, M.DañoTotalRecibido);
        Assert.False(S.HPBajaUI.activeSelf);
        // Another 55 leaves 15, low enough to show the low-health UI and bring the red borders
        // almost fully in.
        S.DarDaño(55, 0.5f, "Hit1"); Host.Frames(30);
        Assert.True(S.HPBajaUI.activeSelf);
        Assert.True(M.BordesRojos.alpha > 0.9f);
        S.MuertePersonalizada = false;
        // With the custom death off, a 20-point hit takes health from 15 below zero; the cover
        // shows first, and only 300 frames later the save is written and the reload restores 100
        // health with one restart counted.
        S.DarDaño(20, 0.5f, "Hit1"); Host.Frames(90);
        Assert.True(M.Cubrir);
        Assert.False(Guardado);
        Host.Frames(300);
        Assert.True(Guardado);
        Assert.Equal(100, S.Actual);
        Assert.Equal(1, M.ReiniciosTotales);
    }

    [Fact]
    public void MuertePersonalizadaSeReiniciaManteniendoZ()
    {
        Nivel();
        S.MuertePersonalizada = true; S.DeadAnim = "Muerte2";
        // A 120-point hit with MuertePersonalizada on plays the DeadAnim clip, Muerte2, instead of
        // reloading.
        S.DarDaño(120, 0.5f, "Hit1"); Host.Frames(2);
        Assert.Equal("Muerte2", A.currentState);
        // A hit on the body runs the death only once: it is not thrown again.
        Host.Frames(60);
        S.DarDaño(10, 0.5f, "Hit1");
        // The later hit leaves the body's horizontal speed within 1 of zero.
        Assert.InRange(S.rb.velocity.x, -1, 1);
        Assert.True(M.KeyParaReset.activeSelf);
        // Held for 30 frames, Z fills CargaReseteo to between 3 and 4; one frame after release it
        // is back to 0, so only an unbroken hold of 70 frames restarts.
        Input.Press(Z); Host.Frames(30); Input.Release(Z);
        Assert.True(M.Reseteando.activeSelf);
        Assert.InRange(M.CargaReseteo.value, 3, 4);
        Host.Frame();
        Assert.Equal(0, M.CargaReseteo.value);
        Assert.True(M.KeyParaReset.activeSelf);
        Input.Press(Z); Host.Frames(70); Input.Release(Z);
        Assert.True(M.Cubrir);
        Host.Frames(360);
        Assert.Equal(100, S.Actual);
        Assert.Equal(1, M.ReiniciosTotales);
        // Held to the end while alive, Z restarts too.
        M.ResetearElJuegoTecla = true;
        Input.Press(Z); Host.Frames(70); Input.Release(Z);
        Host.Frames(360);
        Assert.Equal(2, M.ReiniciosTotales);
    }

    [Fact]
    public void BotiquinCuraHastaElMaximo()
    {
        Nivel();
        S.Actual = 80;
        var hp = Object.FindObjectOfType<HPJugador>();
        // Touching the kit at 80 health heals to the 100 cap, destroys the kit and spawns one
        // Curacion effect.
        J.transform.position = hp.transform.position; Host.Frames(2);
        Assert.Equal(100, S.Actual);
        Assert.False(hp);
        Assert.Equal(1, N("Curacion(Clone)"));
        J.transform.position = Vector3.zero; Host.Frames(2);
        // Healed from under a quarter to under a third, the screen stops shaking and the red borders fade.
        var juego = GameObject.Find("Gamepla").transform; var origen = juego.localPosition;
        // At 20 of 100, under a quarter, the shake moves Gamepla off its start; a 10-point kit
        // brings health to 30, under a third, and after 60 frames the position is back.
        S.Actual = 20; Host.Frames(30);
        Assert.NotEqual(origen, juego.localPosition);
        var poco = Pon<HPJugador>(0); poco.Valor = 10; poco.Efecto = new GameObject("Efecto"); Host.Frames(60);
        Assert.Equal(30, S.Actual);
        Assert.Equal(origen, juego.localPosition);
        Assert.True(M.BordesRojos.alpha < 0.05f);
        S.Actual = 100;
        // Full or dead, the pickup stays.
        var lleno = Pon<HPJugador>(0); Host.Frames(2);
        Assert.True(lleno);
        S.Actual = 0;
        // The player is moved to x 3 before the kit is made there, so the kit touches a body with
        // 0 health.
        J.transform.position = new Vector3(3, 0, 0);
        var muerto = Pon<HPJugador>(3); Host.Frames(2);
        Assert.True(muerto);
        Assert.Equal(0, S.Actual);
    }

    // A hitbox switched on for a moment, as an attack clip does.
    static void Pulso(GameObject g) { g.SetActive(true); Host.Frames(2); g.SetActive(false); Host.Frames(2); }

    // A grab box as the grab clips switch it on: the player's on Jugador, an enemy's on the enemy.
    static GrabbingHitBox Agarre(Component padre, string objetivo, float x = 1)
    {
        var g = new GameObject("Agarre");
        // The box is created inactive so it touches nothing until Pulso switches it on; x sets its
        // local offset from the parent.
        g.SetActive(false);
        g.transform.parent = padre.transform;
        g.transform.localPosition = new Vector3(x, 0, 0);
        g.AddComponent<BoxCollider2D>().isTrigger = true;
        var a = g.AddComponent<GrabbingHitBox>();
        a.Objetivo = objetivo;
        return a;
    }

    [Fact]
    public void AgarraGolpeaYLanzaAUnEnemigo()
    {
        Nivel();
        var e = E(1);
        // Enemigo1 is put 1.2 units right of the player, within reach of X.
        e.transform.position = new Vector3(1.2f, 0, 0);
        // Traps can't be grabbed.
        e.EsUnaTrampa = true;
        // X plays the grab clip, but a trap leaves C.AI empty.
        K(X); Host.Frames(30);
        Assert.Equal("G_Colin_Start_Grab", A.currentState);
        Assert.Null(C.AI);
        e.EsUnaTrampa = false;
        // Twenty frames later the enemy is held in C.AI and hidden, and the player's movement is
        // switched off.
        K(X); Host.Frames(20);
        Assert.Equal(e, C.AI);
        Assert.False(e.gameObject.activeSelf);
        Assert.False(J.enabled);
        // DAÑAR_ENEMIGO(5) takes Vida from 70 to 65.
        C.DAÑAR_ENEMIGO(5);
        Assert.Equal(65, e.Vida);
        Assert.Equal(5, M.DañoTotalHecho);
        // A tap just after grabbing does not throw; after 80 frames X throws the enemy up and to
        // the right for 2 more damage, 65 to 63.
        K(X);
        Assert.Equal(e, C.AI);
        Host.Frames(80);
        K(X);
        Assert.Null(C.AI);
        Assert.True(e.gameObject.activeSelf);
        Assert.Equal(63, e.Vida);
        Assert.True(e.rb.velocity.y > 5 && e.rb.velocity.x > 1);
        // Held to the end of the timer, it is let go on its own.
        Host.Frames(60);
        e.transform.position = new Vector3(1.2f, 0, 0);
        K(X); Host.Frames(20);
        Assert.Equal(e, C.AI);
        // Holding for 180 frames lets the grab timer run out.
        Host.Frames(180);
        Assert.Null(C.AI);
        Assert.True(e.gameObject.activeSelf);
    }

    /// <summary>
    /// Gives the enemy what its grab on the player needs: a HittSkill on its HitPanelSkill object
    /// with a pivot, a bar and a resistance slider, a VidaEemigo, and an inactive grab box at local
    /// x -1 aimed at Player.
    /// </summary>
    static HittSkill Panel(EnemyAI e)
    {
        var p = e.HitPanelSkill.AddComponent<HittSkill>();
        p.pivot = new GameObject("Pivot").transform;
        p.Barra = new GameObject("Barra").AddComponent<UnityEngine.UI.Image>();
        p.ResisSlider = new GameObject("Resistencia").AddComponent<UnityEngine.UI.Slider>();
        p.Camara = S.Camara;
        var v = e.gameObject.AddComponent<VidaEemigo>();
        v.AI = e;
        var caja = Agarre(e, "Player", -1);
        caja.AI = e; caja.EsEnemigo = true; caja.GrabBoxHolder = v;
        return p;
    }

    static void Agarrar(EnemyAI e)
    {
        // The enemy is placed 1.5 units right of the player, and its grab box is pulsed once.
        e.transform.position = J.transform.position + new Vector3(1.5f, 0, 0);
        var caja = Hijo(e, "Agarre");
        Pulso(caja);
    }

    [Fact]
    public void ElEnemigoAgarraYElJugadorSeZafaOMuere()
    {
        Nivel();
        var e = E(1);
        var p = Panel(e);
        Host.Frame();
        Agarrar(e);
        // The grab hides the player and shows the escape panel.
        Assert.False(J.gameObject.activeSelf);
        Assert.True(p.gameObject.activeSelf);
        Assert.True(e.anim.GetBool("Agarre"));
        // Eight left-right tap pairs are enough to escape, and the player comes back at the
        // enemy's x.
        for (int i = 0; i < 8; i++) { K(LeftArrow); K(RightArrow); }
        Assert.True(J.gameObject.activeSelf);
        Assert.False(p.gameObject.activeSelf);
        Assert.Equal(e.transform.position.x, J.transform.position.x, 1);
        // Made active by anything else during the grab, the player gets the camera back.
        Host.Frames(60);
        Agarrar(e);
        J.gameObject.SetActive(true); Host.Frame();
        Assert.False(p.gameObject.activeSelf);
        Assert.Same(J.gameObject, S.Camara.player);

        // Left to drain, the next grab clip event ends it.
        Host.Frames(60);
        Agarrar(e);
        Host.Frames(60);
        // Sixty frames of the grab drain health below zero without ending it; DañarJugadorLatex
        // then plays GrabbedDeath, and the restart key shows one frame later.
        Assert.True(S.Actual < 0);
        Hijo(e, "Agarre").GetComponent<GrabbingHitBox>().GrabBoxHolder.DañarJugadorLatex(10);
        Assert.Equal("GrabbedDeath", e.anim.currentState);
        Host.Frame();
        Assert.True(M.KeyParaReset.activeSelf);
    }

    static ItemHitbox tubo;
    /// <summary>
    /// Cached like j and looked up again once destroyed.
    /// </summary>
    static ItemHitbox Tubo => tubo ? tubo : (tubo = Object.FindObjectOfType<ItemHitbox>());

    static void Equipar()
    {
        // Stands one unit left of the item, then taps X to pick it up.
        J.transform.position = Tubo.transform.position - new Vector3(1, 0, 0);
        Host.Frames(2);
        K(X);
    }

    [Fact]
    public void TransfurAlLlenarLaBarraDeColocarse()
    {
        Nivel();
        Equipar();
        Assert.Equal(Tubo, C.ObjetoItem);
        // Released after 20 frames, the bar drops to 0 and its panel hides, so V must be held.
        Input.Press(V); Host.Frames(20); Input.Release(V); Host.Frame();
        Assert.Equal(0, C.ColocandoseBarra.value);
        Assert.False(C.ColocandosePanel.activeSelf);
        E(1).transform.position = J.transform.position + new Vector3(3, 0, 0);
        // Held for 65 frames the bar fills: the camera follows Transfur(Clone), Salida is gone and
        // every enemy has PLAYERCONVERTIDO set; ten frames later Enemigo1, 3 units right, moves
        // right faster than 2.
        Input.Press(V); Host.Frames(65);
        Assert.True(C.CONVERTIDO);
        Assert.False(C.enabled);
        Assert.Equal("Transfur(Clone)", S.Camara.player.name);
        Assert.False(GameObject.Find("Salida"));
        Assert.All(Object.FindObjectsOfType<EnemyAI>(), e => Assert.True(e.PLAYERCONVERTIDO));
        Host.Frames(10);
        Assert.True(E(1).rb.velocity.x > 2);
        // The form's clip ends in the game over, and holding Z restarts the level.
        Input.Release(V); Host.Frames(90);
        Assert.Equal(0, S.Actual);
        Assert.True(M.KeyParaReset.activeSelf);
        Input.Press(Z); Host.Frames(70); Input.Release(Z);
        Host.Frames(360);
        Assert.Equal(100, S.Actual);
        Assert.Equal(1, M.ReiniciosTotales);
    }

    [Fact]
    public void AgarradoMientrasSeColocaTerminaEnTransfur()
    {
        Nivel();
        Panel(E(1));
        // With PuedeColocarse and TransNmbBlancoCono set, a grab during the fill ends in that
        // transfur clip on the enemy.
        Tubo.PuedeColocarse = true; Tubo.TransNmbBlancoCono = "Transfur_Tubo";
        Equipar();
        Input.Press(V); Host.Frames(10);
        // Ten frames into the fill, the grab sets health straight to 0.
        Agarrar(E(1));
        Assert.Equal(0, S.Actual);
        Assert.False(J.gameObject.activeSelf);
        Assert.Equal("Transfur_Tubo", E(1).anim.currentState);
        Host.Frame();
        Assert.True(M.KeyParaReset.activeSelf);
    }

    [Fact]
    public void ObjetoSeEquipaSueltaYLanza()
    {
        Nivel();
        J.transform.position = Tubo.transform.position - new Vector3(1, 0, 0); Host.Frames(2);
        // Near the item its prompt shows; X hides the item under the player and cuts the speed
        // from 13 to 13/2.4, about 5.417.
        Assert.True(Tubo.Control.activeSelf);
        K(X);
        Assert.False(Tubo.gameObject.activeSelf);
        Assert.Equal(J.transform, Tubo.transform.parent);
        Assert.Equal(13 / 2.4f, J.OrVelocidad, 3);
        Host.Frames(40);
        // C puts it back under Fase1, throws it upward and restores the speed of 13.
        K(KeyCode.C);
        Assert.True(Tubo.gameObject.activeSelf);
        Assert.Equal("Fase1", Tubo.transform.parent.name);
        Assert.True(Tubo.GetComponent<Rigidbody2D>().velocity.y > 0);
        Assert.Equal(13, J.OrVelocidad);
        Host.Frames(60);

        Equipar(); Host.Frames(40);
        Assert.True(C.ObjetoView.activeSelf);
        var e = E(1);
        // The enemy is put 4 units away on the side the player faces.
        e.transform.position = J.transform.position + new Vector3(J.Volteo ? -4 : 4, 0, 0);
        Tubo.PuedeClavarse = true;
        // The seed fixes the random outcome that the 70 total below depends on.
        Random.InitState(1);
        // Held for 30 frames, F charges to between 7 and 8, and that same value becomes the item's
        // hit damage.
        Input.Press(KeyCode.F); Host.Frames(30); Input.Release(KeyCode.F); Host.Frame();
        Assert.Equal("Colin_Item_Throw", A.currentState);
        float carga = C.CargaFuerzaItem.value;
        Assert.InRange(carga, 7, 8);
        // The clip lets it go.
        Host.Frames(10);
        Assert.Equal(1, M.ObjetosLanzados);
        Assert.Equal(carga, Tubo.hitBox.daño);
        Assert.False(C.Lanzando);
        Host.Frames(20);
        // The charge as damage, then (with this seed) a gore kill for the rest of its life: 70 in all.
        Assert.Equal(70, M.DañoTotalHecho);
        Assert.True(e.GoreKill);
        // Friction brings it to rest, and it can be picked up again.
        Host.Frames(420);
        Assert.False(Tubo.Lanzado);
        Equipar();
        Assert.Equal(Tubo, C.ObjetoItem);
    }

    [Fact]
    public void ObjetoPegableGolpeaSeGastaYSeActiva()
    {
        Nivel();
        // With SePuedePegar, Special and one use, V plays the activation clip, which spawns copies
        // of Instancier.
        Tubo.SePuedePegar = true; Tubo.Special = true; Tubo.Usos = 1;
        Tubo.Instancier = new GameObject("Disparo");
        Equipar(); Host.Frames(40);
        K(V);
        Assert.Equal("Colin_Activation_Item", A.currentState);
        // The spawn event is called twice, but the single use allows one Disparo, and the counter
        // shows [0].
        C.INSTANCE_ITEM_NOW();
        C.INSTANCE_ITEM_NOW();
        Assert.Equal(1, N("Disparo(Clone)"));
        Assert.Equal("[0]", C.UsosObj.text);
        Host.Frames(40);
        K(Z);
        Assert.Equal("6 Melee_1", A.currentState);
        var e = E(1);
        e.transform.position = J.transform.position + new Vector3(1.2f, 0, 0);
        var caja = C.Hitboxes[0];
        // Hitbox 0 is fixed at 40 damage; the first pulse leaves the item at 30, the second breaks
        // it, empties the hands and leaves it active in the world.
        caja.DañoMin = caja.DañoMax = 40;
        Pulso(caja.gameObject);
        Assert.Equal(30, Tubo.VidaObjeto);
        Pulso(caja.gameObject);
        Assert.Equal(1, M.ArmasDeManoRotas);
        Assert.Null(C.ObjetoItem);
        Assert.True(Tubo.gameObject.activeSelf);
        // Dropping with empty hands does nothing.
        C.Soltar_Item();
        Assert.Equal("Idle", A.currentState);
    }
}
