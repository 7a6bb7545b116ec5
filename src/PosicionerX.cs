/*
 * Helper for a boss's attacks. Awake finds the boss animator and a target, either a named object
 * or the object holding the player's health. With SeguirEnTiempoReal on, Update places this object
 * at the target's chosen axes plus an offset, divided by Divisor. The public methods move a hand
 * to the target's x, lower the attack handler's count, shake the camera, spawn a short-lived
 * effect, or set a bool on the boss animator.
 */
using UnityEngine;
using DitzeGames.Effects;



public class PosicionerX : MonoBehaviour
{
    public string AnimBool;
    public Animator animJefe;
    public AtaqueHandler hnd;
    public string CustomTransform;
    public Transform Player;
    public Vector3 offset;
    [Space(15f)]
    public bool X = true;
    public float Divisor = 1;
    [Space(15f)]
    public bool Y;
    [Space(15f)]
    public bool Z;
    public bool SeguirEnTiempoReal;
    public Vector3 offsetPOS;

    [Space(15)]
    public Transform Mano;
    public Transform Pos;

    public GameObject Efecto;


    private bool Prefijo;
    private Vector3 PosPrefij;
    private void Awake() {

        animJefe = FindObjectOfType<JefeAI>().GetComponent<Animator>();

        // An empty CustomTransform falls back to the object carrying SaludJugador.
        if(CustomTransform != "")
            Player = GameObject.Find(CustomTransform).transform;
        else
            Player = FindObjectOfType<SaludJugador>().transform;

    }

    // Update is called once per frame
    void Update()
    {

        if(SeguirEnTiempoReal)
        {
            // Unselected axes stay 0 rather than keeping the current position.
            Vector3 pos = new Vector3();
            
            if(X)
            {
                pos.x = Player.position.x;
            }
            if(Y)
            {
                pos.y = Player.position.y;
            }
            if(Z)
            {
                pos.z = Player.position.z;
            }

            transform.position = pos + offsetPOS;

                // Divides the whole position, offset included; e.g. target x 10, offsetPOS.x 2 and
                // Divisor 2 give x 6. Divisor must not be 0.
                transform.position = transform.position / Divisor;
            
        }
    }

    public void Posicionar()
    {
        // Keeps the hand's own y and z, takes only the target's x, then adds offset.
        Vector3 va = new Vector3(Player.position.x, Mano.position.y, Mano.position.z);
        Mano.position = va + offset;

        if(hnd.UsarLimiteAtaques)
              hnd.MaximosAtaques -= 1;
     }


     public void RE_SUBIR()
     {
          hnd.MaximosAtaques -= 1;  
     }

     public void SHAKE_CAMERA()
     {
        CameraEffects.ShakeOnce(0.3f,23);
     }

    public void INSTANCIAR_EFECTO()
    {
        GameObject a = Instantiate(Efecto, Pos.transform.position, Pos.transform.rotation);
        // Each spawned effect is destroyed after 4 seconds.
        Destroy(a, 4f);
    }



     public void ACTIVAR_BOOL_ANIMACION_BOSS(int i)
     {
        // 0 clears the bool; any other value sets it.
        if(i == 0)
        {
        animJefe.SetBool(AnimBool, false);
        }
        else
        {
            animJefe.SetBool(AnimBool, true);
        }
     }

}
