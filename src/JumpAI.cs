/*
 * Makes enemies jump when they stand in this trigger zone, but only after the player has been out
 * of the zone for about 1.1 seconds. Enemis is refreshed every frame from an overlap box the size
 * of this transform's scale. OnTriggerExit2D uses that list to decide whether a leaving enemy may
 * move again.
 */
using UnityEngine;

public class JumpAI : MonoBehaviour
{
    public float EsperaSalto = 1.4f;
    public float SaltoPotencia;
    public float JugadorEnArea = 1;

    public float SaltoEnX;
    public Collider2D[] Enemis;
    public LayerMask EnemigMask;

    public bool PararEnTrigger;
    // Update is called once per frame
    void Update()
    {
        // The timer counts down toward zero, and OnTriggerStay2D refills it to 1.1 while the
        // player stays in the trigger.
        if (JugadorEnArea > 0)
        {
            JugadorEnArea -= Time.deltaTime;
        }

        Enemis = Physics2D.OverlapBoxAll(transform.position, transform.localScale, 0, EnemigMask);
    }

    private void OnTriggerStay2D(Collider2D col)
    {

        if (col.tag.Equals("Player"))
        {
            JugadorEnArea = 1.1f;
        }

        // Stunned enemies are left alone. Enemies are launched only while on the ground and more
        // than 2 units from the player.
        if (col.tag.Equals("Enemy") && JugadorEnArea <= 0 && col.GetComponent<EnemyAI>().TiempoAturdido <= 0)
        {
            EnemyAI enemigo = col.GetComponent<EnemyAI>();

            if (PararEnTrigger)
            {
                enemigo.Moverse = false;
            }

                enemigo.SaltoPotencia = SaltoPotencia;

                if (enemigo.EnPiso && Vector2.Distance(enemigo.transform.position, enemigo.Player.position) > 2)
                {
                    enemigo.Saltar(SaltoEnX, SaltoPotencia, EsperaSalto);
                }
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag.Equals("Enemy"))
        {
            // Movement is restored only when fewer than two other enemies are still
            // overlapping; the one leaving is not counted.
            if (System.Array.FindAll(Enemis, e => e != col).Length < 2)
            {
                EnemyAI enemigo = col.GetComponent<EnemyAI>();
                enemigo.EsperaSalto = EsperaSalto;
                if (PararEnTrigger)
                {
                    enemigo.Moverse = true;
                }
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        // The ray length is a rough preview of the jump height, at SaltoPotencia divided by 2.7.
        Gizmos.DrawRay(transform.position, transform.up * SaltoPotencia/2.7f);
    }
}
