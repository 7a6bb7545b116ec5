using UnityEngine;

/// <summary>
/// Actua sobre el ataque instanciado en el jefe.
/// </summary>
public class AtaqueHandler : MonoBehaviour
{
    
    #region Vars
    JefeAIAtaques atq;
    public PosicionerX AnimJefe;
    public Animator anim;
    public Transform Player;
    SaludJugador hp;
    public Transform EfecPosInstnc;
    public GameObject Efecto;
    public JefeAI AI;
    /// <summary>
    /// Only SEGUIR_ESPERAR_ATAQUE has behaviour in Update; the other values do nothing here.
    /// </summary>
    public enum Tipo
    {
        NADA,
        SEGUIR_JUGADOR_Y_ATQUE,
        POS_ALEATORIA,
        SEGUIR_ESPERAR_ATAQUE,
        ATAQUE_DE_MANOS
    }


    /// <summary>
    /// velocidad de movimiento segun player. solo para los que hacen "seguirjugador y atacar" 
    /// </summary>
    [Header("SEGUIR_ESPERAR_ATAQUE")]
    public float Velocidad = 6;

    /// <summary>
    ///tiempo a esperar antes de atacar al jugador. util para los que usan SEGUIR_ESPERAR_ATAQUE 
    /// </summary>
    public float TiempoEsper = 2;
    float Espera = 2;

    /// <summary>
    /// se usa cuando solo se va a hacer el ataque de seguir + ataque.
    /// </summary>
    public float EsperaParaOtroAtaque = 4;

    /// <summary>
    /// cantidad de ataques del total podrá hacer
    /// </summary>
    public int MaximosAtaques = 4;
  
    #region CAMERA SHAKE
    public float Magnitude = 2;
    public float Roughness = 10;
    public float FadeOutTime = 5;
    #endregion


    [Space(15)]
    /// <summary>
    /// porque hasta este punto no he hecho luego funcionar asi que de pana coloco todo a mano al usar el ataque. 
    /// </summary>
    public string AtaqueNombre; 
    public string Idle;
    public string TerminarIdle;
    public string AlTerminarAtaques;
    public int MaximosAtaquesOriginales = 4;
    [Space(20)]
    /// <summary>
    /// nos aseguramos que si vamos a usar un ataque limitado este se habilite
    /// </summary>
    public bool UsarLimiteAtaques;

    public Tipo ConfigAtaq;
    #endregion
    /// <summary>
    /// Resets the idle animation and the attack count each time the object is re-enabled, so a
    /// reused attack starts fresh.
    /// </summary>
    private void OnEnable()
    {
        anim.Play(Idle);
        MaximosAtaques = MaximosAtaquesOriginales;
        done = false;
    }
   
    private void Start()
    {
        // Both lookups expect a SaludJugador in the scene; Update reads hp every frame.
        hp = FindObjectOfType<SaludJugador>();
        Player = FindObjectOfType<SaludJugador>().transform;
        atq = FindObjectOfType<JefeAIAtaques>();
    }
    bool done;
    void Update()
    {
        // Disabling does not stop the rest of this Update from running this frame.
        if (hp.Actual <= 0)
        {
            gameObject.SetActive(false);
        }
        if (ConfigAtaq == Tipo.SEGUIR_ESPERAR_ATAQUE)
        {
            // With no attacks left, the end animations play every frame and following stops.
            if (MaximosAtaques <= 0)
            {
                anim.Play(TerminarIdle);
                AI.anim.Play(AlTerminarAtaques);

                Espera -= Time.deltaTime;
                done = true;// util para hacer algunas rutinas y detener animacion del caminito.
                return;
            }
            else
            {
                // Eases toward the player's x only, keeping its own y and z; at Velocidad 6 and 60
                // fps it closes about 10% of the gap per frame.
                if (TiempoEsper > 0)
                {
                    TiempoEsper -= Time.deltaTime;
                    Vector3 PlayerPos = new Vector3(Player.position.x, transform.position.y, transform.position.z);
                    transform.position = Vector3.Lerp(transform.position, PlayerPos, Velocidad * Time.deltaTime);

                }
                else
                {
                    // TiempoEsper stays at zero or below, so the attack plays each frame until
                    // DAR_TIEMPO sets a new wait.
                    anim.Play(AtaqueNombre);
                }
            }
        }
    }

    public void GENERAR_EFECTO()
    {
        // The spawned effect is destroyed 4 seconds later.
        Destroy(Instantiate(Efecto, EfecPosInstnc.transform.position, Quaternion.identity), 4);
    }
    public void SHAKE_CAMERA()
    {
        // The fade-in of zero starts the shake at full strength.
        EZCameraShake.CameraShaker.Instance.ShakeOnce(Magnitude, Roughness, 0f, FadeOutTime);
    }
    /// <summary>
    /// Restarts the follow wait for T seconds. The attack count only drops when UsarLimiteAtaques
    /// is set; otherwise the follow-and-attack cycle never ends.
    /// </summary>
    public void DAR_TIEMPO(float T)
    {
        TiempoEsper = T;
        anim.Play(Idle);
        if (UsarLimiteAtaques)
        {
            MaximosAtaques--;
        }
    }
}
