/*
 * Drives a throwable pickup item from lying on the ground, through being equipped and thrown, to
 * hitting enemies and finally fading out. ConfigurarParaLanzamiento prepares the thrown shape, and
 * OnCollisionEnter2D reacts to fast impacts by setting flags (WaitFor, Clavado, DeleteObject,
 * canCol) that Update's timers then read. A hit on an enemy can deal damage, stain the item with
 * the enemy's blood colour, kill the enemy outright or embed the item in it for a few seconds
 * before it drops. Once spent, the item and its gore sprite fade and the object destroys itself.
 */
using UnityEngine;
using DitzeGames.Effects;
public class ItemHitbox : MonoBehaviour
{
    public bool SePuedePegar;
    public GameObject Instancier;
    public bool Special;
    public GameObject Rotura;
    [Space(15)]
    public SpriteRenderer gore;
    public bool Lanzado;
    public GameObject HitboxEtc;
    public Vector2 SizeBox;
    public HitBox hitBox;
    public GameObject ImpactEfecto;
    public AudioClip[] ImpactoSND;
    AudioSource src;
    public GameObject Shadow;
    [Space(15)]
    public AudioClip[] funniSound;
    [Space(15)]
    public SistemaCombo comboSys;
    public GameObject Control;
    public SpriteRenderer REnder;
    public Sprite Normal;
    public Sprite Activado;
    public bool Activacion;
    private Vector3 UltimaVelocidad;
    Rigidbody2D rb;
    public bool WaitFor;
    EnemyAI Enemigo;
    bool DeleteObject;
    /// <summary>
    /// Update only lets a thrown item count as landed while Usos is above zero; at zero or below, a
    /// marked and slowed item starts fading instead.
    /// </summary>
    public int Usos = 3;
    public float TiempoRecorte = 0.5f;
    public Color NoColor;
    public bool PuedeColocarse;
    public GameObject TransfurOBJ;
    public string TransNmbBlancoCono;
    [Header("Ajustes")]
    public string Nombre;
    public string NombreIngles;
    public Sprite ImagenSpr;
    public Vector3 Posicion;
    public Vector3 Rotacion;
    public bool PuedeClavarse;
    public float VidaObjetoMAX = 70;
    public float VidaObjeto = 70;

    void Awake()
    {
        // Both components are cached here because collision handling and Update use them on every
        // call.
        rb = GetComponent<Rigidbody2D>();
        src = GetComponent<AudioSource>();
    }
    public void ConfigurarParaLanzamiento()
    {
        // Swaps the pickup collider for the throw size in SizeBox, hides the pickup prompt object
        // and enables the damage hitbox, so the flight uses the larger box and can hurt enemies.
        GetComponent<BoxCollider2D>().size = SizeBox;
        Control.SetActive(false);
        HitboxEtc.SetActive(true);
    }
    void OnCollisionEnter2D(Collision2D col)
    {
        // Only impacts faster than 3 units per second count, and volume and shake scale with
        // speed: at speed 8 the clip plays at volume 2 and the shake strength is about 4.7.
        if (rb.velocity.magnitude > 3)
        {

            src.PlayOneShot(ImpactoSND[Random.Range(0, ImpactoSND.Length)], rb.velocity.magnitude/4);
            CameraEffects.ShakeOnce(0.3f, rb.velocity.magnitude/1.7f);
            Instantiate(ImpactEfecto, col.GetContact(0).point, this.transform.rotation);
            if (col.gameObject.tag.Equals("Enemy"))
            {
                // canCol is cleared when the item embeds, so after that no enemy impact reaches
                // this branch.
                if (canCol)
                {
                    // An enemy hit resets the battle timer to 7, moves the item to layer 14 at
                    // once and arms WaitFor, which opens the short hit window in Update.
                    FindObjectOfType<GameManager>().TiempoEnBatalla = 7;
                    gameObject.layer = 14;
                    Enemigo = col.gameObject.GetComponent<EnemyAI>();
                    BossHurtBoxHandler Hd = col.gameObject.GetComponent<BossHurtBoxHandler>();
                    WaitFor = true;
                    // v runs from 0 to 9, so the extra sound at v > 8 plays on one enemy hit in
                    // ten.
                    int v = Random.Range(0, 10);
                    // An enemy with a BossHurtBoxHandler only gets the overlay and the stain in
                    // the handler's colours, then the method returns, skipping damage, sounds and
                    // embedding.
                    if (Hd)
                    {
                        // Screen blood is added only when the hit happens within 8 units of the
                        // player; Random.Range(1, 3) passes 1 or 2.
                        if (Vector2.Distance(col.transform.localPosition, Enemigo.Player.localPosition) < 8)
                        {
                            FindObjectOfType<BloodOverlay>().Añadir_Sangre_Overlay(Random.Range(1, 3), Hd.ColorSangre, Hd.ColorSangreOUTLINE);
                        }
                        if (gore != null)
                        {
                            gore.enabled = true;
                            gore.color = Hd.ColorSangre;
                            // goreNew keeps the blood colour with alpha 0 and is the target the
                            // stain fades toward in Update.
                            goreNew = gore.color;
                            goreNew.a = 0;
                        }
                        return;
                    }
                    else if (gore != null)
                    {
                        gore.enabled = true;
                        gore.color = Enemigo.ColorSangre;
                        goreNew = gore.color;
                        goreNew.a = 0;
                    }

                    if (Vector2.Distance(col.transform.localPosition, Enemigo.Player.localPosition) < 8)
                    {
                        FindObjectOfType<BloodOverlay>().Añadir_Sangre_Overlay(Random.Range(1, 3), Enemigo.ColorSangre, Enemigo.ColorSangreOUTLINE);
                    }
                    if (v > 8)
                    {
                        src.PlayOneShot(funniSound[Random.Range(0,funniSound.Length)], 2f);
                    }
                    // Brutal gore: a roll of 4 out of 0 to 4 (one hit in five) kills by gore with
                    // damage equal to the enemy's own Vida; otherwise an item that can embed does
                    // so on a second roll of 3 or 4, two in five.
                    if (FindObjectOfType<GameManager>().TipoDeGore == Gore.BRUTAL)
                    {

                        if (Random.Range(0, 5) >= 4)
                        {
                            CameraEffects.ShakeOnce(0.3f, 20);
                            Enemigo.GORE_KILL();
                            Enemigo.DarDaño(col.gameObject.GetComponent<EnemyAI>().Vida, 0.5f, "Hit2");
                        }
                        else if (PuedeClavarse && Random.Range(0, 5) >= 3)
                        {
                            REnder.sprite = Normal;
                            CameraEffects.ShakeOnce(0.3f, 20);
                            Enemigo.DarDaño(hitBox.daño, 1.7f, "Hit3");
                            transform.parent = Enemigo.render.transform;
                            rb.bodyType = RigidbodyType2D.Static;
                            rb.freezeRotation = true;
                            rb.velocity = Vector2.zero;
                            GetComponent<Collider2D>().enabled = false;
                            Instantiate(Enemigo.BloodMasiva, this.transform.position, this.transform.rotation);
                            HitboxEtc.SetActive(false);
                            Shadow.SetActive(false);
                            Clavado = true;
                            canCol = false;
                            Destroy(HitboxEtc);
                        }
                    }
                    else
                    {
                        // Other gore settings: embedding succeeds on rolls of 2 to 4 (three in
                        // five), and the gore kill below rolls separately, so one hit can do both.
                        if (PuedeClavarse && Random.Range(0, 5) >= 2)
                        {
                            REnder.sprite = Normal;
                            CameraEffects.ShakeOnce(0.3f, 20);
                            Enemigo.DarDaño(hitBox.daño, 1.7f, "Hit3");
                            transform.parent = Enemigo.render.transform;
                            rb.bodyType = RigidbodyType2D.Static;
                            rb.freezeRotation = true;
                            rb.velocity = Vector2.zero;
                            GetComponent<Collider2D>().enabled = false;
                            Instantiate(Enemigo.BloodMasiva, this.transform.position, this.transform.rotation);
                            HitboxEtc.SetActive(false);
                            Shadow.SetActive(false);
                            Clavado = true;
                            canCol = false;
                            Destroy(HitboxEtc);
                        }
                        if (Random.Range(0, 5) >= 2)
                        {
                            Enemigo.GORE_KILL();
                            CameraEffects.ShakeOnce(0.3f, 20);
                            Enemigo.DarDaño(col.gameObject.GetComponent<EnemyAI>().Vida, 0.5f, "Hit2");
                        }
                    }
                }

            }
            // Any impact above the speed limit, enemy or not, puts the item on layer 14 and arms
            // WaitFor.
            gameObject.layer = 14;
            WaitFor = true;
        }
    }
    /// <summary>
    /// Seconds the hitbox stays active after an impact while the item is thrown; Update counts it
    /// down.
    /// </summary>
    public float Wait = 0.2f;
    /// <summary>
    /// Seconds an embedded item stays stuck before it falls.
    /// </summary>
    float ParaCaer = 3f;
    bool canCol = true;
    bool Clavado;
    Color goreNew;
    void Update()
    {
        // While embedded, Update does nothing else until ParaCaer runs out; then the item
        // detaches, turns dynamic with its collider back on and is marked for deletion.
        if (Clavado)
        {
            if (ParaCaer > 0)
            {
                ParaCaer -= Time.deltaTime;
                return;
            }
            else
            {
                gameObject.layer = 14;
                transform.parent = null;
                Clavado = false;
                rb.freezeRotation = false;
                Shadow.SetActive(false);
                DeleteObject = true;
                GetComponent<Collider2D>().enabled = true;
                rb.bodyType = RigidbodyType2D.Dynamic;
            }
        }
        // && binds tighter than ||, so the fade runs either when the item is marked, nearly still
        // (under 1) and out of uses, or whenever HitboxEtc has been destroyed, as after embedding.
        if (DeleteObject && (rb.velocity.magnitude < 1 && Usos <= 0) || HitboxEtc == null)
        {
            if (HitboxEtc != null)
            {
                HitboxEtc.SetActive(false);
            }
            Shadow.SetActive(false);
            // The colour moves 2.5 × deltaTime of the way to NoColor each frame, so destruction at
            // alpha below 0.02 only happens if NoColor's alpha is under that value.
            REnder.color = Color.Lerp(REnder.color, NoColor, 2.5f * Time.deltaTime);
            if (gore != null)
            {
                gore.color = Color.Lerp(gore.color, goreNew, 2.5f * Time.deltaTime);
            }
            if (REnder.color.a < 0.02f)
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            // A thrown item with uses left counts as landed once its speed drops below 1, which
            // hands control back to the pickup code below.
            if (Usos > 0)
            {
                if (rb.velocity.magnitude < 1)
                { Lanzado = false; }
            }
        }
        // After an impact the hitbox stays on while Wait is positive and canCol holds, and turns
        // off once Wait drops below zero; DeleteObject is set on every such frame.
        if (WaitFor && Lanzado)
        {
            if (Wait > 0)
            {
                Wait -= Time.deltaTime;
            }
            if (Wait < 0)
            {
                if (HitboxEtc != null)
                {
                    HitboxEtc.gameObject.SetActive(false);
                }
            }
            else if (Wait > 0 && canCol)
            {
                HitboxEtc.SetActive(true);
            }
            DeleteObject = true;
            // Knockback is applied once and Enemigo is then cleared; both velocity components use
            // Fuerza.x, with x negated when Volteo is set on the combo system's mover. Without a
            // combo system the rest of Update is skipped.
            if (Enemigo != null && Wait > 0 && canCol)
            {
                if (comboSys == null)
                {
                    return;
                }
                    if (comboSys.mov.Volteo)
                { Enemigo.GetComponent<Rigidbody2D>().velocity = new Vector2(-hitBox.Fuerza.x, hitBox.Fuerza.x); }
                else
                { Enemigo.GetComponent<Rigidbody2D>().velocity = new Vector2(hitBox.Fuerza.x, hitBox.Fuerza.x); }
                Enemigo = null;
            }
        }
        // Nothing below runs while the item is in flight.
        if (Lanzado)
        {
            return;
        }
        // Activacion shows the highlighted sprite, and the prompt object only while the player
        // holds no item.
        if (Activacion)
        {
            REnder.sprite = Activado;
            if (comboSys.ObjetoItem == null)
            {
                Control.SetActive(true);
            }
        }
        else
        {
            Control.SetActive(false);
            REnder.sprite = Normal;
        }
        // Pressing X while the player is alive, holds no item and has no AI set in the combo
        // system equips this item and deactivates its object.
        if (comboSys && comboSys.mov.GetComponent<SaludJugador>().Actual > 0 && Input.GetKeyDown(KeyCode.X))
        {
            if (comboSys.ObjetoItem == null && comboSys.AI == null)
            {
                comboSys.EQUIPAR_ITEM(this);
                this.gameObject.SetActive(false);
            }
        }
    }
}
