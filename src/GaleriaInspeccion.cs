/*
 * A gallery station. A player standing in its trigger presses Z to open a panel, browses entries
 * with the arrow keys and presses Z again to play the chosen entry's animation. Playing hides the
 * player object and shows the chosen object at the player's position; Detener reverses this.
 * Transfurs, TransfursAnim, animPlay and CuadroAnimDispo are all indexed by Selecc, so they need
 * matching lengths. While the panel is open, the player's movement and animation are held still
 * every frame.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GaleriaInspeccion : MonoBehaviour
{
    public SistemaCombo combo;
    GameManager m;

    public GameObject[] Transfurs;
    public Animator[] TransfursAnim;
    public string[] animPlay;
    public Image[] CuadroAnimDispo;
    public Sprite Normal, SelectedImg;
    bool EnTrigger;
    bool EscogerTransfur;
    public int Selecc;
    public GameObject TransfurPanel;
    public TextMeshProUGUI NombreAnim;
    public GameObject InstruccionActivar;
    public TextMeshProUGUI ReproducirZ, SalirZ;
    private void Start()
    {
        m = FindObjectOfType<GameManager>();
        combo = FindObjectOfType<SistemaCombo>();
    }

    // Update is called once per frame
    bool Seleccionar;
    void Update()
    {
        // Prompt texts are rewritten every frame so they follow a language change at once.
        if (m.IdiomaActual == Idioma.Español)
        {
            ReproducirZ.text = "[Z] reproducir";
            SalirZ.text = "[X] salir";
        }
        else
        {
            ReproducirZ.text = "[Z] play";
            SalirZ.text = "[X] quit";
        }
        // Seleccionar only becomes true after WaitSelec's 0.3 s, so the Z press that opens the
        // panel cannot also reach Reproducir further down in this same frame.
        if (EnTrigger == true && Input.GetKeyDown(KeyCode.Z) && EscogerTransfur == false)
        {
            combo.mov.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            combo.mov.MovX = 0;
            StartCoroutine(WaitSelec());
            InstruccionActivar.SetActive(false);
            TransfurPanel.SetActive(true);
            EscogerTransfur = true;
        }
        if (EscogerTransfur == true)
        {
            combo.mov.anim.Play("Idle");
            combo.mov.anim.SetBool("Piso", true);
            // The raised TiempoRecorte is reset to 0.4 when the panel is closed with X and to -1
            // by Detener.
            combo.TiempoRecorte = 9999;
            if (Transfurs.Length > 1)
            {
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                    Selecc--;
                if (Input.GetKeyDown(KeyCode.RightArrow))
                    Selecc++;
                // Wraps around at both ends: with 3 entries, right from 2 gives 0 and left from 0
                // gives 2. With a single entry the arrows are ignored.
                if (Selecc >= Transfurs.Length)
                {
                    Selecc = 0;
                }
                if (Selecc < 0)
                {
                    Selecc = Transfurs.Length - 1;
                }
            }
            foreach (Image sprit in CuadroAnimDispo)
            {
                sprit.sprite = Normal;
            }
            CuadroAnimDispo[Selecc].sprite = SelectedImg;
            NombreAnim.text = Transfurs[Selecc].name;
            if (Input.GetKeyDown(KeyCode.Z) == true)
            {
                if (Seleccionar == true)
                {
                    Reproducir();
                }
            }
            if (Input.GetKeyDown(KeyCode.X))
            {
                TransfurPanel.SetActive(false);
                combo.TiempoRecorte = 0.4f;
                InstruccionActivar.SetActive(true);
                EscogerTransfur = false;
                // Stops a pending WaitSelec, so the closed panel is not made ready.
                StopAllCoroutines();
                Seleccionar = false;
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals("Player"))
        {
            InstruccionActivar.SetActive(true);
            EnTrigger = true;
        }
    }
    IEnumerator WaitSelec()
    {
        yield return new WaitForSeconds(0.3f);
        Seleccionar = true;
    }
    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag.Equals("Player"))
        {
            // Clears Seleccionar but not EscogerTransfur, so an open panel stays open while Z no
            // longer plays anything.
            Seleccionar = false;
            InstruccionActivar.SetActive(false);
            EnTrigger = false;
        }
    }
    /// <summary>
    /// Also clears EnTrigger, so the panel cannot be opened again until a new trigger entry occurs.
    /// </summary>
    public void Reproducir()
    {
        TransfurPanel.SetActive(false);
        InstruccionActivar.SetActive(false);
        EscogerTransfur = false;
        EnTrigger = false;
        combo.mov.gameObject.SetActive(false);
        Transfurs[Selecc].gameObject.SetActive(true);
        Transfurs[Selecc].transform.position = combo.mov.transform.position;
        TransfursAnim[Selecc].Play(animPlay[Selecc]);
        Seleccionar = false;
    }
    /// <summary>
    /// Relies on Selecc still pointing at the entry that Reproducir showed.
    /// </summary>
    public void Detener()
    {
        combo.mov.gameObject.SetActive(true);
        combo.TiempoRecorte = -1f;
        Transfurs[Selecc].gameObject.SetActive(false);
        Seleccionar = false;
    }
}
