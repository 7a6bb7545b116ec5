/*
 * When SaltarEscenaConKey is set, any key held during a frame loads the scene with build index
 * Escena.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class DarMensaje : MonoBehaviour
{
    public int Escena;
    public bool SaltarEscenaConKey;
    // Update is called once per frame
    void Update()
    {
        if(SaltarEscenaConKey)
        {
            if(Input.anyKey)
            {
                SceneManager.LoadScene(Escena);
            }
        }
    }
}
