/*
 * Runs a grab struggle in which the player object is hidden while an enemy holds it. Alternating
 * presses of the left and right arrows fill a bar that drains over time, and a resistance slider
 * counts down toward the player's death. Filling the bar, or the enemy becoming stunned, calls
 * TerminarAgarre. That method restores the player at the enemy's position, hands the camera back
 * and disables this object, so OnEnable resets the UI for the next grab.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LinealSistemaSkill
{
    /// <summary>
    /// Neither of these serializable types is read by the code in this file.
    /// </summary>
    public Vector2 PosicionHit;
    public float MinP, MaxP;
}
[System.Serializable]
public class TeclasRegistradas
{
    public KeyCode Tecla;
    public string ModoRepresentacion;
}
public class HittSkill : MonoBehaviour
{
    public Transform pivot;
    /// <summary>
    /// Actual is the bar's value, clamped to 0..Max. Each completed left-and-right pair adds Carga,
    /// and Actual drains by Descarga per second.
    /// </summary>
    public float Max = 70, Descarga = 6, Carga = 10;
    public float CaidaVelResis = 2, CaidaVelResisSTOP = 0.7f, TiempoPresBtns = 1.5f;

    public bool Derecha, Izquierda;
    public Image Barra;
    public float Actual;

    public EnemyAI AI;

    public GameObject Jugador;

    public CameraFollow Camara;

    private float ValorOriginalZ;

    [Header("Resistencia")]
    public Slider ResisSlider;

    private CanvasGroup SlA;
    private float ResistenciaValor;

    private float TiempoRestActual;

    public GameObject GOF;
    // Start is called before the first frame update
    void Start()
    {
        // The camera's normal z offset is stored so that every exit path can restore it after the
        // zoom-in.
        ValorOriginalZ = Camara.posOffset.z;
        ResistenciaValor = CaidaVelResis;

        SlA = ResisSlider.gameObject.AddComponent<CanvasGroup>();
    }

    private void OnEnable()
    {
        pivot.localScale = Vector3.one;
        ResisSlider.value = ResisSlider.maxValue;
        TiempoRestActual = 0;
        ResisSlider.transform.localScale = Vector3.one;

        // The object with ContinuarFase is cached here so that TerminarAgarre can switch it back
        // on.
        GOF = FindObjectOfType<ContinuarFase>().gameObject;
    }
    // Update is called once per frame
    void Update()
    {
        // Once the player object is active again, the grab is over, the camera is returned to the
        // player and nothing else runs this frame.
        if (Jugador.activeSelf)
        {
            Camara.posOffset.z = ValorOriginalZ;
            Camara.player = Jugador.gameObject;

            TerminarAgarre();
            return;
        }

        // While the player's health is zero or below, the struggle freezes and nothing updates.
        if (Jugador.GetComponent<SaludJugador>().Actual <= 0)
        {
            return;
        }

        Barra.fillAmount = Actual / Max;
        ResisSlider.value -= ResistenciaValor * Time.deltaTime;

        if (ResisSlider.value <= 0)
        {
            // An empty resistance slider kills the player by forcing health far below zero.
            Jugador.GetComponent<SaludJugador>().Actual = -500;
        }

        // The pair is checked before this frame's key reads, so the charge from the second arrow
        // press lands on the following frame.
        if (Derecha == true && Izquierda == true)
        {
            CalcularFuncionesSkill();
        }

        if (!Derecha && Input.GetKeyDown(KeyCode.RightArrow))
        {
            Derecha = true;
            // Any new arrow press opens a grace window of TiempoPresBtns seconds. During it the
            // slider drains at the slower CaidaVelResisSTOP rate, shrinks back to normal size and
            // fades to half opacity.
            TiempoRestActual = TiempoPresBtns;
        }
        if (!Izquierda && Input.GetKeyDown(KeyCode.LeftArrow))
        {
            Izquierda = true;
            TiempoRestActual = TiempoPresBtns;
        }

        if (TiempoRestActual <= 0)
        {
            // With no recent press, the drain returns to full speed and the slider grows to 1.5
            // times its size and becomes fully opaque as a warning.
            ResistenciaValor = CaidaVelResis;
            ResisSlider.transform.localScale = Vector3.Lerp(ResisSlider.transform.localScale, Vector3.one * 1.5f, 40 * Time.deltaTime);

            SlA.alpha = Mathf.Lerp(SlA.alpha, 1, 15 * Time.deltaTime);
        }
        else
        {
            TiempoRestActual -= Time.deltaTime;
            ResisSlider.transform.localScale = Vector3.Lerp(ResisSlider.transform.localScale, Vector3.one, 9 * Time.deltaTime);
            ResistenciaValor = CaidaVelResisSTOP;
            SlA.alpha = Mathf.Lerp(SlA.alpha, 0.5f, 15 * Time.deltaTime);
        }

        if (Actual >= Max)
        {
            TerminarAgarre();
        }
        else
        {
            Actual -= Descarga * Time.deltaTime;

            // While the struggle runs, the camera follows the enemy and eases its z offset toward
            // -10.
            Camara.posOffset.z = Mathf.Lerp(Camara.posOffset.z, -10f, 2 * Time.deltaTime);
            Camara.player = AI.gameObject;
        }

        Actual = Mathf.Clamp(Actual, 0, Max);

        // A stunned grabber releases the player immediately, even if the bar is not full.
        if (AI.TiempoAturdido > 0)
        {
            TerminarAgarre();
        }
    }

    private void CalcularFuncionesSkill()
    {
        Actual += Carga;
        Izquierda = false;
        Derecha = false;

        // The integer roll from -5 to 4 is multiplied by 1.4 to 3, so the shake angle falls
        // roughly between -15 and 12 degrees.
        float rot = UnityEngine.Random.Range(-5, 5) * UnityEngine.Random.Range(1.4f, 3);

        pivot.localRotation = Quaternion.Euler(0, 0, rot);
        // The pivot grows with the bar; for example, Actual 40 gives a scale of 0.8. Scales under
        // about 0.57, reached when Actual is below about 28.7, snap back to 1.
        pivot.localScale = Vector3.one * Actual / 50;

        if (pivot.localScale.x < 0.57452f)
        {
            pivot.localScale = Vector3.one;
        }
    }

    public void TerminarAgarre()
    {
        gameObject.SetActive(true);
        AI.anim.SetBool("Agarre", false);

        Jugador.SetActive(true);

        AI.EsperaAntesPegar = 2;
        Jugador.GetComponent<JugadorMov>().anim.SetBool("Piso", true);

        Jugador.GetComponent<JugadorMov>().combo.BorrarTiempo = true;
        // This pushes the combo cut timer down so that JugadorMov's ground movement, which needs
        // TiempoRecorte below zero, resumes right away.
        Jugador.GetComponent<JugadorMov>().combo.TiempoRecorte -= Time.deltaTime * 100;
        Jugador.transform.position = AI.transform.position;

        Camara.posOffset.z = ValorOriginalZ;
        Camara.player = Jugador.gameObject;

        AI.Moverse = true;
        GOF.SetActive(true);
        AI.anim.Play("Idle");
        Actual = 0;

        // Deactivating this object stops Update, and the next activation goes through OnEnable to
        // reset the state.
        gameObject.SetActive(false);
    }
}
