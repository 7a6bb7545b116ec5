/*
 * Fills the end-of-game results screen with counters read from the GameManager, then picks one of
 * four ending panels and tints a gradient image to match. Three inspector flags change the mode.
 * SoloCargarEstats only loads the stats and the saved wave records after a delay. NivelCheck or
 * NivelCheckBoss run Verificar once instead. Both kinds of mode skip ending selection in
 * LateUpdate. Choosing an ending disables the component, so only one panel is ever activated.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Ending_Manager_Game : MonoBehaviour
{
    public GameManager manager;
    public TextMeshProUGUI[] Estadisticas;
    public Image GradientImg;
    public GameObject Neutral;
    public Color NeutralColor;
    public GameObject Bad;
    public Color BadColor;
    public GameObject Pacifista;
    public Color PacifistaColor;
    public GameObject Destructor;
    public Color DestructorColor;
    System.TimeSpan timePlaying;
    [Header("Level guess")]
    public bool SoloCargarEstats;
    public bool NivelCheckBoss;
    public bool NivelCheck;
    public GameObject[] Enemigos;

    [Header("Wave Data")]
    public TextMeshProUGUI[] DatasWave;
    System.TimeSpan DataWaveTime;
    /// <summary>
    /// Runs 0.2 s after Start and only when no enemies were defeated. NivelCheck hides every listed
    /// enemy. NivelCheckBoss, when the manager's Actual is 0, dims the continue panel and starts
    /// ContinuarFase on the manager, so the coroutine belongs to the manager rather than to this
    /// component.
    /// </summary>
    private void Verificar()
    {
        if(NivelCheck == true)
        {
            if(manager.EnemigosDerrotados == 0)
            {
                for (int i = 0; i < Enemigos.Length; i++)
                {
                    Enemigos[i].SetActive(false);
                }
            }
        }
        if (manager.EnemigosDerrotados == 0)
        {
            if (NivelCheckBoss == true)
            {
                if(manager.Actual == 0) //Evitar el mal cursor de level empezando
                {
                    manager.PanelParaContinuar.alpha = 0.8f;
                    manager.StartCoroutine(manager.ContinuarFase());
                }
            }
        }


    }

    /// <summary>
    /// Load data too.
    /// </summary>
    void LoadEstats()
    {

        //Player cargar
        timePlaying = System.TimeSpan.FromSeconds(manager.TiempoDeJuego);
        // The format shows the minutes component, seconds and hundredths, so 125.5 s gives
        // "02:05.50"; hours are dropped, so 3725 s also shows "02:05.00".
        string timeplayingText = timePlaying.ToString("mm':'ss'.'ff");
        Estadisticas[0].text = manager.EnemigosDerrotados.ToString();
        Estadisticas[1].text = manager.ReiniciosTotales.ToString();
        // "00.0" pads to two integer digits with one decimal, so 5 shows as "05.0" and 123.4 stays
        // "123.4".
        Estadisticas[2].text = manager.DañoTotalHecho.ToString("00.0");
        Estadisticas[3].text = manager.DañoTotalRecibido.ToString("00.0");
        Estadisticas[4].text = timeplayingText;
        Estadisticas[5].text = manager.ArmasDeManoRotas.ToString();
        Estadisticas[6].text = manager.CamarasDestruidas.ToString();
        Estadisticas[7].text = manager.ObjetosLanzados.ToString();

        //Cargar level datas saves
        GuardadoOleada oleadaload = SaveSystem.CargarOleadas();

        // When the load yields null, the wave fields keep whatever text they already had.
        if(oleadaload != null)
        {
            //data 0, mejor oleada
            DatasWave[0].text = oleadaload.mejorOleada.ToString();
            //data 1, mejor tiempo
            DataWaveTime = System.TimeSpan.FromSeconds(oleadaload.mejorTiempo);
            string mejorTimplay = DataWaveTime.ToString("mm':'ss'.'ff");
            DatasWave[1].text = mejorTimplay;
            //data 2, mejorpuntaje
            DatasWave[2].text = oleadaload.mejorPuntaje.ToString("000000");
            //data 3, EnemigosTotal derrotados
            DatasWave[3].text = oleadaload.EnemigosDerrotadosTotal.ToString();
        }
        this.enabled = false;
    }
    void Start()
    {
        if (SoloCargarEstats == true)
        {
            // Invoke finds the method by its name string, so renaming LoadEstats or Verificar
            // breaks these calls without a compile error.
            Invoke("LoadEstats", 0.4f);
            return;
        }
        if (NivelCheckBoss == true || NivelCheck == true)
        {
            Invoke("Verificar", 0.2f);
            return;
        }

        //cargar datos de nivel
        //Player cargar
        timePlaying = System.TimeSpan.FromSeconds(manager.TiempoDeJuego);
        // Same stats block as LoadEstats but without the wave records; both copies must change
        // together if a stat is added.
        string timeplayingText = timePlaying.ToString("mm':'ss'.'ff");
        Estadisticas[0].text = manager.EnemigosDerrotados.ToString();
        Estadisticas[1].text = manager.ReiniciosTotales.ToString();
        Estadisticas[2].text = manager.DañoTotalHecho.ToString("00.0");
        Estadisticas[3].text = manager.DañoTotalRecibido.ToString("00.0");
        Estadisticas[4].text = timeplayingText;
        Estadisticas[5].text = manager.ArmasDeManoRotas.ToString();
        Estadisticas[6].text = manager.CamarasDestruidas.ToString();
        Estadisticas[7].text = manager.ObjetosLanzados.ToString();
    }
    void LateUpdate()
    {
        // Start has already filled the stats in the default mode, so the ending chosen here
        // appears alongside them.
        if(NivelCheckBoss == true || NivelCheck == true || SoloCargarEstats == true)
        {
            //no checkear finales en caso de nivel extra
            return;
        }

        //4 endings: Pacifist, Neutral, Destructor y El Malo

        if (manager.PuroMolesto>=3) //El malo
        {
          
            Debug.Log("Bad ending");
            GradientImg.color = BadColor;
            Bad.SetActive(true);
            this.enabled = false;
            return;
        }
        if(manager.PuroMolesto<3)
        {
            if (manager.EnemigosDerrotados == 0) { //El pacifista
                Debug.Log("pacifista");
                GradientImg.color = PacifistaColor;
                Pacifista.SetActive(true);
                this.enabled = false;
                return;
            }
            else if(manager.EnemigosDerrotados!=0 && (manager.CamarasDestruidas < 20 || manager.EnemigosDerrotados < 30)) //Neutro
            {
                Debug.Log("neutral");
                GradientImg.color = NeutralColor;
                Neutral.SetActive(true);
                this.enabled = false;
                return;
            }
            else if (manager.EnemigosDerrotados >= 30 && manager.CamarasDestruidas >= 20)
            {
                Debug.Log("destructor");
                GradientImg.color = DestructorColor;
                Destructor.SetActive(true);
                this.enabled = false;
                return;
            }
        }
    }

  
}
