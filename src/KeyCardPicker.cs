/*
 * When the player touches it, reports a collected key card to the escape mode manager and destroys
 * itself.
 */
using UnityEngine;

public class KeyCardPicker : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals("Player"))
        {
            FindObjectOfType<EscapeModoManager>().KeyCardRecogida();
            Destroy(this.gameObject);
        }
    }
}
