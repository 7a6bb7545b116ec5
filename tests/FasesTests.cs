using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Level phases and the exit, escape mode, wave mode and the spawners, on the start program's level scene.
public class FasesTests
{
    static T Get<T>(string n) => GameObject.Find(n).GetComponent<T>();

    // The start program's level as scene `escena`; with `dos`, a copy of Fase1 is the inactive second phase.
    static GameManager Nivel(int escena, bool dos = true)
    {
        Escenas.Nivel();
        var m = Object.FindObjectOfType<GameManager>();
        if (dos)
        {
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
        var m = Nivel(2, false);
        var f = m.Fases[0];
        f.PosicionInicial.localPosition = new Vector3(-3, 0, 0);
        m.PlayerHP.Actual = 30;
        Host.Frame();
        Assert.Equal(new Vector3(-3, 0, 0), m.PlayerHP.transform.localPosition);
        Assert.Equal(100, m.PlayerHP.Actual);
        Assert.Equal(1, f.MaximosDerrotar);
        Assert.Equal(2, f.TotalCount);
        f.MOSTRAR_FALTANTES();
        Assert.Equal("Derrota <color=orange>1</color> Enemigo Más", f.MensajeUI.text);
        Assert.True(f.MensajeContinuar.activeSelf);
        Host.Frames(130);
        Assert.False(f.MensajeContinuar.activeSelf);
        var e = Object.FindObjectsOfType<EnemyAI>();
        e[0].DarDaño(100, 1, "Hit1");
        Host.Frame();
        Assert.True(f.PUEDE_PASAR);
        Assert.Equal(1, f.TotalCount);
        Assert.True(m.PlayBatalla);
        e[1].DarDaño(100, 1, "Hit1");
        Host.Frame();
        Assert.Equal(0, f.TotalCount);
        Assert.Empty(f.EnemigosDerrotar);
        Assert.False(m.PlayBatalla);
        Host.Frames(60 * 10);
        Assert.True(m.Batalla.volume < 0.1f && m.Ambiente.volume > 0.9f, m.Batalla.volume + " " + m.Ambiente.volume);
    }

    [Fact]
    public void EnHardcoreLaCuotaSigueSusReglas()
    {
        Ayuda.Nuevo(2);
        var m = Nivel(2, false);
        Object.FindObjectOfType<ControlJuego>().Hardcore = true;
        var f = m.Fases[0];
        Host.Frame();
        Assert.Equal(200, m.PlayerHP.Actual);
        Assert.Equal(2, f.MaximosDerrotar);
        Assert.Equal(2, f.TotalCount);
        f.MOSTRAR_FALTANTES();
        Assert.Equal("Derrota <color=orange>2</color> Enemigos Más", f.MensajeUI.text);

        Ayuda.Nuevo(2);
        m = Nivel(2, false);
        Object.FindObjectOfType<ControlJuego>().Hardcore = true;
        f = m.Fases[0];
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
        Host.SceneLoader = i => { if (i == 2) Nivel(2); };
        var m = Nivel(2);
        foreach (var e in Object.FindObjectsOfType<EnemyAI>()) e.Moverse = false;
        Host.Frame();
        var jug = m.PlayerHP.transform;
        jug.position = new Vector3(30, 0, 0);
        Host.Frames(3);
        var aviso = GameObject.Find("PulsaXContinuar");
        Assert.True(aviso);
        Input.Press(KeyCode.X); Host.Frame(); Input.Release(KeyCode.X);
        Assert.True(m.CubrirFase);
        Assert.False(m.PlayerHP.mov.enabled);
        Host.Frames(61);
        Assert.False(m.Fases[0].gameObject.activeSelf);
        Assert.True(m.Fases[1].gameObject.activeSelf);
        Assert.Equal(1, m.Actual);
        Assert.Equal(Vector3.zero, jug.localPosition);
        Host.Frames(120);
        Assert.True(m.PlayerHP.mov.enabled);
        Assert.False(m.CubrirFase);
        Assert.Equal(1, SaveSystem.CargarOpciones().UltimaFase);

        m.RecargarEscena();
        Host.Frames(2);
        m = Object.FindObjectOfType<GameManager>();
        Assert.Equal(1, m.Actual);
        Assert.False(m.Fases[0].gameObject.activeSelf);
        Assert.True(m.Fases[1].gameObject.activeSelf);

        Host.Reset(2);
        m = Nivel(2, false);
        Host.Frame();
        Assert.Equal(0, m.Actual);
        Assert.True(m.Fases[0].gameObject.activeSelf);
        m.PlayerHP.transform.position = new Vector3(30, 0, 0);
        Host.Frames(3);
        Input.Press(KeyCode.X); Host.Frame(); Input.Release(KeyCode.X);
        Host.Frames(60 * 4 + 5);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(0, SaveSystem.CargarOpciones().UltimaFase);
        Assert.Equal(3, SaveSystem.CargarOpciones().UltimaEscena);
    }
}
