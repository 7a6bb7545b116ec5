/*
 * Shows a message by spawning an alert box prefab under this object and passing it the text and
 * state.
 */
using UnityEngine;

public class MusicSystemDebugger : MonoBehaviour
{
    public GameObject CuadroAlerta;

    public void DarMensajeDebugger(string Mensaje, Estado est)
    {
        GameObject a = Instantiate(CuadroAlerta, transform);
        a.GetComponent<DebugHolder>().LlamarMensaje(Mensaje, est);
    } 
}
