/*
 * Drives a player's unarmed attacks, held items and enemy grabs from keyboard input each frame.
 * Update first stops while the player is stunned and alive. It then casts short rays left and
 * right against the ground mask and scans for nearby items. After that it takes one of three
 * paths: holding a grabbed enemy (AI), holding an item (ObjetoItem), or empty-handed. The shared
 * TiempoRecorte cooldown halts movement and blocks new attacks while positive, and its expiry
 * clears the combo chain. The public methods are called from outside with names, times or forces,
 * and they change the state that Update reads on later frames.
 */
using DitzeGames.Effects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class SistemaCombo : MonoBehaviour
{
    SaludJugador jugSal;
    public JugadorMov mov;
    /// <summary>
    /// Cooldown in seconds. While it is above zero, Update counts it down and stops movement; at
    /// zero or below, attacks may start and the combo window is closed.
    /// </summary>
    public float TiempoRecorte;
    public Text TiempoDebug;

    AudioSource src;
    public AudioClip[] SonidosWosh;
    public int Combos;
    public bool ParaMasCombos;
    public string NuevoCombo;

    public float XMov;
    public HitBox[] Hitboxes;
    /// <summary>
    /// One-shot flag: on the next cooled-down frame it makes the cooldown reset to 0.4 instead of
    /// ticking down, and then it clears itself.
    /// </summary>
    public bool BorrarTiempo;

    /// <summary>
    /// Item currently held; null means the empty-handed combo path runs.
    /// </summary>
    public ItemHitbox ObjetoItem;
    /// <summary>
    /// Radius of the item scan circle, centred at transform.position + offset; OnDrawGizmos draws
    /// the same circle.
    /// </summary>
    public float CircleCheck;
    public Vector3 offset;
    public LayerMask ObjetoMask;

    public GameObject ObjetoView;
    public GameObject ColocarsePanel;
    public GameObject ColocandosePanel;
    public Slider ColocandoseBarra;
    /// <summary>
    /// True while the place key is held toward a transformation; releasing the key resets the
    /// progress bar to zero.
    /// </summary>
    public bool Colocandose;
    /// <summary>
    /// Player speed captured in Start, used to restore mov.OrVelocidad when an item leaves the
    /// hand.
    /// </summary>
    float OrVelocidad;
    Collider2D TemporalObj;
    /// <summary>
    /// True from the first frame the throw key is accepted until LANZAR_EL_ITEM or Soltar_Item
    /// clears it.
    /// </summary>
    public bool Lanzando;
    public Slider CargaFuerzaItem;
    /// <summary>
    /// Colliders found by the latest item scan, refilled every unstunned frame.
    /// </summary>
    public Collider2D[] IT;

    [Space(15)]
    public LerpPos_Rot_Scl LerpItemPanel;

    [Header("Items")]
    public float SpeedPon = 5f;

    [Header("UI")]
    public Color InactivePanel;
    public Color ActivePanel;
    public Image KeyParaEspecial;
    public Image KeyParaEquipar;
    public Image KeyParaSoltar;
    public Image KeyParaLanzar;
    public Image KeyParaPegar;
    GameObject EquipedItem;

    [Space(15)]
    public Slider VidaObj;
    Image fillHP;
    public TextMeshProUGUI UsosObj;
    public GameObject UsosObjPiv;
    RaycastHit2D hit;
    RaycastHit2D hit2;

    public string nombreTransfur;
    public bool CONVERTIDO;

    public KeyCode Tecla = KeyCode.Z;
    [Header("Key codes")]
    public KeyCode AtaqueK;
    public KeyCode DropeoK;
    public KeyCode ColocarseK;
    public KeyCode LanzarK;

    #region Unpegable
    public TextMeshProUGUI NombreObjeto;
    public Image ImagenObjeto;
    public SpriteRenderer EnMano;
    #endregion
    #region Pegable
    public SpriteRenderer ItemEnManoPegable;
    /// <summary>
    /// Speeds saved by EQUIPAR_ITEM and put back by Reload_Velocidad_Al_S_Agua; both stay 0 until
    /// an item is equipped.
    /// </summary>
    float RepuestoMov, RespuestoAir;
    /// <summary>
    /// Slowed speeds for a stickable item, applied only while a throw is being charged.
    /// </summary>
    float NewVelMov;
    float NewVelAir;
    public bool EnTriggerCont;
    #endregion
    #region Funni sounds
    [Header("funni")]
    public AudioClip[] funniMeme;
    #endregion

    public Transform InstancierPosActiv;

    [Header("Agarre")]
    public EnemyAI AI;
    public SpriteRenderer RenderEnemGrab;
    public float MaxAgarreTemp = 3f;
    /// <summary>
    /// Seconds left in the current grab, reset to MaxAgarreTemp on every release.
    /// </summary>
    float currentTempGrab;
    #region izquierda o derecha?
    [Space(20)]
    public bool Left, Right;
    #endregion
    GameManager man;
    // Start is called before the first frame update
    void Start()
    {
        // EquipedItem is assigned only if the object exists; EQUIPAR_ITEM later reads its
        // activeSelf without a check.
        if (GameObject.Find("EquipedItem"))
        {
            EquipedItem = GameObject.Find("EquipedItem");
        }
        man = FindObjectOfType<GameManager>();
        LerpItemPanel.PonerYEnCero = true;
        src = GetComponent<AudioSource>();
        mov.combo = this;
        jugSal = mov.GetComponent<SaludJugador>();

        OrVelocidad = mov.Velocidad;

        // GameObject.Find returns null when no object has that name, so each of these lookups
        // throws if the scene lacks the named UI object.
        VidaObj = GameObject.Find("VidaObjetoSLD").GetComponent<Slider>();
        UsosObj = GameObject.Find("USOS_OBJ").GetComponent<TextMeshProUGUI>();
        UsosObjPiv = GameObject.Find("USOS_OBJ_PIVOT");
        fillHP = VidaObj.fillRect.GetComponent<Image>();

        currentTempGrab = MaxAgarreTemp;

        #region UI
        KeyParaEspecial = GameObject.Find("KeySpecial").GetComponent<Image>();
        KeyParaEquipar = GameObject.Find("CEquipPn").GetComponent<Image>();
        KeyParaSoltar = GameObject.Find("KeySoltarPn").GetComponent<Image>();
        KeyParaLanzar = GameObject.Find("KeyLanzarPn").GetComponent<Image>();
        KeyParaPegar = GameObject.Find("KeyPegar").GetComponent<Image>();
        #endregion
    }

    // Update is called once per frame
    void Update()
    {

        // The early return also skips the cooldown countdown, so TiempoRecorte is frozen while
        // stunned.
        if (jugSal.TiempoAturdido > 0f && jugSal.Actual > 0f)
            return;

        // Right ray: a hit sets Right and clears Left.
        hit = Physics2D.Raycast(mov.transform.position, Vector2.right, 3f, (int)mov.Piso);
        if (hit.collider == null)
        {
            Right = false;
            Debug.DrawRay(mov.transform.position, Vector2.right * 3f, Color.black, 0.1f);
        }
        else
        {
            Right = true;
            Left = false;
            Debug.DrawRay(mov.transform.position, Vector2.right * 3f, Color.red, 0.1f);
        }
        // The left ray runs second. When walls are found on both sides, Left ends up true and
        // Right false; when neither ray hits, both are false.
        hit2 = Physics2D.Raycast(mov.transform.position, Vector2.left, 3f, (int)mov.Piso);
        if (hit2.collider == null)
        {
            Left = false;
            Debug.DrawRay(mov.transform.position, Vector2.left * 3f, Color.black, 0.1f);
        }
        else
        {
            Right = false;
            Left = true;
            Debug.DrawRay(mov.transform.position, Vector2.left * 3f, Color.red, 0.1f);
        }
        IT = Physics2D.OverlapCircleAll(transform.position + offset, CircleCheck, ObjetoMask);
        // Every collider in the circle must carry an ItemHitbox, or these GetComponent calls
        // throw.
        if (IT.Length != 0 && mov.GetComponent<SaludJugador>().TiempoAturdido <= 0f)
        {
            foreach (var c in IT)
            {
                // Only items within 2 units of the unoffset position are armed and linked to this
                // combo system. TemporalObj keeps the last such item in the array. Items outside
                // the scan circle are left untouched.
                if (Vector2.Distance(transform.position, c.transform.position) < 2f)
                {
                    c.GetComponent<ItemHitbox>().Activacion = true;
                    c.GetComponent<ItemHitbox>().comboSys = this;
                    TemporalObj = c;
                }
                else
                {
                    c.GetComponent<ItemHitbox>().Activacion = false;
                    c.GetComponent<ItemHitbox>().comboSys = null;
                }
            }
        }
        if (AI != null)
        {



            // The grabbed enemy is hidden, and its grab sprite is drawn on the player instead.
            AI.gameObject.SetActive(false);
            RenderEnemGrab.sprite = AI.AgarreSpr;



            // Movement is disabled and zeroed on every frame of the grab, so the player stays
            // still until release.
            mov.enabled = false;
            mov.rb.velocity = Vector2.zero;
            XMov = 0;
            mov.MovX = 0;

            mov.anim.SetBool("Z", Input.GetKey(Tecla));
            // FloorToInt of the raw axis gives the animator -1, 0 or 1 for keyboard input.
            mov.anim.SetInteger("X", Mathf.FloorToInt(Input.GetAxisRaw("Horizontal")));
            mov.anim.SetInteger("Y", Mathf.FloorToInt(Input.GetAxisRaw("Vertical")));
            // An early release with X is allowed only once the remaining time drops below
            // MaxAgarreTemp / 1.9. With the default 3 s that is about 1.58 s left, so after
            // roughly 1.42 s of holding. This release pushes the enemy with force 2.
            if (Input.GetKeyDown(KeyCode.X) && currentTempGrab < MaxAgarreTemp / 1.9f)
            {
                mov.anim.Play("G_Colin_Desgrab");
                DESGRAB_ENEMIGO(2f);
            }

            // When the timer runs out, the enemy is released automatically with no push.
            currentTempGrab -= Time.deltaTime;
            if (currentTempGrab <= 0f)
            {
                mov.anim.Play("G_Colin_Desgrab");
                DESGRAB_ENEMIGO();
            }
            // Returning here skips the cooldown, combo and item logic below for the whole grab.
            return;
        }
        else
        {
            if (ObjetoItem)
            {
                // Items that cannot be stuck: these can be dropped, carried toward a
                // transformation with the place key, or thrown.
                if (!ObjetoItem.SePuedePegar)
                {
                    if (Input.GetKeyDown(DropeoK))
                    {

                        Soltar_Item();

                    }
                    // The first press starts placing. Holding the key then fills the bar, and
                    // letting go cancels it.
                    if (Input.GetKeyDown(ColocarseK))
                    {
                        if (!Colocandose)
                        {
                            Colocandose = true;
                            ColocandosePanel.SetActive(Colocandose);
                        }
                    }
                    if (Colocandose)
                    {
                        if (Input.GetKey(ColocarseK))
                        {

                            KeyParaLanzar.color = Color.Lerp(KeyParaLanzar.color, InactivePanel, 5f * Time.deltaTime);
                            KeyParaEquipar.color = Color.Lerp(KeyParaEquipar.color, ActivePanel, 5f * Time.deltaTime);
                            KeyParaSoltar.color = Color.Lerp(KeyParaSoltar.color, InactivePanel, 5f * Time.deltaTime);

                            // The Slider clamps value to maxValue, so the equality below is
                            // reached exactly. For example, with maxValue 10 and the default
                            // SpeedPon of 5, the key must be held about two seconds.
                            ColocandoseBarra.value += SpeedPon * Time.deltaTime;
                            if (ColocandoseBarra.value == ColocandoseBarra.maxValue)
                            {
                                // FindObjectOfType returns null when nothing matches, so this line
                                // throws if the scene has no ContinuarFase.
                                FindObjectOfType<ContinuarFase>().gameObject.SetActive(false);
                                // On completion, the item's TransfurOBJ is spawned at the player's
                                // local position and the item is destroyed. The camera then
                                // follows the spawn's VidaEemigo child, and every enemy is
                                // flagged.
                                GameObject sr = Instantiate(ObjetoItem.TransfurOBJ, mov.transform.localPosition, mov.transform.localRotation);
                                Destroy(ObjetoItem.gameObject);
                                FindObjectOfType<CameraFollow>().player = sr.GetComponentInChildren<VidaEemigo>().gameObject;
                                foreach (var en in FindObjectsOfType<EnemyAI>())
                                {
                                    en.PLAYERCONVERTIDO = true;
                                }
                                CONVERTIDO = true;
                                // The player is frozen with a 99 s cooldown, and this component
                                // disables itself. The return keeps the destroyed item from being
                                // used later in this frame.
                                TiempoRecorte = 99f;
                                mov.Parar = true;
                                mov.OrVelocidad = 0f;
                                mov.Salto = 0f;
                                mov.MovX = 0f;
                                mov.anim.enabled = false;
                                mov.anim.Play("Colin_Grab_Item_Idle");
                                mov.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                                mov.enabled = false;
                                LerpItemPanel.PonerYEnCero = true;
                                this.enabled = false;
                                return;
                            }

                        }
                        else
                        {
                            // Progress is not kept: releasing the key hides the panel and empties
                            // the bar.
                            if (Input.GetKeyUp(ColocarseK))
                            {
                                ColocandosePanel.SetActive(false);
                                ColocandoseBarra.value = 0f;
                                Colocandose = false;
                            }
                        }
                    }
                    // Color.Lerp with 5 × deltaTime eases the key prompts toward the inactive
                    // color a little each frame rather than switching at once.
                    if (!Lanzando && !Colocandose)
                    {
                        KeyParaLanzar.color = Color.Lerp(KeyParaLanzar.color, InactivePanel, 5f * Time.deltaTime);
                        KeyParaEquipar.color = Color.Lerp(KeyParaEquipar.color, InactivePanel, 5f * Time.deltaTime);
                        KeyParaSoltar.color = Color.Lerp(KeyParaSoltar.color, InactivePanel, 5f * Time.deltaTime);
                    }

                    // A throw starts only when the cooldown is strictly below zero, so a value of
                    // exactly 0 blocks it. Placing or EnTriggerCont also blocks it.
                    if (Input.GetKey(LanzarK) && TiempoRecorte < 0f && !Colocandose && !EnTriggerCont)
                    {
                        Lanzando = true;
                    }

                    // Starting a throw cancels any placing in progress.
                    if (Lanzando)
                    {
                        KeyParaLanzar.color = Color.Lerp(KeyParaLanzar.color, ActivePanel, 5f * Time.deltaTime);
                        KeyParaEquipar.color = Color.Lerp(KeyParaEquipar.color, InactivePanel, 5f * Time.deltaTime);
                        KeyParaSoltar.color = Color.Lerp(KeyParaSoltar.color, InactivePanel, 5f * Time.deltaTime);
                        ColocandosePanel.SetActive(false);
                        ColocandoseBarra.value = 0f;
                        Colocandose = false;

                        #region Lanzar objeto
                        if (Input.GetKey(LanzarK))
                        {
                            CargaFuerzaItem.gameObject.SetActive(true);

                            // Charge grows at 15 per second up to the slider's maximum; for
                            // example, holding for 0.5 s gives 7.5. LANZAR_EL_ITEM reads this
                            // value as damage and force.
                            CargaFuerzaItem.value += 15 * Time.deltaTime;
                        }
                        else
                        {
                            // Releasing the key only starts the throw animation, or sets AireItem
                            // in the air. The item itself leaves in LANZAR_EL_ITEM, and Lanzando
                            // stays true until then.
                            if (Input.GetKeyUp(LanzarK))
                            {
                                if (mov.EnPiso)
                                    mov.anim.Play("Colin_Item_Throw");
                                else
                                    mov.anim.SetBool("AireItem", true);

                                // Random.Range(0, 10) returns an integer from 0 to 9, so only 8 or
                                // 9 pass: a 20% chance.
                                if (Random.Range(0, 10) >= 8)
                                {
                                    src.PlayOneShot(funniMeme[Random.Range(0, funniMeme.Length)]);
                                }
                            }
                        }
                        #endregion
                    }
                }
                else
                {
                    // Stickable item: the health bar eases toward the item's current VidaObjeto,
                    // and its fill eases back to white.
                    VidaObj.value = Mathf.Lerp(VidaObj.value, ObjetoItem.VidaObjeto, 5f * Time.deltaTime);
                    fillHP.color = Color.Lerp(fillHP.color, Color.white, 7f * Time.deltaTime);

                    // Melee attacks with the item are blocked while a throw is charging.
                    if (Input.GetKeyDown(Tecla))
                    {

                        if (!Lanzando)
                        {

                            GestionarCombos_Melee();

                        }
                    }
                    if (Input.GetKeyDown(DropeoK))
                    {

                        Soltar_Item();

                    }
                    if (Input.GetKeyDown(ColocarseK))
                    {
                        // The place key activates the item only when it has something to spawn.
                        if (ObjetoItem.Instancier != null)
                        {
                            if (!Lanzando)
                            {

                                ActivacionItem();

                            }
                        }
                    }
                    if (!Lanzando && !Colocandose)
                    {
                        KeyParaLanzar.color = Color.Lerp(KeyParaLanzar.color, InactivePanel, 5f * Time.deltaTime);
                        KeyParaEquipar.color = Color.Lerp(KeyParaEquipar.color, InactivePanel, 5f * Time.deltaTime);
                        KeyParaSoltar.color = Color.Lerp(KeyParaSoltar.color, InactivePanel, 5f * Time.deltaTime);
                    }

                    if (Input.GetKey(LanzarK))
                    {

                        if (TiempoRecorte < 0f)
                        {
                            if (!Colocandose)
                            {
                                if (!EnTriggerCont)
                                {
                                    Lanzando = true;
                                }
                            }


                        }
                    }

                    // Stickable items slow the player only while a throw is charging, using the
                    // speeds stored in EQUIPAR_ITEM.
                    if (Lanzando)
                    {
                        mov.anim.SetBool("Item", true);
                        mov.OrVelocidad = NewVelMov;
                        mov.VelocidadAire = NewVelAir;

                        KeyParaLanzar.color = Color.Lerp(KeyParaLanzar.color, ActivePanel, 5f * Time.deltaTime);
                        KeyParaEquipar.color = Color.Lerp(KeyParaEquipar.color, InactivePanel, 5f * Time.deltaTime);
                        KeyParaSoltar.color = Color.Lerp(KeyParaSoltar.color, InactivePanel, 5f * Time.deltaTime);
                        ColocandosePanel.SetActive(false);
                        ColocandoseBarra.value = 0f;
                        Colocandose = false;

                        #region Lanzar objeto
                        if (Input.GetKey(LanzarK))
                        {
                            CargaFuerzaItem.gameObject.SetActive(true);

                            CargaFuerzaItem.value += 15 * Time.deltaTime;
                        }
                        else
                        {
                            if (Input.GetKeyUp(LanzarK))
                            {
                                if (mov.EnPiso)
                                    mov.anim.Play("Colin_Item_Throw");
                                else
                                    mov.anim.SetBool("AireItem", true);

                                // The same 20% sound chance as the other branch; the roll is also
                                // logged.
                                int suerte = Random.Range(0, 10);
                                Debug.Log(suerte);
                                if (suerte >= 8)
                                {
                                    src.PlayOneShot(funniMeme[Random.Range(0, funniMeme.Length)]);
                                }
                            }
                        }
                        #endregion
                    }
                }

            }
        }


        // The raw horizontal axis sets facing for every attack: a negative value turns the player
        // 180° on Y, and a positive value turns it back to 0°.
        XMov = Input.GetAxisRaw("Horizontal");
        if (TiempoRecorte > 0f)
        {
            if (BorrarTiempo)
            {
                // BorrarTiempo replaces the countdown for one frame with a fresh 0.4 s.
                TiempoRecorte = 0.4f;
                BorrarTiempo = false;
            }
            else
            {
                TiempoRecorte -= 1f * Time.deltaTime;
            }
            TiempoDebug.color = Color.red;
            // During the cooldown the player cannot move; on the ground, MovX eases toward zero at
            // 8 × deltaTime per frame.
            mov.Parar = true;
            if (mov.EnPiso)
            {
                mov.MovX = Mathf.Lerp(mov.MovX, 0, 8f * Time.deltaTime);
            }
            mov.anim.SetBool("Correr", false);

        }
        // This block can run in the same frame as the countdown above, once the decrement reaches
        // zero. Clearing NuevoCombo and ParaMasCombos here means a chained attack is possible only
        // while the cooldown is still positive.
        if (TiempoRecorte <= 0f)
        {

            TiempoDebug.color = Color.green;
            mov.anim.SetBool("Atq", false);
            NuevoCombo = "";
            ParaMasCombos = false;
            mov.Parar = false;

        }
        // Unarmed combos are considered only with empty hands; item melee goes through
        // GestionarCombos_Melee instead.
        if (ObjetoItem == null)
        {
            GestionarCombos();
        }
        // MasCombos(1) opens the chain window and DarNombreCombo sets the state to play. A press
        // inside the window plays that state directly, without the cooldown check used by the
        // first attack.
        if (ParaMasCombos && Input.GetKeyDown(Tecla))
        {
            if (XMov < 0f)
            {
                mov.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);

            }
            if (XMov > 0f)
            {
                mov.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

            }
            mov.anim.Play(NuevoCombo);

        }

    }
    /// <summary>
    /// Each block is its own if, so one press can match more than one attack. For example, a
    /// grounded standing press with DownArrow held calls Play for a ground punch and then for "4
    /// Upercut", which is the last request.
    /// </summary>
    void GestionarCombos()
    {
        #region Agarre melee
        // The grab start uses X, which is fixed in code and not a configurable key. AI is not set
        // here; this only plays the grab start animation.
        if (Input.GetKeyDown(KeyCode.X) && TiempoRecorte <= 0f && mov.EnPiso && !EnTriggerCont)
        {
            if (XMov < 0f)
            {
                mov.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);

            }
            if (XMov > 0f)
            {
                mov.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

            }
            mov.anim.Play("G_Colin_Start_Grab");
            mov.anim.SetBool("Atq", true);
        }
        #endregion
        #region Primer ataque puño suelo
        // Standing is tested as MovX exactly 0. Random.Range(0, 2) returns 0 or 1, giving a 50/50
        // pick between the two punch states.
        if (Input.GetKeyDown(Tecla) && TiempoRecorte <= 0f && mov.EnPiso && mov.MovX == 0f)
        {
            if (XMov < 0f)
            {
                mov.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);

            }
            if (XMov > 0f)
            {
                mov.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

            }
            if (UnityEngine.Random.Range(0, 2) == 0)
                mov.anim.Play("0 AtaquePuño1");
            else
                mov.anim.Play("0_1 AtaquePuño-1");
            mov.anim.SetBool("Atq", true);
        }
        #endregion
        #region Ataque lateral suelo
        else
        {
            // Any non-zero MovX on the ground gives the lateral attack instead.
            if (Input.GetKeyDown(Tecla) && TiempoRecorte <= 0f && mov.EnPiso && mov.MovX != 0f)
            {
                if (XMov < 0f)
                {
                    mov.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);

                }
                if (XMov > 0f)
                {
                    mov.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

                }
                mov.anim.Play("1 Lateral1");
                mov.anim.SetBool("Atq", true);

            }
        }
        #endregion
        #region Ataque gancho aire
        // Any attack press while airborne plays the air hook.
        if (Input.GetKeyDown(Tecla) && TiempoRecorte <= 0f && mov.EnPiso == false)
        {
            if (XMov < 0f)
            {
                mov.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);

            }
            if (XMov > 0f)
            {
                mov.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

            }
            mov.anim.Play("5 GanchoAire");
            mov.anim.SetBool("Atq", true);
        }
        #endregion
        #region Upercut puño
        // DownArrow is fixed in code. This check comes after the ground punches, so its Play call
        // is made after theirs.
        if (Input.GetKeyDown(Tecla) && Input.GetKey(KeyCode.DownArrow) && TiempoRecorte <= 0f && mov.EnPiso)
        {
            if (XMov < 0f)
            {
                mov.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);

            }
            if (XMov > 0f)
            {
                mov.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

            }
            mov.anim.Play("4 Upercut");
            mov.anim.SetBool("Atq", true);
        }
        #endregion

    }
    /// <summary>
    /// Reached only while holding a stickable item and not throwing. The ground and air attacks
    /// split on DownArrow and on XMov.
    /// </summary>
    void GestionarCombos_Melee()
    {
        #region Upercut
        // With the ground checks, DownArrow selects "6 Melee_Ground" and its absence selects "6
        // Melee_1", so exactly one of them fires.
        if (Input.GetKeyDown(Tecla) && Input.GetKey(KeyCode.DownArrow) && TiempoRecorte <= 0f && mov.EnPiso)
        {
            if (XMov < 0f)
            {
                mov.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);

            }
            if (XMov > 0f)
            {
                mov.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

            }
            mov.anim.Play("6 Melee_Ground");
            mov.anim.SetBool("Atq", true);
        }
        #endregion
        #region Melee suelo
        if (Input.GetKeyDown(Tecla) && TiempoRecorte <= 0f && mov.EnPiso && !Input.GetKey(KeyCode.DownArrow))
        {
            if (XMov < 0f)
            {
                mov.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);

            }
            if (XMov > 0f)
            {
                mov.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

            }
            mov.anim.Play("6 Melee_1");
            mov.anim.SetBool("Atq", true);
        }
        #endregion
        #region Melee aire 2
        if (mov.EnPiso == false)
        {
            // In the air, XMov exactly ±1 gives "6 Melee_Air" and exactly 0 gives "6 Melee_Air_2";
            // any other axis value plays neither.
            if (Input.GetKeyDown(Tecla) && TiempoRecorte <= 0f && mov.EnPiso == false && (XMov == 1 || XMov == -1))
            {
                if (XMov < 0f)
                {
                    mov.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);

                }
                if (XMov > 0f)
                {
                    mov.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

                }
                mov.anim.Play("6 Melee_Air");
                mov.anim.SetBool("Atq", true);

            }
            #endregion
            #region Melee aire
            else
            {
                if (Input.GetKeyDown(Tecla) && TiempoRecorte <= 0f && mov.EnPiso == false && XMov == 0)
                {
                    if (XMov < 0f)
                    {
                        mov.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);

                    }
                    if (XMov > 0f)
                    {
                        mov.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

                    }
                    mov.anim.Play("6 Melee_Air_2");
                    mov.anim.SetBool("Atq", true);
                }
            }
            #endregion
        }

    }
    /// <summary>
    /// Damages the grabbed enemy, so AI must be non-null. The amount is also added to the game
    /// manager's total damage stat.
    /// </summary>
    public void DAÑAR_ENEMIGO(float dam)
    {
        man.DañoTotalHecho += dam;
        AI.Vida -= dam;
        // A hit that leaves health at or below zero sets it to 3, so this method never leaves
        // AI.Vida at zero.
        if (AI.Vida <= 0)
            AI.Vida = 3f;
        // Shake strength scales with damage; for example, 3 damage shakes with strength 2.
        CameraEffects.ShakeOnce(0.4f, dam / 1.5f);
        // Random.Range(0, 5) gives 0 to 4, and only 4 passes, so blood is added one time in five.
        // The overlay index is 0 or 1.
        if (Random.Range(0, 5) >= 4)
        {
            FindObjectOfType<BloodOverlay>().Añadir_Sangre_Overlay(Random.Range(0, 2), AI.ColorSangre, AI.ColorSangreOUTLINE);
        }

    }
    /// <summary>
    /// Ends a grab. FuerzaX 0, as on timeout, drops the enemy without a push; non-zero values throw
    /// it.
    /// </summary>
    public void DESGRAB_ENEMIGO(float FuerzaX = 0f)
    {
        if (AI == null)
        {
            return;
        }
        AI.gameObject.SetActive(true);
        if (mov.Volteo)
        {
            if (Right)
            {
                AI.transform.position = InstancierPosActiv.position;
            }
            else
            {
                if (Left)
                {
                    AI.transform.position = mov.transform.position;
                }
            }
        }
        else
        {
            if (Right)
            {
                AI.transform.position = mov.transform.position;
            }
            else
            {
                if (Left)
                {
                    AI.transform.position = InstancierPosActiv.position;
                }
            }
        }
        mov.anim.SetBool("Atq", false);
        // Every release, with or without a push, calls DarDaño(2, 0.5, "Idle") on the enemy.
        AI.DarDaño(2f, 0.5f, "Idle");
        currentTempGrab = MaxAgarreTemp;
        RenderEnemGrab.sprite = null;
        // The enemy is placed 1.4 units above the player's position.
        AI.transform.position = mov.transform.position + new Vector3(0f, 1.4f, 0f);
        // A non-zero force throws the enemy with impulse (±FuerzaX, 10), taking the negative X
        // when Volteo is set. For example, the early X release passes 2, giving (2, 10) or (-2,
        // 10).
        if (FuerzaX != 0)
        {
            if (mov.Volteo)
            {
                AI.DarDaño(0, 2.3f, "Hit3");
                AI.rb.AddForce(new Vector2(-FuerzaX, 10), ForceMode2D.Impulse);
            }
            else
            {
                AI.DarDaño(0, 2.3f, "Hit3");
                AI.rb.AddForce(new Vector2(FuerzaX, 10), ForceMode2D.Impulse);
            }
        }
        mov.anim.SetBool("Z", false);
        if (AI.Moverse == false)
            AI.Moverse = true;

        // Clearing AI ends the grab path in Update from the next frame.
        AI = null;
    }
    /// <summary>
    /// Vertical release with a fixed horizontal push of 3. Unlike DESGRAB_ENEMIGO it has no null
    /// check, so it needs a grabbed enemy.
    /// </summary>
    public void DESGRAB_ENEMIGO_Y(float FuerzaY)
    {
        AI.gameObject.SetActive(true);
        AI.transform.position = mov.transform.position + new Vector3(0f, 1f, 0f);
        mov.anim.SetBool("Atq", false);
        currentTempGrab = MaxAgarreTemp;
        RenderEnemGrab.sprite = null;
        if (FuerzaY != 0)
        {
            if (mov.Volteo)
            {
                AI.DarDaño(0, 3f, "Hit3");
                AI.rb.AddForce(new Vector2(-3f, FuerzaY), ForceMode2D.Impulse);
            }
            else
            {
                AI.DarDaño(0, 3f, "Hit3");
                AI.rb.AddForce(new Vector2(3, FuerzaY), ForceMode2D.Impulse);
            }

        }
        mov.anim.SetBool("Z", false);
        AI = null;
    }
    /// <summary>
    /// 1 opens the combo window and 0 closes it; any other value leaves it unchanged.
    /// </summary>
    public void MasCombos(int Estado)
    {
        if (Estado == 1)
        {
            ParaMasCombos = true;

        }
        if (Estado == 0)
        {
            ParaMasCombos = false;
        }
    }
    public void ReproducirSonido(int ID)
    {
        // ID must be a valid index into SonidosWosh.
        src.PlayOneShot(SonidosWosh[ID]);
    }
    public void DarTiempoCorrutina(float Tempo)
    {

        // Overwrites the cooldown outright instead of adding to it.
        TiempoRecorte = Tempo;

    }
    public void DarNombreCombo(string Titulo)
    {
        // Stores the animator state name that the next chained attack press will play.
        NuevoCombo = Titulo.ToString();

    }
    public void DarFuerzaEnX(float X)
    {
        // Only an exact identity rotation counts as facing right; any other rotation flips the
        // sign. For example, X = 4 while turned 180° gives MovX -4.
        if (mov.transform.localRotation == Quaternion.Euler(0f, 0f, 0f))
        {
            mov.MovX = X;
        }
        else
        {
            mov.MovX = -X;
        }

    }

    public void ActivacionItem()
    {

        // Starts the activation animation and the item's own cooldown. The spawn happens in
        // INSTANCE_ITEM_NOW.
        mov.anim.Play("Colin_Activation_Item");
        TiempoRecorte = ObjetoItem.TiempoRecorte;
    }
    public void INSTANCE_ITEM_NOW()
    {
        // Nothing is spawned once the uses run out. Each spawn uses the player's rotation, lowers
        // Usos by one and redraws the "[n]" counter.
        if (ObjetoItem.Usos > 0)
        {

            Instantiate(ObjetoItem.Instancier, InstancierPosActiv.transform.position, mov.transform.localRotation);
            ObjetoItem.Usos--;
            UsosObj.text = "[" + ObjetoItem.Usos + "]";
            CameraEffects.ShakeOnce(1.5f, 300f);
            if (mov.Volteo)
            {
                // The camera tilts by 10 to 15 degrees in a random direction based on Volteo. Its
                // local position moves by ±1 on X and +4 on Z, and these shifts add up over
                // repeated uses.
                mov.GetComponent<SaludJugador>().Camara.transform.localRotation = Quaternion.Euler(0f, 0f, -10f * Random.Range(1, 1.5f));
                mov.GetComponent<SaludJugador>().Camara.GetComponent<Camera>().transform.localPosition += new Vector3(-1f, 0f, 4f);
            }
            else
            {
                mov.GetComponent<SaludJugador>().Camara.transform.localRotation = Quaternion.Euler(0f, 0f, 10f * Random.Range(1, 1.5f));
                mov.GetComponent<SaludJugador>().Camara.GetComponent<Camera>().transform.localPosition += new Vector3(1f, 0f, 4f);
            }
        }
    }
    /// <summary>
    /// Equips an item. The player's current speeds are saved first so that
    /// Reload_Velocidad_Al_S_Agua can restore them.
    /// </summary>
    public void EQUIPAR_ITEM(ItemHitbox it)
    {
        ObjetoItem = it;
        TiempoRecorte = 0.5f;
        RepuestoMov = mov.OrVelocidad;
        RespuestoAir = mov.Velocidad;
        mov.anim.Play("Colin_Grab_Item");
        if (!ObjetoItem.SePuedePegar)
        {
            // Non-stickable items slow the player at once. For example, OrVelocidad 6 becomes 2.5,
            // and with a start speed of 6 the air speed becomes about 3.53.
            mov.OrVelocidad = mov.OrVelocidad / 2.4f;
            mov.VelocidadAire = OrVelocidad / 1.7f;
            mov.anim.SetBool("Item", true);
            EnMano.sprite = ObjetoItem.Normal;
            VidaObj.gameObject.SetActive(false);
            UsosObjPiv.SetActive(false);
            Alternar_Intrucciones(0);
        }
        else
        {
            // Stickable items only store the slowed speeds here; Update applies them while a throw
            // is charging.
            NewVelMov = mov.OrVelocidad / 2.4f;
            NewVelAir = OrVelocidad / 1.7f;
            ItemEnManoPegable.sprite = it.Normal;
            EnMano.sprite = null;
            VidaObj.gameObject.SetActive(true);
            Alternar_Intrucciones(1);
            if (ObjetoItem.Special)
            {
                UsosObjPiv.SetActive(true);
            }
            else
            {
                UsosObjPiv.SetActive(false);
            }
            UsosObj.text = "[" + ObjetoItem.Usos + "]";
            VidaObj.maxValue = ObjetoItem.VidaObjetoMAX;
            VidaObj.value = ObjetoItem.VidaObjeto;

        }


        ObjetoItem.Wait = 0.2f;
        ObjetoItem.WaitFor = false;
        // Changes the item's physics layer while it is held; Soltar_Item moves it to layer 14.
        it.gameObject.layer = 15;
        LerpItemPanel.PonerYEnCero = false;
        LerpItemPanel.transform.localRotation = Quaternion.Euler(0f, 0f, 10f);
        // The place prompt appears only for items that allow placing.
        ColocarsePanel.SetActive(it.PuedeColocarse);
        // The name shown depends on the game manager's current language.
        if (man.IdiomaActual == Idioma.Español)
        {
            NombreObjeto.text = ObjetoItem.Nombre;
        }
        else
        {
            NombreObjeto.text = ObjetoItem.NombreIngles;
        }
        ImagenObjeto.sprite = ObjetoItem.ImagenSpr;
        EnMano.transform.localPosition = ObjetoItem.Posicion;
        EnMano.transform.localRotation = Quaternion.Euler(ObjetoItem.Rotacion);
        // The item is parented to this object so that it travels with the player.
        it.transform.parent = transform;
        // The prompts start fully white and then fade toward the inactive color in Update.
        KeyParaLanzar.color = Color.white;
        KeyParaEquipar.color = Color.white;
        KeyParaSoltar.color = Color.white;

        if (EquipedItem.activeSelf == false)
        {
            EquipedItem.SetActive(true);
        }

    }
    /// <summary>
    /// 0 shows the prompts for non-stickable items; any other value shows the stickable ones. It
    /// reads ObjetoItem.Special, so an item must already be held.
    /// </summary>
    public void Alternar_Intrucciones(int i)
    {
        if (i == 0)
        {
            KeyParaEspecial.gameObject.SetActive(false);
            KeyParaEquipar.gameObject.SetActive(true);
            KeyParaPegar.gameObject.SetActive(false);
        }
        else
        {
            KeyParaEspecial.gameObject.SetActive(ObjetoItem.Special);
            KeyParaEquipar.gameObject.SetActive(false);
            KeyParaPegar.gameObject.SetActive(true);
        }
    }
    public void VER_OBJETO(int val)
    {
        // 0 hides the object view; any other value shows it.
        ObjetoView.SetActive(val == 0 ? false : true);
    }
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position + offset, CircleCheck);
    }
    /// <summary>
    /// Does nothing with empty hands. The item is moved under the level's NivelStartup object at
    /// the player's local position, and a 0.4 s cooldown starts.
    /// </summary>
    public void Soltar_Item()
    {
        if (ObjetoItem != null)
        {
            mov.anim.SetBool("Item", false);
            KeyParaSoltar.color = ActivePanel;
            ObjetoItem.transform.parent = FindObjectOfType<NivelStartup>().transform;
            ObjetoItem.gameObject.SetActive(true);
            ObjetoItem.transform.localPosition = mov.transform.localPosition;
            TiempoRecorte = 0.4f;
            Rigidbody2D rb = ObjetoItem.GetComponent<Rigidbody2D>();
            // The toss direction depends on Volteo and on the ray for that side. With Volteo set
            // and nothing to the left, the item pops right with impulse (3, 5). If the left ray
            // hit, the item is shifted 1.4 units right and pushed (-3, 5). The other facing
            // mirrors this using the right ray.
            if (mov.Volteo)
            {
                if (hit2.collider == null)
                {
                    ObjetoItem.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                    ObjetoItem.transform.localPosition = mov.transform.localPosition;
                    rb.AddForce(new Vector2(3f, 5f), ForceMode2D.Impulse);
                    rb.AddTorque(-5);
                }
                else
                {
                    ObjetoItem.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                    ObjetoItem.transform.localPosition += new Vector3(1.4f, 0f, 0f);
                    rb.AddForce(new Vector2(-3f, 5f), ForceMode2D.Impulse);
                    rb.AddTorque(5);
                }


            }
            else
            {
                if (hit.collider == null)
                {
                    ObjetoItem.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    ObjetoItem.transform.localPosition = mov.transform.localPosition;
                    rb.AddForce(new Vector2(-3f, 5f), ForceMode2D.Impulse);
                    rb.AddTorque(5);
                }
                else
                {
                    ObjetoItem.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    ObjetoItem.transform.localPosition += new Vector3(-1.4f, 0f, 0f);
                    rb.AddForce(new Vector2(3f, 5f), ForceMode2D.Impulse);
                    rb.AddTorque(-5);
                }

            }
            // Resets the item's flags and links so the scan in Update can arm it again.
            ObjetoItem.Lanzado = false;
            ObjetoItem.Activacion = false;
            ObjetoItem.comboSys = null;
            ObjetoItem.WaitFor = false;
            ObjetoItem.Wait = 0.2f;
            ObjetoItem.gameObject.layer = 14;

            mov.anim.Play("Idle");
            CargaFuerzaItem.value = 0f;
            CargaFuerzaItem.gameObject.SetActive(false);
            Lanzando = false;
            ItemEnManoPegable.sprite = null;
            // Both ground and air speeds are set back to the speed captured in Start.
            mov.OrVelocidad = OrVelocidad;
            mov.VelocidadAire = mov.OrVelocidad;
            ObjetoItem = null;
            VER_OBJETO(0);
            LerpItemPanel.PonerYEnCero = true;
            ColocandosePanel.SetActive(false);
            ColocandoseBarra.value = 0f;
            Colocandose = false;
        }
    }
    /// <summary>
    /// Throws the held item, so ObjetoItem must be set. Damage, knockback, impulse and spin all
    /// scale with the charge gathered in Update.
    /// </summary>
    public void LANZAR_EL_ITEM()
    {

        TiempoRecorte = 0.8f;
        ObjetoItem.transform.parent = FindObjectOfType<NivelStartup>().transform;
        ItemEnManoPegable.sprite = null;
        ObjetoItem.gameObject.SetActive(true);
        ObjetoItem.transform.localPosition = mov.transform.localPosition;
        // A small 0.02 lift above the player's local position, kept only by the branches that
        // offset the item instead of resetting its position.
        ObjetoItem.transform.localPosition += new Vector3(0f, 0.02f, 0f);
        mov.OrVelocidad = OrVelocidad;
        mov.VelocidadAire = mov.OrVelocidad;

        Rigidbody2D rb = ObjetoItem.GetComponent<Rigidbody2D>();
        // Continuous collision detection for the thrown item.
        rb.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        man.ObjetosLanzados++;
        // For example, a charge of 7.5 gives damage 7.5, knockback X ±15 and impulse (±22.5, 2).
        // The spin is 525 for Volteo and -525 otherwise.
        ObjetoItem.hitBox.daño = CargaFuerzaItem.value;
        if (mov.Volteo)
        {
            // With Volteo set, a clear right ray places the item 1.4 units left; a hit resets it
            // to the player's local position.
            if (hit.collider == null)
            {
                ObjetoItem.transform.localPosition += new Vector3(-1.4f, 0f, 0f);
            }
            else
            {
                ObjetoItem.transform.localPosition = mov.transform.localPosition;
            }
            ObjetoItem.hitBox.Fuerza = new Vector2(-CargaFuerzaItem.value * 2f, ObjetoItem.hitBox.Fuerza.y);
            rb.AddForce(new Vector2(CargaFuerzaItem.value * -3f, 2f), ForceMode2D.Impulse);
            rb.AddTorque(CargaFuerzaItem.value * 70f);
            mov.GetComponent<SaludJugador>().Camara.transform.localRotation = Quaternion.Euler(0f, 0f, 7f);
            mov.GetComponent<SaludJugador>().Camara.GetComponent<Camera>().transform.localPosition += new Vector3(0f, 0f, 2f);
        }
        else
        {
            // Without Volteo, a clear left ray gives -1.4 then +1.4, a net start at the player
            // plus the 0.02 lift. A hit resets the position, and the +1.4 then places the item 1.4
            // units right.
            if (hit2.collider == null)
            {
                ObjetoItem.transform.localPosition += new Vector3(-1.4f, 0f, 0f);
            }
            else
            {
                ObjetoItem.transform.localPosition = mov.transform.localPosition;
            }
            ObjetoItem.transform.localPosition += new Vector3(1.4f, 0f, 0f);
            ObjetoItem.hitBox.Fuerza = new Vector2(CargaFuerzaItem.value * 2f, ObjetoItem.hitBox.Fuerza.y);
            rb.AddForce(new Vector2(CargaFuerzaItem.value * 3f, 2f), ForceMode2D.Impulse);
            rb.AddTorque(CargaFuerzaItem.value * -70f);
            mov.GetComponent<SaludJugador>().Camara.transform.localRotation = Quaternion.Euler(0f, 0f, -7f);
            mov.GetComponent<SaludJugador>().Camara.GetComponent<Camera>().transform.localPosition += new Vector3(0f, 0f, 2f);
        }
        ObjetoItem.ConfigurarParaLanzamiento();
        // After ConfigurarParaLanzamiento, the item is marked as thrown and released from the
        // hand. The charge bar and throw state are reset.
        ObjetoItem.Lanzado = true;
        ObjetoItem = null;
        mov.anim.SetBool("Item", false);
        CargaFuerzaItem.value = 0f;
        CargaFuerzaItem.gameObject.SetActive(false);
        mov.anim.SetBool("AireItem", false);
        Lanzando = false;
        LerpItemPanel.PonerYEnCero = true;

    }
    public void ResetearJuego()
    {
        // Sets Cubrir on the first GameManager found in the scene.
        FindObjectOfType<GameManager>().Cubrir = true;
    }
    public void Reload_Velocidad_Al_S_Agua()
    {
        // Puts back the speeds saved by the last EQUIPAR_ITEM call.
        mov.OrVelocidad = RepuestoMov;
        mov.Velocidad = RespuestoAir;
    }
}
