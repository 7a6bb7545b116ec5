using UnityEngine;

public class CallDialog : MonoBehaviour
{
    public DialogSystemManager Dialogue;
    public bool DestroyAfterTrigger;
    public GameObject IntructionX;

    /// <summary>
    /// Set while the player stays in the trigger and cleared on exit; without it the X key does
    /// nothing.
    /// </summary>
    private bool Trigger;

    public GameObject player;
    public GameObject remplazo;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The InicioDialogo check keeps a second X press from starting the dialogue again while it
        // is running.
        if(Trigger && Input.GetKeyDown(KeyCode.X) && !Dialogue.InicioDialogo)
        {
            player.SetActive(false);
            remplazo.SetActive(true);
            remplazo.transform.localPosition = player.transform.localPosition;
            IntructionX.SetActive(false);
            FindObjectOfType<GameManager>().PuedePausar = false;
            FindObjectOfType<GameManager>().PausarJuegoEntero = false;
            Dialogue.Comenzar_Dialogo();
            if(DestroyAfterTrigger){Destroy(this.gameObject, 0.2f);}
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        if(col.tag.Equals("Player"))
        {
            IntructionX.SetActive(true);
            Trigger = true;
        }
        
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if(col.tag.Equals("Player"))
        {
            IntructionX.SetActive(false);
            Trigger = false;
        }
        
    }

    public void RecargarPlayer()
    {
        player.SetActive(true);
        player.transform.localPosition = remplazo.transform.localPosition;
        remplazo.SetActive(false);
        
    }

}
