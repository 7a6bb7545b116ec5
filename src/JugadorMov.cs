/*
 * Moves a 2D player with a horizontal speed stored in MovX. Update computes MovX from input and
 * FixedUpdate writes it into the rigidbody every physics step. Ground speed is used only when the
 * combo timer has run out, and air control eases toward the input instead. Jumps can start on the
 * ground or within GroundRememberTime after leaving it, and holding the key extends the upward
 * push for up to jumpTime seconds.
 */
using UnityEngine;

public class JugadorMov : MonoBehaviour
{
    public SistemaCombo combo;
    public float Velocidad = 13, OrVelocidad = 13, VelocidadAire = 13, Salto = 13;
    public Rigidbody2D rb;
    public bool Parar;
    public Animator anim;
    public bool EnPiso;
    public float MovX;
    private float X;
    public Vector3 PosCheck;
    public Vector2 Tamaño;
    public LayerMask Piso;
    public bool Volteo;

    [Header("Jump")]
    public bool isJumping;
    public float jumpTimeCounter, jumpTime;
    [Space(15)]
    public float GroundRemember, GroundRememberTime;

    public GameObject AlCaerEnElPiso;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // OrVelocidad is the base speed that ground movement restores after other code changes
        // Velocidad.
        OrVelocidad = Velocidad;
    }

    bool DarEfecto = true;

    // Update is called once per frame
    void Update()
    {
        // This is a coyote timer: it is refilled while grounded movement runs and counts down in
        // the air, leaving a short window to jump after walking off a ledge.
        GroundRemember -= Time.deltaTime;

        // DarEfecto is re-armed only while airborne, so the landing effect spawns once per landing
        // and is removed after 2 seconds.
        if (EnPiso && DarEfecto)
        {
            Destroy(Instantiate(AlCaerEnElPiso, transform.localPosition + PosCheck/1.6f, Quaternion.identity), 2);
            DarEfecto = false;
        }
        
        // While the combo cut timer is zero or above, grounded input is ignored and MovX keeps its
        // last value.
        if (combo.TiempoRecorte < 0 && EnPiso)
        {
            Velocidad = OrVelocidad;
            MovX = Input.GetAxisRaw("Horizontal") * Velocidad;
            GroundRemember = GroundRememberTime;
        }
        else if (!EnPiso)
        {
            DarEfecto = true;
            X = Input.GetAxis("Horizontal") * VelocidadAire;
            // With zero input, MovX is left untouched, so the player keeps momentum in the air.
            // Otherwise MovX eases toward the input at a rate of 7 per second.
            if (X != 0)
            {
                MovX = Mathf.Lerp(MovX, X, 7 * Time.deltaTime);
            }

        }


        if (!Parar)
        {
            // Facing flips only on the ground, so the player cannot turn mid-jump.
            if (EnPiso)
            {
                if (MovX < 0)
                {
                    transform.localRotation = Quaternion.Euler(0, 180, 0);
                }
                if (MovX > 0)
                {
                    transform.localRotation = Quaternion.Euler(0, 0, 0);
                }
            }
            TrabajarAnimaciones();
            Saltar();
        }
        // The ground check runs after the animations and the jump have been handled, so those use
        // the previous frame's grounded state.
        EnPiso = (bool)Physics2D.OverlapBox(transform.position + PosCheck, Tamaño, 0, Piso);

        if (GroundRemember > 0)
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                GroundRemember = 0;
                isJumping = true;
                jumpTimeCounter = jumpTime;
            }
        }
    }

    private void TrabajarAnimaciones()
    {
        anim.SetBool("Correr", rb.velocity.x > 3 || rb.velocity.x < -3 && MovX != 0);
        anim.SetBool("Piso", EnPiso);
    }

    private void Saltar()
    {
        if (Input.GetKey(KeyCode.UpArrow) && EnPiso)
        {
            isJumping = true;
            jumpTimeCounter = jumpTime;

            anim.Play("Nogrounf");
            // Parar skips Saltar, but the buffered jump below can still set isJumping.
            rb.velocity = new Vector2(MovX, (rb.velocity.y * Salto));
        }
        if (Input.GetKey(KeyCode.UpArrow) && isJumping)
        {
            if (jumpTimeCounter > 0)
            {
                // This zeroes the horizontal velocity for the frame, but FixedUpdate puts MovX
                // back into x on the next physics step.
                rb.velocity = Vector2.up * Salto;
                jumpTimeCounter -= Time.deltaTime;
            }
            else
            {
                isJumping = false;
            }
        }

        if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            isJumping = false;
        }
    }

    void FixedUpdate()
    {
        Volteo = transform.localRotation.eulerAngles == (new Vector3(0, 180, 0));
        // Only x is driven here, so gravity and the jump code keep control of y.
        rb.velocity = new Vector2(MovX, rb.velocity.y);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireCube(transform.position + PosCheck, Tamaño);
    }
}
