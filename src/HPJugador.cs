/*
 * A health pickup. When a Player-tagged collider with a SaludJugador touches it, Valor is added to
 * the player's health, capped at MaximaSalud. It then flags the recovery effect, spawns an effect
 * that is destroyed after 3 s, and destroys itself.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HPJugador : MonoBehaviour
{
    public float Valor = 40f; //20% de HP
    public GameObject Efecto;
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals("Player"))
        {
            SaludJugador Retorno =col.GetComponent<SaludJugador>();
            if (Retorno != null)
            {
                // Taken only when health is above 0 and more than 3 below the maximum. With a
                // maximum of 200, 198 leaves it in place, while 170 + 40 = 210 is capped to 200.
                if (Retorno.Actual > 0 && Retorno.Actual < Retorno.MaximaSalud - 3)
                {
                    Retorno.Actual += Valor;
                    if (Retorno.Actual > Retorno.MaximaSalud) { Retorno.Actual = Retorno.MaximaSalud; }
                    Retorno.RecupHP = true;
                    Retorno.RecupHpFl = 0.7f;
                    Destroy(Instantiate(Efecto, transform.position, transform.rotation), 3);
                    Destroy(gameObject);


                }
            }
        }
    }
}
