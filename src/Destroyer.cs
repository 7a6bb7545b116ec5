using UnityEngine;

public class Destroyer : MonoBehaviour
{
    public GameObject Efecto;
    public float Timer = 3;
    // Start is called before the first frame update
    void Start()
    {
        // After Timer seconds it leaves an optional effect and removes itself.
        Invoke("instance", Timer);
    }

    void instance()
    {
        if(Efecto != null)
        {
        // The effect uses world position but local rotation.
        Instantiate(Efecto, this.transform.position, transform.localRotation);
        }
        Destroy(this.gameObject);
    }
}
