/*
 * Trigger box for grabs in both directions. On the player's side, touching a tagged enemy that is
 * not a trap or obstacle makes it the combo target and starts the attack animation. On an enemy's
 * side, touching the player either hands the camera and a transfur name to GrabBoxHolder, when the
 * player is placing an item, or makes the player drop the item and disappear while the enemy plays
 * its grab and opens the hit-skill panel.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class GrabbingHitBox : MonoBehaviour
{

    public SistemaCombo combo;
    public EnemyAI AI;
    public string Objetivo;

    public bool EsEnemigo;

    public bool AbrirHitSkill = true;
    public GameObject HitSkillPanel;
    [Header ("Transfur")]
    public bool TransfurModo;
    [Space(15)]
    public string TransfurAnim2;

    //Ese se hace cuando el enemigo te coge
    public VidaEemigo GrabBoxHolder;
    public string GrabPersonalizado;

    public bool StopRunninOnGrab;

    JugadorMov p;
    /// <summary>
    /// Only enemy boxes have AI set; they read the player's item name at startup.
    /// </summary>
    void Awake()
    {
        if (AI)
        {
            p = AI.Player.GetComponent<JugadorMov>();


            if (p.combo.ObjetoItem != null)
            {
                TransfurAnim2 = p.combo.ObjetoItem.TransNmbBlancoCono;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag == Objetivo && !EsEnemigo)
        {

            EnemyAI e = col.GetComponent<EnemyAI>();

            // Traps and obstacles cannot be grabbed by the player.
            if (!e.EsUnaTrampa && !e.EsUnObstaculo)
            {
                combo.mov.anim.Play("G_Colin_Idle");
                combo.AI = col.GetComponent<EnemyAI>();
                combo.mov.anim.SetBool("Atq", true);
            }
        }

        if (col.tag == Objetivo && EsEnemigo)
        {
            // The transfur path runs only when the player holds an item and is in the middle of
            // placing it.
            if(AI.Player.GetComponent<JugadorMov>().combo.ObjetoItem != null && AI.Player.GetComponent<JugadorMov>().combo.Colocandose)
            {
                Object.FindObjectOfType<CameraFollow>().player = GrabBoxHolder.gameObject;

                TransfurAnim2 = AI.Player.GetComponent<JugadorMov>().combo.ObjetoItem.TransNmbBlancoCono;

                GrabBoxHolder.TransfurNombreOtro = TransfurAnim2;

                AI.Player.GetComponent<JugadorMov>().combo.nombreTransfur = TransfurAnim2;
                // The ContinuarFase object is hidden while the transfur plays.
                Object.FindObjectOfType<ContinuarFase>().gameObject.SetActive(false);
                GrabBoxHolder.TRANSFURMAR_NOMBRE();
                AI.Player.gameObject.SetActive(false);

            }
            else
            {


                // The player drops the item and is released from any grab before being hidden.
                AI.Player.GetComponent<JugadorMov>().combo.Soltar_Item();
                AI.Player.GetComponent<JugadorMov>().combo.DESGRAB_ENEMIGO(2f);

                AI.Player.gameObject.SetActive(false);

                AI.anim.SetBool("Agarre", true);

                // An empty name keeps the default grab animation.
                if (GrabPersonalizado != "")
                {
                    AI.anim.Play(GrabPersonalizado);
                }


                if (StopRunninOnGrab)
                {
                    AI.Moverse = false;
                    AI.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    AI.Velocidad = 0;
                }

                // The hit-skill panel receives this enemy and the player before it is shown.
                if (AbrirHitSkill)
                {
                    AI.src.PlayOneShot(AI.GrabbedPlayer);
                    HitSkillPanel = AI.HitPanelSkill;
                    HitSkillPanel.GetComponent<HittSkill>().AI = AI;
                    HitSkillPanel.GetComponent<HittSkill>().Jugador = AI.Player.gameObject;
                    HitSkillPanel.SetActive(true);
                    HitSkillPanel.GetComponent<HittSkill>().GOF.SetActive(false);
                }

            }


        }
    }

 
}
