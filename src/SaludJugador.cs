/*
 * Owns the player's health and everything that reacts to it. DarDaño applies a hit: it stuns,
 * drops held items, and spawns gore by the GameManager's gore setting. On the hit that takes
 * health to zero, it starts one of two death sequences, chosen at random in Start. Update runs
 * every frame to ease the health bars, count down the stun, play the chosen death, and drive the
 * low-health shake and red borders. OnCollisionEnter2D bounces the stunned body off surfaces using
 * the velocity Update recorded.
 */
using UnityEngine;
using UnityEngine.UI;
public class SaludJugador : MonoBehaviour
{
    
    public float MaximaSalud=100;
    public float Actual = 100;
    public CameraFollow Camara;
    public Rigidbody2D rb;
    public JugadorMov mov;
    public Image BarraVida;
    public Image BarraVidaFalsa;
    public float TiempoEsperaParaQuitar;
    public float TiempoAturdido;
    Vector3 NormalPos;
    bool EnPiso;
    Vector3 UltimaVelocidad;
    public GameObject BloodNormal;
    public GameObject BloodMasiva;
    public GameObject BloodUppercut;
    public GameObject HPBajaUI;
    GameObject Gamepla;
    Vector3 OrPosGameplay;
    GameManager man;
    [Header("Gore Config")]
    public GameObject SangreInstc;
    
    public Sprite[] SPRSangre;
    public Color ColorSangre;
    public Color ColorSangreBack;
    public Color ColorSangreOUTLINE;


    public ParticleSystem SangreVolando;

    /// <summary>
    /// Seconds counted down only after health reaches zero, before the ordinary death sets the
    /// manager's Cubrir flag.
    /// </summary>
    float TiempoParaResetear = 1;
    public string DeadAnim;
    public bool MuertePersonalizada;
    /// <summary>
    /// Set once the custom death starts; from then on DarDaño no longer subtracts health or
    /// restarts the stun.
    /// </summary>
    bool Reproduciendo;
    Color orColor;
    public bool RecupHP;
    public float RecupHpFl;
    void Start()
    {
        orColor = BarraVida.color;
        mov = GetComponent<JugadorMov>();
        rb = GetComponent<Rigidbody2D>();
        // Keeps the ground-check offset so it can be restored after DarDaño zeroes it.
        NormalPos = mov.PosCheck;

        // Needs an object named Gamepla in the scene; its starting local position is the rest
        // point for the low-health shake.
        Gamepla = GameObject.Find("Gamepla");
        OrPosGameplay = Gamepla.transform.localPosition;
        
        man = FindObjectOfType<GameManager>();
        // Integer Random.Range excludes its maximum, so this gives 0 or 1 and picks the custom
        // death half the time.
        MuertePersonalizada = Random.Range(0, 2) >= 1;
        Debug.Log(MuertePersonalizada.ToString() + " Muerte con transfur");
    }

    // Update is called once per frame
    void Update()
    {

        // Eases back the camera roll that DarDaño sets on each hit.
        Camara.transform.localRotation = Quaternion.Lerp(Camara.transform.localRotation, Quaternion.Euler(0, 0, (0)), 3 * Time.deltaTime);
        // The trailing bar holds for TiempoEsperaParaQuitar seconds, which is 1 after each hit,
        // then eases toward the health ratio. With MaximaSalud 100 and Actual 60 it settles at
        // 0.6.
        if (TiempoEsperaParaQuitar<= 0)
        {
            TiempoEsperaParaQuitar = 0;
            BarraVidaFalsa.fillAmount = Mathf.Lerp(BarraVidaFalsa.fillAmount, Actual/MaximaSalud, 4 * Time.deltaTime);
        }
        else
        {
            TiempoEsperaParaQuitar -= Time.deltaTime;
        }
        // During recovery the main bar tints green and rises toward the ratio until RecupHpFl runs
        // out.
        if (BarraVida.fillAmount < Actual / MaximaSalud&&RecupHP)
        {
            BarraVida.color = Color.Lerp(BarraVida.color, Color.green, 5*Time.deltaTime);
            BarraVida.fillAmount = Mathf.Lerp(BarraVida.fillAmount, Actual / MaximaSalud, 5*Time.deltaTime);
            if(RecupHpFl > 0)
            {
                RecupHpFl -= Time.deltaTime;
            }
            else
            {
                RecupHP = false;
            }
        }
        else if(BarraVida.fillAmount >= (Actual / MaximaSalud) - 2)
        {
            RecupHP = false;
            BarraVida.color = Color.Lerp(BarraVida.color, orColor, 5* Time.deltaTime);
            BarraVida.fillAmount = Actual / MaximaSalud;
        }
        // While stunned, movement is off, horizontal speed decays, and the velocity is recorded
        // for the bounce in OnCollisionEnter2D.
        if(TiempoAturdido > 0)
        {
            mov.enabled = false;
            TiempoAturdido -= Time.deltaTime;
            rb.velocity = Vector2.Lerp(rb.velocity, new Vector2(0, rb.velocity.y),0.9f * Time.deltaTime);
            UltimaVelocidad = rb.velocity;
            mov.PosCheck = NormalPos;
        }
        else
        {
            if (SangreVolando.enableEmission)
            {
                SangreVolando.enableEmission = false;
            }
            mov.enabled = true;
            mov.anim.SetBool("Daño", false);
        }

        // Ordinary death: once TiempoParaResetear has run out and the ground box overlaps, Cubrir
        // is set, the body slows, and the camera drifts toward z -5.
        if(Actual <= 0&&!MuertePersonalizada)
        {
            mov.enabled = false;
            mov.anim.SetBool("Piso", (Physics2D.OverlapBox(transform.position + mov.PosCheck, mov.Tamaño, 0, mov.Piso)));
            bool a = (Physics2D.OverlapBox(transform.position + mov.PosCheck, mov.Tamaño, 0, mov.Piso));
            TiempoParaResetear -= Time.deltaTime;
            if (a&&TiempoParaResetear<0)
            {
                FindObjectOfType<GameManager>().Cubrir = true;
                rb.velocity = Vector2.Lerp(rb.velocity, new Vector2(0,0), 7* Time.deltaTime);
                Camara.posOffset.z = Mathf.Lerp(Camara.posOffset.z, -5, 0.3f*Time.deltaTime);
            }
        }
        // Thresholds with MaximaSalud 100: the warning UI shows below 33.3 and the Low animation
        // below about 22.2. Below about 18.2 come strong shake and full red borders; between that
        // and 25 come lighter shake and half borders.
        HPBajaUI.SetActive(Actual < MaximaSalud / 3);
        mov.anim.SetBool("Low", Actual < MaximaSalud / 4.5f);

        if(Actual< MaximaSalud / 5.5f)
        {

            HPBajaUI.GetComponent<Animator>().speed = 2;
            // Resetting to the origin before adding a random offset keeps the shake from drifting
            // across frames.
            Gamepla.transform.localPosition = OrPosGameplay;
            Gamepla.transform.localPosition =Gamepla.transform.localPosition+ Random.insideUnitSphere * 3.5f;
            man.TiempoEnBatalla = 10;
            man.BordesRojos.alpha = Mathf.Lerp(man.BordesRojos.alpha, 1, 7*Time.deltaTime);
        }else if(Actual<MaximaSalud/4 && Actual > MaximaSalud/ 5.5f)
        {
            man.BordesRojos.alpha = Mathf.Lerp(man.BordesRojos.alpha, 0.5f, 7 * Time.deltaTime);
            HPBajaUI.GetComponent<Animator>().speed = 1;
            Gamepla.transform.localPosition = OrPosGameplay;
            Gamepla.transform.localPosition = Gamepla.transform.localPosition + Random.insideUnitSphere * 2.4f;
            man.TiempoEnBatalla = 10;
        }
        // From a quarter of max health up the gameplay root rests at its origin and the red
        // borders fade out.
        if (Actual >= MaximaSalud / 4)
        {
            Gamepla.transform.localPosition = OrPosGameplay;
            man.BordesRojos.alpha = Mathf.Lerp(man.BordesRojos.alpha, 0, 7 * Time.deltaTime);
        }
        if(Actual <= 0&&MuertePersonalizada)
        {
            // The custom death replays DeadAnim and keeps easing horizontal speed to zero every
            // frame.
            rb.velocity = Vector2.Lerp(new Vector2(rb.velocity.x, rb.velocity.y), new Vector2(0,rb.velocity.y), 5*Time.deltaTime);
            mov.enabled = false;
            if (DeadAnim != "")
            {
                mov.anim.Play(DeadAnim);
            }
            man.ResetearElJuegoTecla = true;
            mov.MovX = 0;
        }


        
    }
    public void DarDaño(float daño,float TiempoAturdir,string animacion)
    {
        FindObjectOfType<GameManager>().TiempoEnBatalla = 5;
        // Integer Random.Range(-2,2) gives -2 to 1, so a 12-point hit rolls the camera by -20,
        // -10, 0 or 10 degrees.
        Camara.transform.localRotation = Quaternion.Euler(0, 0, daño * Random.Range(-2,2)/1.2f);
        mov.combo.DESGRAB_ENEMIGO(0);
        FindObjectOfType<GameManager>().DañoTotalRecibido += daño;
        RecupHpFl = 0;
        RecupHP = false;
        // With brutal gore, the screen overlay appears on 3 of 5 rolls and a floor splat on 2 of
        // 3; otherwise the overlay appears on 1 roll in 5.
        if (man.TipoDeGore == Gore.BRUTAL)
        {
            if (Random.Range(0, 5) >= 2)
            {
                FindObjectOfType<BloodOverlay>().Añadir_Sangre_Overlay(Random.Range(1, 3), ColorSangre, ColorSangreOUTLINE);
            }

            SangreVolando.enableEmission = true;
            if (Random.Range(0, 3) >= 1)
            {
                SpriteRenderer sangrev = Instantiate(SangreInstc, transform.localPosition, Quaternion.Euler(0, 0, Random.Range(-180, 360))).GetComponent<SpriteRenderer>();
                sangrev.sprite = SPRSangre[Random.Range(0, SPRSangre.Length)];
                sangrev.color = ColorSangreBack;
                sangrev.maskInteraction = SpriteMaskInteraction.VisibleOutsideMask;
                sangrev.sortingOrder = -9;
                Destroy(sangrev.gameObject, 7);
            }
        }else
        {
            if(Random.Range(0, 5) >= 4)
            {
                FindObjectOfType<BloodOverlay>().Añadir_Sangre_Overlay(Random.Range(0, 2), ColorSangre, ColorSangreOUTLINE);
            }
        }
        man.PlayBatalla = true;

        if (mov.combo.ObjetoItem != null)
        {
            mov.combo.Soltar_Item();

        }
        mov.combo.VER_OBJETO(0);
        TiempoEsperaParaQuitar = 1;
        // Zeroed for the stun; Update restores it from NormalPos on each stunned frame.
        mov.PosCheck = Vector2.zero;
        // Captured before the subtraction so the block below can tell that this hit crossed zero.
        // Example: Actual 10 and a 15-point hit leave -5 with vivo true, and the next hit sees
        // vivo false.
        bool vivo = Actual > 0;
        if (!Reproduciendo)
        {
            Actual -= daño;
            TiempoAturdido = TiempoAturdir;
            mov.anim.Play(animacion);
            mov.anim.SetBool("Daño", true);
        }
        
        // Death handling runs once, on the hit that takes health to zero or below.
        if (Actual <= 0 && vivo)
        {
            man.PuedePausar = false;
            man.PausarJuegoEntero = false;
            if (man.m)
            {
                man.Hacer_Slow_motion(true);
                man.m.StartCoroutine(man.m.Game_Over());
            }
            // The custom death launches the body 10 units sideways by its facing, freezes every
            // EnemyAI in its Idle animation, and stops player movement.
            if (MuertePersonalizada)
            {
                mov.MovX = 0;
                if (mov.Volteo)
                {
                    rb.velocity = new Vector2(10, 0);
                }
                else
                {
                    rb.velocity = new Vector2(-10, 0);
                }

               
                Camara.posOffset.z = Mathf.Lerp(Camara.posOffset.z, -5, 0.3f * Time.deltaTime);
                mov.combo.Soltar_Item();
                mov.combo.VER_OBJETO(0);
                mov.anim.SetBool("Mover", false);
                mov.anim.SetBool("Item", false);
                mov.combo.enabled = false;
                foreach (EnemyAI e in FindObjectsOfType<EnemyAI>())
                {
                    e.enabled = false;
                    e.anim.Play("Idle");
                }
                mov.OrVelocidad = 0;
                mov.Parar = true;
                if (DeadAnim != "")
                {
                    mov.anim.Play(DeadAnim);
                }else
                {
                    mov.anim.SetBool("Muerte", true);
                    mov.combo.Soltar_Item();
                    mov.combo.VER_OBJETO(0);
                    mov.anim.SetBool("Item", false);
                    mov.combo.enabled = false;
                }
                mov.enabled = false;
                 man.ResetearElJuegoTecla = true;
                 Reproduciendo = true;
            }
            else
            {
                mov.anim.SetBool("Muerte", true);
                mov.combo.Soltar_Item();
                mov.combo.VER_OBJETO(0);
                mov.anim.SetBool("Item", false);
                mov.combo.enabled = false;
            }
        }
    }
    void OnCollisionEnter2D(Collision2D col)
    {
        // Only a stunned body bounces. The recorded velocity is reflected off the first contact
        // normal, and its speed is divided by 1.7 but never drops below 4. Example: speed 17
        // leaves at 10, and speed 5 leaves at 4.
        if(TiempoAturdido > 0)
        {
            float mag = UltimaVelocidad.magnitude;
            Vector3 dir = Vector3.Reflect(UltimaVelocidad.normalized, col.contacts[0].normal);
            rb.velocity = dir * Mathf.Max((mag / 1.7f), 4);
            if (man.TipoDeGore == Gore.BRUTAL)
            {
                if (rb.velocity.magnitude > 2)
                {
                    SpriteRenderer sangrev = Instantiate(SangreInstc, col.contacts[0].point, Quaternion.Euler(0, 0, Random.Range(-180, 360))).GetComponent<SpriteRenderer>();
                    sangrev.sprite = SPRSangre[Random.Range(0, SPRSangre.Length)];
                    sangrev.color = ColorSangre;
                    Destroy(sangrev.gameObject, 7);
                    Destroy(Instantiate(BloodNormal, col.contacts[0].point, Quaternion.Euler(0, 0, 0)), 5);
                }
                }else
            {
                // Without brutal gore, a splat needs speed above 5 and a 1-in-3 roll.
                if (rb.velocity.magnitude > 5 && Random.Range(0, 3) >= 2)
                {
                    
                    SpriteRenderer sangrev = Instantiate(SangreInstc, col.contacts[0].point, Quaternion.Euler(0, 0, Random.Range(-180, 360))).GetComponent<SpriteRenderer>();
                    sangrev.sprite = SPRSangre[Random.Range(0, SPRSangre.Length)];
                    sangrev.color = ColorSangre;
                    Destroy(sangrev.gameObject, 7);


                }
            }
            
        }
        
    }
    
}
