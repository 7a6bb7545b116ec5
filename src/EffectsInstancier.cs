/*
 * Spawns a splash effect where a 2D collider enters this trigger and moves PositionWater to its
 * local x. Bodies faster than 5 units per second get Effect, slower ones Low_Effect, and both are
 * destroyed after 2 seconds.
 */
using UnityEngine;

public class EffectsInstancier : MonoBehaviour
{
    public GameObject Effect;
    public GameObject Low_Effect;
    public bool Leve_Y_Punto_Transf;
    public Transform PositionWater;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.GetComponent<Rigidbody2D>().velocity.magnitude > 5)
        {
            PositionWater.localPosition = new Vector3(col.transform.localPosition.x, PositionWater.localPosition.y, PositionWater.localPosition.z);
            Destroy(Instantiate(Effect, col.transform.position, Quaternion.identity), 2);
        }
        else
        {
            PositionWater.localPosition = new Vector3(col.transform.localPosition.x, PositionWater.localPosition.y, PositionWater.localPosition.z);
            Destroy(Instantiate(Low_Effect, col.transform.position, Quaternion.identity), 2);
        }
    }

   
}
