/*
 * Exposes an Animator field; its Start and Update methods are empty.
 */
using UnityEngine;
public class TrampaEntidad : MonoBehaviour
{
    public Animator anim;
    void Start()
    {
    }
    void Update()
    {
    }
}
