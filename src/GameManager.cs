/*
 * Runs one game scene. It fades the black cover and the HUD, crossfades the ambient and battle
 * music, and handles pausing, the hold-Z reset, phase progression and the options and statistics
 * menus. Start finds scene objects, fills the resolution dropdown and passes the UI controls to
 * ControlJuego. It then loads the saved phase (only in scenes above 0) before the saved options.
 * Update polls flags that other methods set, such as Cubrir, CubrirFase, Pausa and SlowMotionGame.
 * Scene reloads and phase changes save through SaveSystem before the new scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using TMPro;

/// <summary>
/// Gore levels; the dropdown index is saved as an int, so Normal is 0 and BRUTAL 1.
/// </summary>
public enum Gore { Normal, BRUTAL }
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// When set, Cargar_Fases does not restore a saved phase, Guardar_Fases saves without the phase
    /// flag, and the slow-motion branch of Update changes Time.timeScale.
    /// </summary>
    public WaveModeGameManager m;
    public bool SlowMotionGame;
    public bool Cinematica;

    public SaludJugador PlayerHP;

    public TextMeshProUGUI Puntaje;
    public int PuntajeActual;

    public CanvasGroup AlphaHud;

    public bool Perdiste;

    public CanvasGroup PanelNegro;

    public bool Cubrir;

    [Header("Musicas")]
    public AudioSource Ambiente;
    public AudioSource Batalla;
    /// <summary>
    /// While above zero the battle track is faded in; it counts down only while PlayBatalla is
    /// false, so PlayBatalla holds battle music indefinitely.
    /// </summary>
    public float TiempoEnBatalla;
    public bool PlayBatalla;
    [Header("Niveles")]
    public NivelStartup[] Fases;

    /// <summary>
    /// Index into Fases of the phase that is active; stepping past the end wraps to 0 and advances
    /// EscenaActual.
    /// </summary>
    public int Actual;

    public CanvasGroup PanelParaContinuar;

    /// <summary>
    /// When true, Update fades PanelParaContinuar in; when false it fades it out.
    /// </summary>
    public bool CubrirFase;


    [Header("Modos")]
    public bool ModoHardcore;
    public CanvasGroup BordesRojos;

    public ControlJuego ControlDelJuego;
    [Header("En juego")]
    public Toggle EfectosVisuales;
    public Toggle Particulas;
    public Slider SFX;
    public Slider Musica;
    public Toggle PantallaCompleta;
    public TMP_Dropdown ResolucionDrop;
    public TMP_Dropdown GoreTipoDrop;
    public Gore TipoDeGore;

    public VignetteAndChromaticAberration Vignette;

    public bool Pausa;

    /// <summary>
    /// When false the pause keys are ignored, and Update instead drives Time.timeScale from
    /// SlowMotionGame.
    /// </summary>
    public bool PuedePausar = true;
    public bool PausarJuegoEntero = true;

    public GameObject PausaPanel;

    public LayerMask NormalVista;
    public LayerMask SinParticulas;

    public int EscenaActual;
    public int EscenaEspecificaGo;

    public AudioListener listenFinal;

    public MenuSelectionButtons botones;

    [Header("Modo hardcre")]
    public GameObject[] ObjetosHardcore;

    Resolution[] resolutions;

    public int CurrentResolution;

    [Header("Sange en muro")]
    public SpriteMaskInteraction interaccion;

    [Header("Reinicio Del Juego")]
    public GameObject KeyParaReset;
    public GameObject Reseteando;
    public Slider CargaReseteo;
    public bool ResetearElJuegoTecla;

    [Header("Estadisticas Game")]
    //Estadisticas
    public TextMeshProUGUI DebugEstadisticas;
    //ENEMIGOS DERROTADOS
    public int EnemigosDerrotados;
    //reinicios totales hechos
    public int ReiniciosTotales;
    //daño total hecho a los enemigos
    public float DañoTotalHecho;
    //daño total que ha recibido
    public float DañoTotalRecibido;
    //tiempo de juego
    public float TiempoDeJuego;
    //objetos de mano rotos
    public int ArmasDeManoRotas;
    //camaras 
    public int CamarasDestruidas;
    //Objetos Lanzados
    public int ObjetosLanzados;
    //las huevadas
    public int PuroMolesto;

    /// <summary>
    /// Counts down in Update, so losing focus within the first two seconds only flips Pausa without
    /// calling Pausar.
    /// </summary>
    private float tiempoParapausarAutomaticamente = 2f;
    /// <summary>
    /// Update can call RecargarEscena on every frame until the load happens, so this limits the
    /// restart count to one per scene instance.
    /// </summary>
    bool ReinicioDado;
    System.TimeSpan timePlaying;

    public Idioma IdiomaActual;

    public bool YaEscogiIdioma;

    public LerpPos_Rot_Scl SeleccMus;

    /// <summary>
    /// One-shot flag: the next phase step goes back one instead of forward, then it is cleared.
    /// </summary>
    public bool RestarLvl;
    void Start()
    {

        if(GameObject.Find("HUD"))
        {
            SeleccMus = GameObject.Find("HUD").GetComponent<LerpPos_Rot_Scl>();
        }

        if(FindObjectOfType<WaveModeGameManager>())
        {
            m = FindObjectOfType<WaveModeGameManager>();
        }

        if (GameObject.Find("DebugGame"))
        {
            DebugEstadisticas = GameObject.Find("DebugGame").GetComponent<TextMeshProUGUI>();
        }
        // The end-of-scene listener stays off until Esperar_Cargar_Siguiente_Escena turns it on.
        listenFinal.enabled = false;

        Application.targetFrameRate = 60;

        resolutions = Screen.resolutions;

        ResolucionDrop.ClearOptions();

        List<string> options = new List<string>();

        int currentResoluitonIndex = 0;
        // Dropdown entries use the same indices as resolutions, so SetResolusion can index the
        // array directly. If several entries match the screen size, the last match is selected.
        for (int i = 0; i < resolutions.Length; i++)
        {
            string Opcion = resolutions[i].width + " x " + resolutions[i].height;
            options.Add(Opcion);

            if (resolutions[i].width == Screen.width && resolutions[i].height == Screen.height)
            {
                currentResoluitonIndex = i;
            }
        }
        ResolucionDrop.AddOptions(options);
        ResolucionDrop.value = currentResoluitonIndex;
        ResolucionDrop.RefreshShownValue();

        // The scene opens fully black; Cubrir starts false, so Update fades the cover out.
        PanelNegro.alpha = 1;

        ControlDelJuego = FindObjectOfType<ControlJuego>();

        // ControlJuego receives these UI controls and a back reference so its own code can read
        // and save them.
        ControlDelJuego.EfectosVisuales = EfectosVisuales;
        ControlDelJuego.Particulas = Particulas;
        ControlDelJuego.SFX = SFX;
        ControlDelJuego.Musica = Musica;
        ControlDelJuego.tipoGor = TipoDeGore;
        ControlDelJuego.manager = this;

        // The vignette is looked up and given the saved effects flag only when none was assigned.
        if (!Vignette)
        {
            Vignette = FindObjectOfType<VignetteAndChromaticAberration>();
            Vignette.enabled = ControlDelJuego.EfV;
        }

        Particulas.isOn = ControlDelJuego.PArtil;
        PantallaCompleta.isOn = Screen.fullScreen;

        ModoHardcore = ControlDelJuego.Hardcore;
        if (ModoHardcore)
        {
            DarTodoLoHardcore();
        }


        int SceneIndex = SceneManager.GetActiveScene().buildIndex;

        EscenaActual = SceneIndex;


        // Scene 0 has no phases to restore. Phases load before options so that Cargar_Opciones
        // sees the restored state.
        if (SceneIndex > 0)
        {
            Cargar_Fases();
            
        }
        Cargar_Opciones();
    }

    // Update is called once per frame
    void Update()
    {
        // Cinematic time is not counted toward play time.
        if(!Cinematica)
        TiempoDeJuego += Time.deltaTime;

        // Only minutes, seconds and hundredths are shown, e.g. 75.5 s gives "01:15.50"; hours are
        // dropped.
        timePlaying = System.TimeSpan.FromSeconds(TiempoDeJuego);
        string timePlayingStr = timePlaying.ToString("mm':'ss'.'ff");

        if (DebugEstadisticas != null)
        {
            DebugEstadisticas.text = EnemigosDerrotados + ", " + ReiniciosTotales + ", " + DañoTotalHecho + ", " + DañoTotalRecibido + ", " + timePlayingStr + ", " + ArmasDeManoRotas + ", " + CamarasDestruidas + ", " + ObjetosLanzados + ", <color=red>" + PuroMolesto + "</color>";
        }

        if (tiempoParapausarAutomaticamente > 0) { tiempoParapausarAutomaticamente -= Time.deltaTime; }

        // Once health reaches zero the HUD fades out at rate 3.5.
        if (PlayerHP.Actual <= 0)
        {
            AlphaHud.alpha = Mathf.Lerp(AlphaHud.alpha, 0, 3.5f * Time.deltaTime);
        }

        // Lerp with a rate times deltaTime approaches its target without reaching it exactly,
        // which is why the reload check uses a threshold.
        if (Cubrir)
        {
            PanelNegro.alpha = Mathf.Lerp(PanelNegro.alpha, 1, 0.8f * Time.deltaTime);
        }

        if (!Cubrir)
        {
            PanelNegro.alpha = Mathf.Lerp(PanelNegro.alpha, 0, 1f * Time.deltaTime);
        }


        // A reload needs a covered screen and alpha above 0.97; with rate 0.8 the alpha climbs from
        // 0 to 0.97 in roughly 4.4 seconds.
        if (Cubrir && PanelNegro.alpha > 0.97f)
        {


            RecargarEscena();
        }

        // Outside hardcore, TiempoEnBatalla chooses between ambient and battle music. In hardcore
        // the battle track always plays while the player is alive.
        if(!ModoHardcore)
        {
            if (TiempoEnBatalla <= 0 && PlayerHP.Actual > 0)
            {
                Ambiente.volume = Mathf.Lerp(Ambiente.volume, 1, 7f * Time.deltaTime);
                Batalla.volume = Mathf.Lerp(Batalla.volume, 0, 1.2f * Time.deltaTime);
            }
            else if(TiempoEnBatalla > 0 && PlayerHP.Actual > 0)
            {
                Ambiente.volume = Mathf.Lerp(Ambiente.volume, 0, 5f * Time.deltaTime);
                Batalla.volume = Mathf.Lerp(Batalla.volume, 1, 8f * Time.deltaTime);
                if(!PlayBatalla)
                {
                    TiempoEnBatalla -= Time.deltaTime;
                }
            }
        }
        else
        {
            if(PlayerHP.Actual > 0)
            {
                Ambiente.volume = Mathf.Lerp(Ambiente.volume, 0, 5f * Time.deltaTime);
                Batalla.volume = Mathf.Lerp(Batalla.volume, 1, 8f * Time.deltaTime);
            }
        }

        // On death both tracks fade out; neither branch above runs at zero health, so this fade is
        // not fought.
        if(PlayerHP.Actual <= 0)
        {
            Ambiente.volume = Mathf.Lerp(Ambiente.volume, 0, 1.2f * Time.deltaTime);
            Batalla.volume = Mathf.Lerp(Batalla.volume, 0, 1.2f * Time.deltaTime);
        }


        if (CubrirFase)
        {
            PanelParaContinuar.alpha = Mathf.Lerp(PanelParaContinuar.alpha, 1, 5 * Time.deltaTime);
        }
        else
        {
            PanelParaContinuar.alpha = Mathf.Lerp(PanelParaContinuar.alpha, 0, 5 * Time.deltaTime);
        }




        // Escape or P pauses. Resuming also requires the HUD's PonerYEnCero flag to be true.
        if (PuedePausar)
        {

            if (!Pausa)
            {

                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    Pausar();
                }
                else if (Input.GetKeyDown(KeyCode.P))
                {
                    Pausar();
                }
            }
            else
            {
                if (Input.GetKeyDown(KeyCode.Escape) && SeleccMus.PonerYEnCero)
                {
                    Reanudar();
                }
                else if (Input.GetKeyDown(KeyCode.P) && SeleccMus.PonerYEnCero)
                {
                    Reanudar();
                }
            }
        }
        else
        {


            // A tiny timeScale is used rather than 0. The pitch fade uses unscaledDeltaTime
            // because scaled deltaTime is almost zero at this scale.
            if (SlowMotionGame)
            {
                if(m)
                {
                    Time.timeScale = 0.001f;
                    Batalla.pitch = Mathf.Lerp(Batalla.pitch, 0f, 1.2f * Time.unscaledDeltaTime);
                }
            }
            else if (!SlowMotionGame)
            {
                if (m)
                {
                    Time.timeScale = 1;
                }
            }
        }

        // The effects toggle is reapplied every frame, so the vignette always follows the option.
        if (Vignette)
            Vignette.enabled = EfectosVisuales.isOn;




        // Particles are hidden by switching the camera's culling mask between two layer sets
        // rather than disabling emitters.
        if (Particulas.isOn)
        {
            if (Vignette)
                Vignette.GetComponent<Camera>().cullingMask = NormalVista;
        }
        else
        {
            if (Vignette)
                Vignette.GetComponent<Camera>().cullingMask = SinParticulas;

        }



        // Holding Z fills CargaReseteo at 7 units per second. The slider clamps at maxValue, so
        // the equality check is reached. Releasing Z before that empties it again.
        if (ResetearElJuegoTecla)
        {
            // Once the fade has started, both reset prompts stay hidden.
            if (Cubrir)
            {
                KeyParaReset.SetActive(false);
                Reseteando.SetActive(false);
            }
                

            if(Input.GetKey(KeyCode.Z))
            {
                KeyParaReset.SetActive(false);
                Reseteando.SetActive(true);

                CargaReseteo.value += 7 * Time.deltaTime;

                if (CargaReseteo.value == CargaReseteo.maxValue)
                {
                    KeyParaReset.SetActive(false);
                    Reseteando.SetActive(false);
                    // Setting Cubrir starts the fade; the actual reload waits in the check above
                    // for the screen to be covered.
                    Cubrir = true;

                    ResetearElJuegoTecla = false;
                }
            }
            else if(!Input.GetKey(KeyCode.Z) && !Cubrir)
            {
                KeyParaReset.SetActive(true);
                Reseteando.SetActive(false);
                CargaReseteo.value = 0;
            }


        }

    }

    /// <summary>
    /// Pops the score text: its scale is multiplied by an integer from 2 to 4, and capped at 5 when
    /// z exceeds 5. For example, 1 becomes 3, and then 3 × 4 = 12 is capped to 5. The text is
    /// tilted by -40 to 59 degrees, and the total is padded to six digits (1234 shows as "001234").
    /// </summary>
    public void DarPuntaje(int valor)
    {
        Puntaje.transform.localScale = Puntaje.transform.localScale * Random.Range(2, 5);
        Vector3 ScaleMax;
        ScaleMax.x = 5;
        ScaleMax.y = 5;
        ScaleMax.z = 5;
        if (Puntaje.transform.localScale.z > ScaleMax.z)
        {
            Puntaje.transform.localScale = ScaleMax;
        }
        Puntaje.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(-40, 60));
        PuntajeActual += valor;

        Puntaje.text = PuntajeActual.ToString("000000");
    }

    /// <summary>
    /// Saves before reloading so that the restart count and stats survive. The time scale is reset
    /// so a paused or slowed state does not carry into the new scene.
    /// </summary>
    public void RecargarEscena()
    {
        if(!ReinicioDado)
        ReiniciosTotales += 1;
        ReinicioDado = true;
        Guardar_Fases();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        Time.timeScale = 1;
    }


    /// <summary>
    /// Must be started with StartCoroutine. It freezes the player, covers the screen for one
    /// second, swaps the phase, then uncovers and returns control one second later, and finally
    /// saves.
    /// </summary>
    public IEnumerator ContinuarFase()
    {
        PlayerHP.enabled = false;
        PlayerHP.mov.enabled = false;

        PlayerHP.rb.velocity = Vector2.zero;

        PlayerHP.mov.anim.SetBool("Correr", false);
        PlayerHP.mov.anim.SetBool("Atq", false);
        PlayerHP.mov.anim.SetBool("Piso", true);

        CubrirFase = true;

        yield return new WaitForSeconds(1f);

        int escena = EscenaActual;
        ContiuarConLaSiguienteFase();
        // Past the last phase the next scene is loading: the panel stays covered and the player
        // frozen until it replaces this one.
        if (EscenaActual != escena) yield break;

        yield return new WaitForSeconds(1f);
        CubrirFase = false;

        yield return new WaitForSeconds(1f);

        PlayerHP.mov.enabled = true;
        PlayerHP.enabled = true;
        PlayerHP.mov.combo.EnTriggerCont = false;

        Guardar_Fases();

    }

    /// <summary>
    /// Deactivates every phase and steps Actual. For example, with 3 phases and Actual at 2,
    /// stepping gives 3, which wraps to 0, advances EscenaActual and starts loading the next scene.
    /// </summary>
    private void ContiuarConLaSiguienteFase()
    {
        foreach (NivelStartup i in Fases)
        {
            i.gameObject.SetActive(false);
        }
        if (RestarLvl)
        {
            Actual -= 1;

        }
        else
        {
            Actual += 1;
        }
        RestarLvl = false;


        if (Actual >= Fases.Length)
        {
            Actual = 0;

            EscenaActual += 1;

            StartCoroutine(Esperar_Cargar_Siguiente_Escena());
        }
        else
        { 
            Fases[Actual].gameObject.SetActive(true);
            // The newly active phase may carry its own camera, so the vignette is looked up again.
            Vignette = FindObjectOfType<VignetteAndChromaticAberration>();
        }
    }

    /// <summary>
    /// Hides the HUD, keeps the panel covered and saves, then after three seconds loads
    /// EscenaEspecificaGo if it is positive, otherwise the scene after this one.
    /// </summary>
    IEnumerator Esperar_Cargar_Siguiente_Escena()
    {

        listenFinal.enabled = true;
        AlphaHud.alpha = 0;
        // A freshly created enumerator is passed here, so it matches no running ContinuarFase;
        // that one ends itself when it sees the scene change.
        StopCoroutine(ContinuarFase());
        CubrirFase = true;
        Guardar_Fases();
        yield return new WaitForSeconds(3f);

        
        if (EscenaEspecificaGo <= 0)
        {
            SceneManager.LoadScene(EscenaActual);
        }
        else
        {
            SceneManager.LoadScene(EscenaEspecificaGo);
        }
    }


    /// <summary>
    /// Hardcore adds 100 to maximum health, refills health, and shows the hardcore-only objects.
    /// </summary>
    void DarTodoLoHardcore()
    {
        PlayerHP.MaximaSalud += 100;
        PlayerHP.Actual = PlayerHP.MaximaSalud;
        foreach(GameObject go in ObjetosHardcore)
        {
            go.SetActive(true);
        }
    }

    public void FullScreen(bool FullScreen)
    {
        Screen.fullScreen = FullScreen;
        ControlDelJuego.PantallaCompleta = FullScreen;
        Debug.Log(FullScreen);
    }

    /// <summary>
    /// The index refers to the resolutions array filled in Start; the current fullscreen state is
    /// kept.
    /// </summary>
    public void SetResolusion(int resolutionIndex)
    {
        CurrentResolution = resolutionIndex;
        Debug.Log("cambio resolucion");
        Resolution resolution = resolutions[resolutionIndex];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }

    /// <summary>
    /// Only IDs 0 and 1 change TipoDeGore; any other ID only sets the dropdown value.
    /// </summary>
    public void DAR_TIPO_DE_GORE(int ID)
    {
        if (ID == 0)
            TipoDeGore = Gore.Normal;
        if (ID == 1)
            TipoDeGore = Gore.BRUTAL;

        GoreTipoDrop.value = ID;

    }

    /// <summary>
    /// Stops the world by setting timeScale to 0 and disables movement, combo and health. It also
    /// finds the "Botones" menu, which Reanudar uses.
    /// </summary>
    public void Pausar()
    {
        PausaPanel.SetActive(true);
        PlayerHP.GetComponent<JugadorMov>().enabled = false;
        PlayerHP.GetComponent<JugadorMov>().combo.enabled = false;
        PlayerHP.GetComponent<SaludJugador>().enabled = false;
        botones = GameObject.Find("Botones").GetComponent<MenuSelectionButtons>();
        Pausa = true;
        Time.timeScale = 0;
    }

    /// <summary>
    /// Reverses Pausar and returns the menu selection to its first entry. botones is assigned in
    /// Pausar.
    /// </summary>
    public void Reanudar()
    {
        PausaPanel.SetActive(false);
        Pausa = false;
        botones.Curr = 0;
        PlayerHP.GetComponent<JugadorMov>().enabled = true;
        PlayerHP.GetComponent<JugadorMov>().combo.enabled = true;
        PlayerHP.GetComponent<SaludJugador>().enabled = true;
        Time.timeScale = 1;
    }

    /// <summary>
    /// After the first two seconds, losing focus pauses the game. In scene 0 the game is resumed at
    /// once, so the menu never stays paused.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (PausarJuegoEntero)
        {
            Pausa = !hasFocus;

            if (tiempoParapausarAutomaticamente <= 0)
            {
                if (Pausa)
                {
                    Pausar();
                }

                if (SceneManager.GetActiveScene().buildIndex == 0)
                {
                    Reanudar();
                }

            }
        
        }
    }

    /// <summary>
    /// Only the flag changes here; the panel and time scale are left as they are.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        Pausa = pauseStatus;
    }

    public void CerrarPanelUI(GameObject obj)
    {
        ControlDelJuego.StartCoroutine(ControlDelJuego.Decreser(obj));
    }

    /// <summary>
    /// Flips the toggle, so a button can act as a checkbox.
    /// </summary>
    public void CambiarValorToggle(Toggle toggle)
    {
        if(toggle.isOn)
        {
            toggle.isOn = false;
        }
        else
        {
            toggle.isOn = true;
        }
    }

    /// <summary>
    /// Zeroes every statistic and the score, turns hardcore off, and saves with the last argument
    /// true; this is the only caller that passes true there.
    /// </summary>
    public void Empezar_DE_NUEVO()
    {
        
        EnemigosDerrotados = 0;
        ReiniciosTotales = 0;
        DañoTotalHecho = 0;
        DañoTotalRecibido = 0;
        TiempoDeJuego = 0;
        ArmasDeManoRotas = 0;
        CamarasDestruidas = 0;
        ObjetosLanzados = 0;
        PuroMolesto = 0;
        PuroMolesto = 0;
        ControlDelJuego.PuroMolesto = 0;
        ControlDelJuego.UltimaFase = 0;
        PuntajeActual = 0;

        ModoHardcore = false;
        ControlDelJuego.Hardcore = false;

        SaveSystem.GuardarOpciones(ControlDelJuego,false,this,true);
        Debug.Log("<color=red>Resetenado</color>");
    }

    /// <summary>
    /// Saves with both flags false, as the log text states.
    /// </summary>
    public void Guardar_Opciones()
    {
        SaveSystem.GuardarOpciones(ControlDelJuego,false, this,false);
        Debug.Log("<color=red>Guardado sin nuevo juego ni terminado</color>");

    }

    public void Cargar_Opciones()
    {
        Debug.Log("<color=blue>Cargado</color>");
        // With no save file this returns null, and everything below keeps its scene values.
        SavePlayerOptions data = SaveSystem.CargarOpciones();
        // With no save file (a first run) the language stays unchosen.
        if (data != null)
        {
            IdiomaActual = data.IdiomaActl;

            YaEscogiIdioma = data.YaRecogioIdioma;
        }

        Traductor tradd = FindObjectOfType<Traductor>();
        if (tradd)
        {
            tradd.ReTraducir();
        }

        if (EscenaActual == 0)
        {
            tradd.YaEscogiIdioma();
        }


        if (data != null)
        {
            EnemigosDerrotados = data.EnemigosDerrotados;
            ReiniciosTotales = data.ReiniciosTotales;
            DañoTotalHecho = data.DañoTotalHecho;
            DañoTotalRecibido = data.DañoTotalRecibido;
            TiempoDeJuego = data.TiempoDeJuego;
            ArmasDeManoRotas = data.ArmasDeManoRotas;
            CamarasDestruidas = data.CamarasDestruidas;
            ObjetosLanzados = data.ObjetosLanzados;
            PuroMolesto = data.PuroMolesto;
            PuroMolesto = ControlDelJuego.PuroMolesto;

            ControlDelJuego.EnemigosDerrotados = EnemigosDerrotados;
            ControlDelJuego.ReiniciosTotales = ReiniciosTotales;
            ControlDelJuego.DañoTotalHecho = DañoTotalHecho;
            ControlDelJuego.DañoTotalRecibido = DañoTotalRecibido;
            ControlDelJuego.TiempoDeJuego = TiempoDeJuego;
            ControlDelJuego.ArmasDeManoRotas = ArmasDeManoRotas;
            ControlDelJuego.CamarasDestruidas = CamarasDestruidas;
            ControlDelJuego.ObjetosLanzados = ObjetosLanzados;
            ControlDelJuego.EnemigosDerrotados = EnemigosDerrotados;

            // The hardcore flag is restored here, but the health bonus is applied only by
            // DarTodoLoHardcore in Start.
            ModoHardcore = data.Hardcore;
            ControlDelJuego.Hardcore = ModoHardcore;


            EfectosVisuales.isOn = data.EfV;
            Particulas.isOn = data.PArtil;
            SFX.value = data.SFX;
            Musica.value = data.Mus;
            // The gore type is saved as the dropdown index, so 0 is Normal and 1 is BRUTAL.
            DAR_TIPO_DE_GORE(data.Gore);
            PuntajeActual = data.Puntaje;
            Puntaje.text = PuntajeActual.ToString("000000");

            Debug.Log("<color=blue> " + data.res + "</color>");

            Debug.Log(Screen.currentResolution);
            Debug.Log("<color=blue> " + data.PantallaCompleta);
            PantallaCompleta.isOn = data.PantallaCompleta;
            // The saved fullscreen flag is applied before the resolution, and both the toggle and
            // the dropdown are updated to match.
            FullScreen(data.PantallaCompleta);
            Debug.Log(Screen.fullScreen);
            ResolucionDrop.value = data.res;
            SetResolusion(data.res);


        }
    }

    /// <summary>
    /// In wave mode or in scene 14 the save omits the phase flag; everywhere else the second
    /// argument is true.
    /// </summary>
    public void Guardar_Fases()
    {
        if(m || EscenaActual == 14)
        {
            SaveSystem.GuardarOpciones(ControlDelJuego,false, this,false);

        }
        else
        {
            SaveSystem.GuardarOpciones(ControlDelJuego,true,this,false);
             Debug.Log("<color=red>Fases Guardadas</color>");
        }

    }

    /// <summary>
    /// Restores the saved phase index and activates only that phase; an index past the end falls
    /// back to phase 0. Nothing changes during cinematics, without a save, or in wave mode.
    /// </summary>
    public void Cargar_Fases()
    {
        Debug.Log("<color=blue>Cargado las fases</color>");
        SavePlayerOptions data = SaveSystem.CargarOpciones();

        if (!Cinematica)
        {
            if (data != null)
            {
                if (m == null)
                {
                    Actual = data.UltimaFase;

                    foreach (NivelStartup i in Fases)
                    {
                        i.gameObject.SetActive(false);
                    }


                    if (!Cinematica)
                    {
                        if (Actual >= Fases.Length)
                        {
                            Actual = 0;
                            Fases[Actual].gameObject.SetActive(true);
                        }

                        Fases[Actual].gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reanudar runs after the load call, so the time scale and pause panel are reset for the menu.
    /// </summary>
    public void Salir_Al_menu(int i)
    {
        SceneManager.LoadScene(i);
        Reanudar();
    }

    /// <summary>
    /// Unlike Start, this toggles the hardcore objects in both directions but does not change
    /// health.
    /// </summary>
    public void Dar_Hardore(bool val)
    {
        ControlDelJuego.Hardcore = val;
        ModoHardcore = val;
        ControlDelJuego.Hardcore = val;
        foreach (GameObject go in ObjetosHardcore)
        {
            go.SetActive(val);
        }
    }

    /// <summary>
    /// Converts the linear slider value to decibels: 1 gives 0 dB, 0.5 about -6 dB, and 0.1 gives
    /// -20 dB.
    /// </summary>
    public void NIVEL_MUSICA(float val)
    {
        ControlDelJuego.mus.SetFloat("Musica", Mathf.Log10(val) * 20);
    }

    public void NIVEL_SFX(float val)
    {
        ControlDelJuego._sfX.SetFloat("SFX", Mathf.Log10(val) * 20);
    }

    public void SalirDelJuego()
    {
        Application.Quit();
        Debug.Log("Salio App.exe");
    }

    public void Hacer_Slow_motion(bool val)
    {
        SlowMotionGame = val;
    }
}
