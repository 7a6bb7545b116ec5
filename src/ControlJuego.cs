using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
/// <summary>
/// Per-scene holder of the options widgets, the audio mixers and the progress and statistics
/// loaded from the save file; GameManager and the save system read and write it.
/// </summary>
public class ControlJuego : MonoBehaviour
{
    [Header("Opciones")]
    public Toggle EfectosVisuales;
    public Toggle Particulas;
    public Slider SFX;
    public Slider Musica;
    public Gore tipoGor;
    public GameManager manager;
    public bool EfV = true;
    public bool PArtil = true;
    public bool Hardcore;
    public bool PantallaCompleta;
    public AudioMixer mus;
    public AudioMixer _sfX;
    [Header("Progreso y estadisticas")]
    public int PuroMolesto;
    public int UltimaFase;
    public int UltimaEscena;
    public int Puntaje;
    public int EnemigosDerrotados;
    public int ReiniciosTotales;
    public int ArmasDeManoRotas;
    public int CamarasDestruidas;
    public int ObjetosLanzados;
    public float DañoTotalHecho;
    public float DañoTotalRecibido;
    public float TiempoDeJuego;

    private void Awake()
    {
        // With no save file the defaults above stay: visual effects and particles on.
        SavePlayerOptions data = SaveSystem.CargarOpciones();
        if (data != null)
        {
            EfV = data.EfV;
            PArtil = data.PArtil;
            Hardcore = data.Hardcore;
            PantallaCompleta = data.PantallaCompleta;
            PuroMolesto = data.PuroMolesto;
            UltimaFase = data.UltimaFase;
            UltimaEscena = data.UltimaEscena;
            Puntaje = data.Puntaje;
            EnemigosDerrotados = data.EnemigosDerrotados;
            ReiniciosTotales = data.ReiniciosTotales;
            ArmasDeManoRotas = data.ArmasDeManoRotas;
            CamarasDestruidas = data.CamarasDestruidas;
            ObjetosLanzados = data.ObjetosLanzados;
            DañoTotalHecho = data.DañoTotalHecho;
            DañoTotalRecibido = data.DañoTotalRecibido;
            TiempoDeJuego = data.TiempoDeJuego;
        }
    }

    /// <summary>
    /// Shrinks a UI panel and then hides it. Unscaled time, since it runs from the pause menu.
    /// </summary>
    public IEnumerator Decreser(GameObject obj)
    {
        while (obj.transform.localScale.x > 0.05f)
        {
            obj.transform.localScale = Vector3.Lerp(obj.transform.localScale, Vector3.zero, 10 * Time.unscaledDeltaTime);
            yield return null;
        }
        obj.SetActive(false);
        obj.transform.localScale = Vector3.one;
    }
}
