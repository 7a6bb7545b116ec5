/*
 * On wake, moves the object to a random local x between MinDist and MaxDist at height Y. While the
 * component remains, its trigger deactivates any object on layer LayerObjetos that enters.
 */
using UnityEngine;

public class MultiObjPosBorrar : MonoBehaviour
{
    public int LayerObjetos;
    public float Y;
    public float MinDist;
    public float MaxDist;
    public bool UnaVez;
    void Awake()
    {
        this.transform.localPosition = new Vector3(Random.Range(MinDist, MaxDist), Y, this.transform.localPosition.z);
        if(UnaVez)
        {
            // Destroy(this) removes only this component, so with UnaVez the object keeps its place
            // but stops deactivating anything.
            Destroy(this);
        }
    }
    void Update()
    {

    }
 
    void OnDrawGizmos()
    {
        Gizmos.color = (Color.red);
        Gizmos.DrawWireSphere(this.transform.localPosition + new Vector3(MinDist,0,0), 0.4f);
        Gizmos.color = (Color.red);
        Gizmos.DrawWireSphere(this.transform.localPosition + new Vector3(MaxDist, 0, 0), 0.4f);
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.layer == LayerObjetos)
        {
            col.gameObject.SetActive(false);
        }
    }


}
