using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.KeyCode;

// Player movement, combat, items and grabs in the start program's level scene (Escenas.Nivel).
public class JugadorTests
{
    static JugadorMov J => Object.FindObjectOfType<JugadorMov>();
    static SistemaCombo C => J.combo;
    static GameManager M => Object.FindObjectOfType<GameManager>();
    static EnemyAI E(int i) => GameObject.Find("Enemigo" + i).GetComponent<EnemyAI>();
    static int N(string n) => Object.FindObjectsOfType<Transform>().Count(t => t.name == n);
    static void K(KeyCode k, int n = 1) { Input.Press(k); Host.Frames(n); Input.Release(k); Host.Frame(); }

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
        Input.Press(RightArrow); Host.Frames(3);
        Assert.Equal(13, J.rb.velocity.x);
        Input.Release(RightArrow); Input.Press(LeftArrow); Host.Frames(3);
        Assert.Equal(-13, J.rb.velocity.x);
        Assert.True(J.Volteo);
        Input.Release(LeftArrow); Host.Frames(2);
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
        Assert.True(J.rb.velocity.y > 10);
        Input.Release(UpArrow);
        J.transform.position = new Vector3(0, 9, 0); J.rb.velocity = Vector2.zero; Host.Frames(15);
        Input.Press(UpArrow); Host.Frames(3);
        Assert.True(J.rb.velocity.y < 0);
    }

    static Animator A => J.anim;

    [Fact]
    public void GolpesYCombosDañanALosEnemigos()
    {
        Nivel();
        K(Z);
        Assert.Contains(A.currentState, new[] { "0 AtaquePuño1", "0_1 AtaquePuño-1" });
        Input.Press(DownArrow); K(Z); Input.Release(DownArrow);
        Assert.Equal("4 Upercut", A.currentState);
        Input.Press(RightArrow); Host.Frames(2); K(Z); Input.Release(RightArrow);
        Assert.Equal("1 Lateral1", A.currentState);
        J.transform.position = new Vector3(0, 4, 0); Host.Frames(2);
        K(Z);
        Assert.Equal("5 GanchoAire", A.currentState);
        Host.Frames(60);
        // The clip sets the cooldown: Z does nothing until MasCombos opens the window.
        C.DarTiempoCorrutina(0.5f); C.DarNombreCombo("2 AtaquePuño2");
        K(Z);
        Assert.Equal("5 GanchoAire", A.currentState);
        C.MasCombos(1);
        K(Z);
        Assert.Equal("2 AtaquePuño2", A.currentState);

        Host.Frames(60);
        var e = E(1);
        e.transform.position = new Vector3(J.transform.position.x + 1.2f, 0, 0);
        Host.Frames(2);
        var caja = C.Hitboxes[0].gameObject;
        caja.SetActive(true); Host.Frames(2);
        Assert.Equal(60, e.Vida);
        Assert.True(e.rb.velocity.x > 0);
        Assert.Equal(10, M.DañoTotalHecho);
        Assert.Equal(2, N("EfectoGolpe(Clone)")); // the hit and the blood
        caja.SetActive(false);
        e.Vida = 5;
        int cuota = Object.FindObjectOfType<NivelStartup>().MaximosDerrotar;
        Host.Frames(2); caja.SetActive(true); Host.Frames(2);
        Assert.Equal(1, M.EnemigosDerrotados);
        Assert.Equal(cuota - 1, Object.FindObjectOfType<NivelStartup>().MaximosDerrotar);
        Host.Frames(280);
        Assert.True(e);
        Host.Frames(30);
        Assert.False(e);
        int puntos = M.PuntajeActual;
        E(2).MATAR();
        Assert.Equal(puntos + 5, M.PuntajeActual);
    }
}
