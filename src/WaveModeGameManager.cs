/*
 * Runs the wave survival mode. Start sets up wave 1 with five enemies, loads the stored records,
 * and registers itself and its battle music with the GameManager. Preparacion then waits three
 * seconds, places lockers, starts the clock and launches EmpezarSpawn, which spawns one enemy
 * every TiempoGeneracion seconds until the wave's quota runs out. Each RestarEnemigo call counts
 * one defeat. When none remain, OleadaCompletada plays the banners, enlarges the next wave, raises
 * dificultad and restarts spawning. Game_Over saves any beaten record and enables the stats
 * display, whose numbers Update counts up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
public class WaveModeGameManager : MonoBehaviour
{
    GameManager man;
    [Header("UI")]
    public LerpPos_Rot_Scl PanelOleada;
    public TextMeshProUGUI OleadaActualCont;
    public Transform OleadaLabel;
    public LerpPos_Rot_Scl CompletadoRound;
    public LerpPos_Rot_Scl CompletadoTxt;
    public TextMeshProUGUI TiempoActual;
    public float TiempoDeJuego;
    public TextMeshProUGUI PuntajeActual;
    public TextMeshProUGUI MejorPuntaje;
    public GameObject GameOverPanel;
    public TextMeshProUGUI BestScore;
    [Header("Enemigos")]
    public GameObject[] Facil;
    public GameObject[] Medio;
    public GameObject[] Dificil;
    [Header("Sistema")]
    public bool START;
    public Transform[] GeneradorPos;
    public int OleadaActual;
    /// <summary>
    /// Selects the spawn pool in EmpezarSpawn and grows by 0.6 per wave. Starting from 0: waves 1
    /// to 4 spawn only easy enemies, waves 5 to 7 (2.4 to 3.6) mix easy and medium, waves 8 and 9
    /// (4.2 and 4.8) add hard ones, and from wave 10 (5.4) speeds are also randomized.
    /// </summary>
    public float dificultad;
    /// <summary>
    /// Enemies of the current wave still to defeat. It is set to the wave size at each wave start
    /// and decremented by RestarEnemigo.
    /// </summary>
    public int EnemigosActuales;
    /// <summary>
    /// Enemies of the current wave still to spawn; EmpezarSpawn stops when this reaches zero.
    /// </summary>
    int EnemigosPorGenerar;
    /// <summary>
    /// Wave size. It starts at 5 and grows by 2 or 3 per completed wave, so wave 2 has 7 or 8
    /// enemies.
    /// </summary>
    int EnemigosPorDerrotar;
    bool descanso;
    bool empezando;
    /// <summary>
    /// Spawned enemies of this wave. RestarEnemigo removes only its last entry, and
    /// OleadaCompletada empties it.
    /// </summary>
    List<GameObject> Actuales = new List<GameObject>();
    System.TimeSpan timePlaying;
    public float Puntaje;
    public float EnemigosVencs;
    public GameObject Casilleros;
    GameObject LastCasillero;
    public Transform pos;
    public int EnemigosDerrotadosTotales;
    public float TiempoGeneracion =2;
    private void Start()
    {
        empezando = true;
        man = FindObjectOfType<GameManager>();
        EnemigosPorDerrotar = 5;
        OleadaActual = 1;
        EnemigosPorGenerar = EnemigosPorDerrotar;
        EnemigosActuales = EnemigosPorGenerar;
        OleadaActualCont.text = OleadaActual.ToString();
        StartCoroutine(Preparacion());
        Cargar_OleadaInfo();
        man.Batalla = BatallaMus;
        // Setting m lets VidaEemigo start Game_Over when the player dies; Resetear_Juego clears it
        // again.
        man.m = this;
    }
    void Update()
    {
        // The clock advances only while START is true, from Preparacion until Game_Over.
        if (START)
        {
            TiempoDeJuego += Time.deltaTime;
        }
        timePlaying = System.TimeSpan.FromSeconds(TiempoDeJuego);
        // Shows minutes, seconds and hundredths: 75.5 s shows 01:15.50. Hours are not shown, so
        // 3725 s shows 02:05.00.
        string timePlayingStr = timePlaying.ToString("mm':'ss'.'ff");
        TiempoActual.text = timePlayingStr;
        // The shown wave, score and defeat counts ease toward their final values using unscaled
        // time, so they keep counting while time is slowed or stopped.
        if (ContarEstadisticas)
        {
            finalOleada = Mathf.Lerp(finalOleada, OleadaActual, 9 * Time.unscaledDeltaTime);
            OleadaTerminada.text = finalOleada.ToString("00");
            MejorOleada.text = MejorOleadaGrda.ToString("00");
            TiempoDurado.text = timePlayingStr;
            TempGrdMejor = System.TimeSpan.FromSeconds(TiempoDuradoFinalGrd);
            string TimePlayGrdMejr = TempGrdMejor.ToString("mm':'ss'.'ff");
            TiempoDuradoMejor.text = TimePlayGrdMejr;
            puntajefinalFl = Mathf.Lerp(puntajefinalFl, Puntaje, 9 * Time.unscaledDeltaTime);
            PuntajeTerminado.text = puntajefinalFl.ToString("0000000");
            MejorPuntajeFinalTxt.text = mejorpuntajeFinalGrd.ToString("0000000");
            enemigosVencidosInt = Mathf.Lerp(enemigosVencidosInt, EnemigosVencs, 9 * Time.unscaledDeltaTime);
            EnemigosVencidos.text = enemigosVencidosInt.ToString("000");

            // Values that beat the records loaded by Cargar_OleadaInfo turn yellow.
            if (Puntaje > mejorpuntajeFinalGrd)
            {
                PuntajeTerminado.color = Color.yellow;
            }
            if (TiempoDeJuego > TiempoDuradoFinalGrd)
            {
                TiempoDurado.color = Color.yellow;
            }
            if(OleadaActual > MejorOleadaGrda)
            {
                OleadaTerminada.color = Color.yellow;
            }
        }
    }
    IEnumerator Preparacion()
    {
        yield return new WaitForSeconds(3);
        Debug.Log("Empezar");
        PanelOleada.PonerYEnCero = true;
        GenerarCasilleros();
        StartCoroutine(EmpezarSpawn());
        START = true;
    }
    IEnumerator EmpezarSpawn()
    {
        empezando = false;
        while (EnemigosPorGenerar > 0)
        {
            // The wait comes before each spawn, so a wave's first enemy appears TiempoGeneracion
            // seconds after the loop starts.
            yield return new WaitForSeconds(TiempoGeneracion);
            // The int overload of Random.Range excludes its maximum, so every spawn point and
            // every pool entry can be picked.
            int indexGen = Random.Range(0, GeneradorPos.Length);
            // The four tiers do not overlap (below 2, 2 to 4, 4 to 5, and 5 or more), so each pass
            // spawns exactly one enemy and decrements the quota once.
            if (dificultad == 0 || dificultad < 2)
            {
                int EnemActual = Random.Range(0, Facil.Length);
                var Enemigo = Instantiate(Facil[EnemActual], GeneradorPos[indexGen].position, GeneradorPos[indexGen].rotation);
                EnemyAI EnemAi = Enemigo.GetComponent<EnemyAI>();
                Actuales.Add(Enemigo);
                EnemigosPorGenerar--;
                Enemigo.SetActive(true);
                EnemAi.Moverse = true;
            }
            if (dificultad >= 2 && dificultad < 4)
            {
                int val = Random.Range(0, 2); //el valor es 0 y 1

                if (val < 1)
                {
                    int EnemActual = Random.Range(0, Facil.Length);
                    var Enemigo = Instantiate(Facil[EnemActual], GeneradorPos[indexGen].position, GeneradorPos[indexGen].rotation);
                    EnemyAI EnemAi = Enemigo.GetComponent<EnemyAI>();
                    Actuales.Add(Enemigo);
                    EnemigosPorGenerar--;
                    Enemigo.SetActive(true);
                    EnemAi.Moverse = true;
                }
                else if (val >= 1)
                {
                    int EnemActual = Random.Range(0, Medio.Length);
                    var Enemigo = Instantiate(Medio[EnemActual], GeneradorPos[indexGen].position, GeneradorPos[indexGen].rotation);
                    EnemyAI EnemAi = Enemigo.GetComponent<EnemyAI>();
                    Actuales.Add(Enemigo);
                    EnemigosPorGenerar--;
                    Enemigo.SetActive(true);
                    EnemAi.Moverse = true;
                }
            }
            if (dificultad >= 4 && dificultad < 5)
            {
                // Values 0 to 5 split into thirds: 0 and 1 give easy, 2 and 3 give medium, 4 and 5
                // give hard.
                int val = Random.Range(0, 6);

                if (val < 2)
                {
                    int EnemActual = Random.Range(0, Facil.Length);
                    var Enemigo = Instantiate(Facil[EnemActual], GeneradorPos[indexGen].position, GeneradorPos[indexGen].rotation);
                    EnemyAI EnemAi = Enemigo.GetComponent<EnemyAI>();
                    Actuales.Add(Enemigo);
                    EnemigosPorGenerar--;
                    Enemigo.SetActive(true);
                    EnemAi.Moverse = true;
                }
                else if (val >= 2 && val < 4)
                {
                    int EnemActual = Random.Range(0, Medio.Length);
                    var Enemigo = Instantiate(Medio[EnemActual], GeneradorPos[indexGen].position, GeneradorPos[indexGen].rotation);
                    EnemyAI EnemAi = Enemigo.GetComponent<EnemyAI>();
                    Actuales.Add(Enemigo);
                    EnemigosPorGenerar--;
                    Enemigo.SetActive(true);
                    EnemAi.Moverse = true;
                }
                else if (val >= 4 && val < 6)
                {
                    int EnemActual = Random.Range(0, Dificil.Length);
                    var Enemigo = Instantiate(Dificil[EnemActual], GeneradorPos[indexGen].position, GeneradorPos[indexGen].rotation);
                    EnemyAI EnemAi = Enemigo.GetComponent<EnemyAI>();
                    Actuales.Add(Enemigo);
                    EnemigosPorGenerar--;
                    Enemigo.SetActive(true);
                    EnemAi.Moverse = true;
                }
            }
            if (dificultad >= 5)
            {
                int val = Random.Range(0, 6);

                if (val < 2)
                {
                    int EnemActual = Random.Range(0, Facil.Length);
                    var Enemigo = Instantiate(Facil[EnemActual], GeneradorPos[indexGen].position, GeneradorPos[indexGen].rotation);
                    EnemyAI EnemAi = Enemigo.GetComponent<EnemyAI>();
                    Actuales.Add(Enemigo);
                    EnemigosPorGenerar--;
                    EnemAi.Moverse = true;
                    Enemigo.SetActive(true);
                    // The int overload is used, so the speed is 9, 10, 11 or 12.
                    EnemAi.Velocidad = Random.Range(9, 13);
                }
                else if (val >= 2 && val < 4)
                {
                    int EnemActual = Random.Range(0, Medio.Length);
                    var Enemigo = Instantiate(Medio[EnemActual], GeneradorPos[indexGen].position, GeneradorPos[indexGen].rotation);
                    EnemyAI EnemAi = Enemigo.GetComponent<EnemyAI>();
                    Actuales.Add(Enemigo);
                    EnemigosPorGenerar--;
                    EnemAi.Moverse = true;
                    Enemigo.SetActive(true);
                    EnemAi.Velocidad = Random.Range(9, 13);
                }
                else if (val >= 4 && val < 6)
                {
                    int EnemActual = Random.Range(0, Dificil.Length);
                    var Enemigo = Instantiate(Dificil[EnemActual], GeneradorPos[indexGen].position, GeneradorPos[indexGen].rotation);
                    EnemyAI EnemAi = Enemigo.GetComponent<EnemyAI>();
                    Actuales.Add(Enemigo);
                    EnemigosPorGenerar--;
                    EnemAi.Moverse = true;
                    Enemigo.SetActive(true);
                    EnemAi.Velocidad = Random.Range(9, 13);
                }
            }
        }
    }
    IEnumerator OleadaCompletada()
    {
        Debug.Log("completado");
        // The banner sequence after this takes 5.5 seconds in all before the next spawn loop
        // starts.
        Actuales.Clear();
        yield return new WaitForSeconds(1);
        OleadaLabel.transform.localScale = new Vector3(0.7f, 1, 1);
        CompletadoRound.PonerYEnCero = false;
        CompletadoTxt.transform.localScale = new Vector3(0.7f, 1, 1);
        yield return new WaitForSeconds(1.8f);
        CompletadoRound.PonerYEnCero = true;
        yield return new WaitForSeconds(0.7f);
        OleadaActual++;
        CompletadoTxt.transform.localScale = new Vector3(0.7f, 1, 1);
        PanelOleada.PonerYEnCero = false;
        OleadaActualCont.text = OleadaActual.ToString();
        yield return new WaitForSeconds(2);
        PanelOleada.PonerYEnCero = true;
        // Random.Range(2,4) adds 2 or 3. The new size fills both counters, so the next wave ends
        // after that many defeats.
        EnemigosPorDerrotar += Random.Range(2,4);
        dificultad += 0.6f;
        EnemigosPorGenerar = EnemigosPorDerrotar;
        EnemigosActuales = EnemigosPorGenerar;
        // Values 3 and 4 out of 0 to 4 give a two-in-five chance of spawning 0.2 s faster; from 2,
        // that gives 1.8, then 1.6, and so on.
        if(Random.Range(0,5) >= 3)
        {
            TiempoGeneracion -= 0.2f;
        }
        // Once the interval is zero or below, it restarts at 1 or 2 seconds.
        if(TiempoGeneracion <= 0)
        {
            TiempoGeneracion = Random.Range(1, 3);
        }
        // Values 2 to 4 give a three-in-five chance of replacing the lockers.
        if(Random.Range(0,5) >= 2)
        {
            GenerarCasilleros();
        }
        StartCoroutine(EmpezarSpawn());
        Debug.Log("empieza oleada:" + OleadaActual);
    }
    public void RestarEnemigo()
    {
        // The guard keeps extra calls from throwing on an empty list; the counters still change.
        if(Actuales.Count > 0)
        {
            Actuales.RemoveAt(Actuales.Count - 1);
        }
        EnemigosActuales--;
        EnemigosVencs++;
        EnemigosDerrotadosTotales++;
        Debug.Log("enemgo borrado");
        if (EnemigosActuales <= 0)
        {
            StartCoroutine(OleadaCompletada());
            descanso = true;
        }
    }
    public void Dar_Puntaje(float val)
    {
        Puntaje += val;
        PuntajeActual.text = Puntaje.ToString("0000000");
    }
    public IEnumerator Game_Over()
    {
        // Saves when any one of wave, time or score beats its stored best.
        if(Puntaje > mejorpuntajeFinalGrd || TiempoDeJuego > TiempoDuradoFinalGrd || OleadaActual > MejorOleadaGrda)
        {
            SaveSystem.GuardarOleadas(this);
        }
        START = false;
        // Realtime waits make the panel appear on schedule even when slow motion has changed the
        // time scale.
        yield return new WaitForSecondsRealtime(2);
        GameOverPanel.SetActive(true);
        ContarEstadisticas = true;
        yield return new WaitForSecondsRealtime(3);
    }
    public TextMeshProUGUI MejorOleada;
    public float MejorOleadaGrda;
    float TiempoDuradoFinal;
    public TextMeshProUGUI TiempoDuradoMejor;
    System.TimeSpan TempGrdMejor;
    public float TiempoDuradoFinalGrd;
    public TextMeshProUGUI PuntajeTerminado;
    float puntajefinalFl;
    public float mejorpuntajeFinalGrd;
    public TextMeshProUGUI MejorPuntajeFinalTxt;
    float enemigosVencidosInt;
    public void Cargar_OleadaInfo()
    {
        Debug.Log("<color=blue>Cargado Oleadas</color>");
        GuardadoOleada data = SaveSystem.CargarOleadas();
        // When no saved data is returned, the record fields keep their inspector values.
        if (data != null)
        {
            MejorOleadaGrda = data.mejorOleada;
            TiempoDuradoFinalGrd = data.mejorTiempo;
            mejorpuntajeFinalGrd = data.mejorPuntaje;
            BestScore.text = data.mejorPuntaje.ToString("0000000");
            EnemigosDerrotadosTotales = data.EnemigosDerrotadosTotal;
        }
    }
    public void Resetear_Juego()
    {
        GameOverPanel.SetActive(false);
        // Clearing m stops VidaEemigo from starting Game_Over through this manager, and the time
        // scale returns to normal.
        FindObjectOfType<GameManager>().m = null;
        Time.timeScale = 1;
    }
    private void GenerarCasilleros()
    {
        // FindGameObjectsWithTag finds only active objects, and of those only the ones whose names
        // contain CasilleroROTO are removed.
        GameObject[] toRemove = GameObject.FindGameObjectsWithTag("loot");
        foreach (GameObject a in toRemove)
        {
            if (a.name.Contains("CasilleroROTO"))
            {
                Destroy(a);
            }
        }
        if (LastCasillero)
        {
            Destroy(LastCasillero);
        }
        // The clone is activated explicitly because Instantiate copies the template's active
        // state. Keeping the reference lets the next call destroy it.
        LastCasillero = Instantiate(Casilleros, pos.position, pos.rotation);
        LastCasillero.SetActive(true);
    }
    [Header("Game over")]
    public TextMeshProUGUI OleadaTerminada;
    public float finalOleada;
    public TextMeshProUGUI EnemigosVencidos;
    bool ContarEstadisticas;
    public TextMeshProUGUI TiempoDurado;

    //Music
    public AudioSource BatallaMus;
}
