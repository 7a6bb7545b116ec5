/*
 * A trigger zone that sets the player's OrVelocidad to DivisionMov while the player stays inside
 * without an item, and restores it on exit. The value it restores is read once in Start from the
 * first JugadorMov found, so later changes to it are not seen.
 */
using UnityEngine;

public class BoxSpeedPlayer : MonoBehaviour
{
    float OrMovSpd;
    public float DivisionMov = 10;
    public GameObject EffectoSalir;

    private void Start()
    {
        OrMovSpd = FindObjectOfType<JugadorMov>().OrVelocidad;
    }
    private void OnTriggerStay2D(Collider2D col)
    {
        if (col.tag.Equals("Player"))
        {
            JugadorMov mov = col.GetComponent<JugadorMov>();

            if(mov.combo.ObjetoItem == null)
            {
                mov.OrVelocidad = DivisionMov;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag.Equals("Player"))

        {
            JugadorMov mov = col.GetComponent<JugadorMov>();

            if (mov.combo.ObjetoItem != null)
            {
                // While an item is held, the speed is reset through the combo component instead of
                // the value saved in Start.
                mov.combo.Reload_Velocidad_Al_S_Agua();
            }
            else
            {
                mov.OrVelocidad = OrMovSpd;
            }

           

            if(EffectoSalir != null)
            {
                Instantiate(EffectoSalir, col.transform.localPosition, col.transform.localRotation, col.transform);
            }
        }
    }
}
