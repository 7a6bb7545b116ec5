/*
 * A status popup. LlamarMensaje sets the text and shows the icon for its Estado; 4.5 s after Start
 * the popup fades out through a CanvasGroup added at runtime, then destroys itself.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// Kind of status message, which picks its icon.
/// </summary>
public enum Estado { Info, Error, Salvar }
public class DebugHolder : MonoBehaviour
{
    public TextMeshProUGUI Texto;
    CanvasGroup r;
    bool Quitar;
    public Estado MensajeEstado;
    public GameObject info;
    public GameObject save;
    public GameObject error;

    private void Start()
    {
        r =  gameObject.AddComponent<CanvasGroup>();

        Invoke("Remover", 4.5f);
    }

    private void Update()
    {
        if(Quitar == true)
        {
            // Lerp by 4 * deltaTime takes about 6.7% of the alpha per frame at 60 fps. The 0.04
            // cutoff is reached after about 47 frames, under a second.
            r.alpha=Mathf.Lerp(r.alpha, 0, 4*Time.deltaTime);
            if(r.alpha < 0.04f)
            {
                Destroy(this.gameObject);
            }
        }
    }

    public void LlamarMensaje(string Mensaje,Estado est)
    {
        Texto.text = Mensaje;
        if(est == Estado.Error)
        {
            error.SetActive(true);
        }

        if (est == Estado.Info)
        {
            info.SetActive(true);
        }

        if (est == Estado.Salvar)
        {
            save.SetActive(true);
        }
    }

    void Remover()
    {
        Quitar = true;
    }
}
