/*
 * Runs a typewriter-style dialog box over a chain of Dialog_Script_Obj assets. Comenzar_Dialogo
 * sets up the portrait, name panel and first line, then starts the EscribirDialog coroutine, which
 * reveals the line one visible character at a time and plays a speech sound for each. Update reads
 * Key to either skip the typing to the full line or, once Continuar is set, advance with
 * SiguienteOracion. Past the last line, a non-null AlTerminar is chained through
 * EsperarParaContinuar. Answer buttons from CrearRespuestas can carry a countdown that falls back
 * to AlNoResponder, and the shared flags Continuar, EnRespuesta, Pasando and Locked decide which
 * input Update accepts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using RichTextSubstringHelper;

public class DialogSystemManager : MonoBehaviour
{
    public Animator anim;
    public bool MostrarNombrePnl;
    public CanvasGroup NombrePanl;
    public TextMeshProUGUI TextoNmbre;
    public Image ImagenPerson;
    public Transform PivotImagen;
    [Space(15)]
    public bool MostartDialogoBox;
    public Transform DialogoCaja;
    /// <summary>
    /// Full box scale captured in Start; the box animates its y scale between 0 and Normal.y.
    /// </summary>
    Vector3 Normal;

    public Slider DesicionObj;
    public float CurrentTiemp;
    public CanvasGroup AlphaBlack;
    public bool Show;
    public KeyCode Key = KeyCode.Z;

    [Space(15)]
    public TextMeshProUGUI RenderTexto;
    Dialog_Script_Obj Ot;
    public Dialog_Script_Obj Dialogo_Actual;
    float espera;
    public int Actual;
    float OriginalVelocidad;
    public float Velocidad;
    /// <summary>
    /// True once the whole line is on screen; the next Key press then advances instead of skipping.
    /// </summary>
    bool Continuar;
    public Transform TransEleccionPosicion;
    public GameObject EleccionBoton;
    public GameObject ContinuarSeñal;

    public bool TiempoDesicion;
    public bool EnRespuesta;

    [Header("Banda")]
    AudioSource src;
    public AudioClip Continue;
    public AudioClip SpeakSFX;
    /// <summary>
    /// True while EsperarParaContinuar chains the next asset, which blocks the skip path in Update.
    /// </summary>
    bool Pasando;
    /// <summary>
    /// Set only by CancelarDialogo; once true, Update still animates the box but ignores input, the
    /// decision timer and the name panel fade.
    /// </summary>
    bool Locked;
    public bool InicioDialogo;
    public CallDialog Llamada;
    string CurrentFakeMessg;

    GameManager man;
    private void Start()
    {
        man = FindObjectOfType<GameManager>();
        OriginalVelocidad = Velocidad;

        //inicio
        src = gameObject.GetComponent<AudioSource>();
        Normal = DialogoCaja.localScale;
        // Collapse the box to zero height so it starts hidden and Update grows it once
        // MostartDialogoBox is set.
        DialogoCaja.localScale = new Vector3(Normal.x, 0, Normal.z);
        // Dialogo_Actual must be assigned before Start runs, because these member reads on a null
        // reference throw.
        Ot = Dialogo_Actual.AlTerminar;
        espera = Dialogo_Actual.TiempoEspera;
    }


    /// <summary>
    /// A speed of 999 makes a running EscribirDialog wait 999 seconds per character. The method
    /// also closes the box and locks Update's input handling.
    /// </summary>
    public void CancelarDialogo()
    {
        Velocidad = 999;
        OriginalVelocidad = 999;
        Continuar = false;
        MostartDialogoBox = false;
        Locked = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (MostartDialogoBox)
        {
            // Each frame closes 7*deltaTime of the remaining gap, so at 60 fps about 11.7% per
            // frame, an exponential ease. Closing uses rate 5.
            DialogoCaja.localScale = Vector3.Lerp(DialogoCaja.localScale, new Vector3(DialogoCaja.localScale.x, Normal.y, DialogoCaja.localScale.z), 7 * Time.deltaTime);
        }
        else
        {
            DialogoCaja.localScale = Vector3.Lerp(DialogoCaja.localScale, new Vector3(DialogoCaja.localScale.x, 0, DialogoCaja.localScale.z), 5 * Time.deltaTime);
        }

        // Placed after the scale lerp so a cancelled box still shrinks closed.
        if (Locked)
        {
            return;
        }
        if (Continuar)
        {
            if (Input.GetKeyDown(Key))
            {
                if (Actual < Dialogo_Actual.Dialogos.Length)
                {
                    src.PlayOneShot(Continue);
                    SiguienteOracion();
                }
                else if (Actual <= Dialogo_Actual.Dialogos.Length)
                {
                    MostartDialogoBox = false;
                    Continuar = false;
                }

            }
        }
        else if (Input.GetKeyDown(Key) && !EnRespuesta && Actual < Dialogo_Actual.Dialogos.Length && !Pasando && DialogoCaja.localScale.y > 0.8f && MostartDialogoBox)
        {
            // Skip path. It stops every coroutine on this component, including
            // EsperarParaContinuar, so Pasando must block this branch while chaining.
            StopAllCoroutines();
            if (man.IdiomaActual == Idioma.Español)
            {
                RenderTexto.text = Dialogo_Actual.Dialogos[Actual].Mess;
            }
            else
            {
                RenderTexto.text = Dialogo_Actual.Dialogos[Actual].MessEnglishSent;
            }
            Continuar = true;
            ContinuarSeñal.SetActive(true);
            // Skipping the last line of an asset with answers spawns the buttons at once;
            // CrearRespuestas resets Continuar to false.
            if (Dialogo_Actual.Respuestas_Disponibles.Length != 0 && Actual >= Dialogo_Actual.Dialogos.Length - 1)
            {
                CrearRespuestas();
            }
        }



        if (TiempoDesicion)
        {
            // The Slider clamps value to its minValue, so the equality check below fires only if
            // that minimum is 0.
            DesicionObj.value -= Time.deltaTime;
            DesicionObj.gameObject.SetActive(true);
        }

        if (TiempoDesicion && DesicionObj.value == 0)
        {

            Dialogo_Actual = Dialogo_Actual.AlNoResponder;
            RenderTexto.text = "";
            Actual = 0;
            Comenzar_Dialogo();
            BorrarRespuestas();
            DesicionObj.gameObject.SetActive(false);

            TiempoDesicion = false;

        }
        if (MostrarNombrePnl)
        {
            NombrePanl.alpha = Mathf.Lerp(NombrePanl.alpha, 1, 7 * Time.deltaTime);
        }
        else
        {
            NombrePanl.alpha = Mathf.Lerp(NombrePanl.alpha, 0, 10 * Time.deltaTime);
        }
    }

    /// <summary>
    /// Also called by name through Invoke in EsperarParaContinuar, so renaming this method breaks
    /// chaining.
    /// </summary>
    public void Comenzar_Dialogo()
    {
        InicioDialogo = true;
        Actual = 0;
        ImagenPerson.sprite = Dialogo_Actual.Dialogos[Actual].Imagen;
        if (Dialogo_Actual.NombreDeLaAnimacion != "")
        {
            anim.Play(Dialogo_Actual.NombreDeLaAnimacion);
        }
        if (Dialogo_Actual.Nombre != "")
        {
            TextoNmbre.text = Dialogo_Actual.Nombre;
            TextoNmbre.color = Dialogo_Actual.ColorTxt;
            MostrarNombrePnl = true;

        }
        else
        {
            MostrarNombrePnl = false;

        }

        MostartDialogoBox = true;
        if (Dialogo_Actual.ApagarPanel)
        {
            Show = false;
        }
        else
        {
            Show = true;
        }
        RenderTexto.text = "";
        if (man.IdiomaActual == Idioma.Español)
        {
            MensajePorEscribir = Dialogo_Actual.Dialogos[Actual].Mess;
        }
        else
        {
            MensajePorEscribir = Dialogo_Actual.Dialogos[Actual].MessEnglishSent;
        }
        StartCoroutine(EscribirDialog());
        // With Continuar false, Key presses during typing take the skip path instead of advancing.
        Continuar = false;
    }
    string MensajePorEscribir;
    IEnumerator EscribirDialog()
    {
        yield return new WaitForSeconds(0.4f);

        // Past the last line with a Llamada set, the player is reloaded and GameManager pausing is
        // re-enabled before the box closes below.
        if (Llamada != null && Actual >= Dialogo_Actual.Dialogos.Length)
        {
            Llamada.RecargarPlayer();
            InicioDialogo = false;
            FindObjectOfType<GameManager>().PuedePausar = true;
            FindObjectOfType<GameManager>().PausarJuegoEntero = true;
        }

        if (Actual >= Dialogo_Actual.Dialogos.Length)
        {
            MostartDialogoBox = false;
            Continuar = false;
            StopCoroutine(EscribirDialog());
            yield break;
        }

        if (man.IdiomaActual == Idioma.Español)
        {
            MensajePorEscribir = Dialogo_Actual.Dialogos[Actual].Mess;
        }
        else
        {
            MensajePorEscribir = Dialogo_Actual.Dialogos[Actual].MessEnglishSent;
        }

        // The loop counts visible characters, so rich-text tags appear whole rather than typed,
        // and as2 holds the visible characters only.
        for (int i = 0; i < MensajePorEscribir.RichTextLength(); i++)
        {

            string t = MensajePorEscribir;
            // For "<b>Hi</b>." as2 is "Hi.", so at i = 2 the punctuation check below sees '.'.
            char[] as2 = System.Text.RegularExpressions.Regex.Replace(t, "<[^>]*>", "").ToCharArray();
            // Once the full message is shown, the text is no longer overwritten.
            if (RenderTexto.text != MensajePorEscribir)
            {
                RenderTexto.text = t.RichTextSubString(i + 1);
            }
            CurrentFakeMessg += as2[i];
            // Each character gets a random pitch between 0.9 and 1.2.
            float r = Random.Range(0.9f, 1.2f);
            src.pitch = r;

            //Hablar Dialog
            if (Dialogo_Actual.SonidoPersonalizado)
            {
                // The Unity object's implicit bool is true only when a custom clip is assigned.
                src.PlayOneShot(Dialogo_Actual.SonidoPersonalizado);
            }
            else
            {
                src.PlayOneShot(SpeakSFX);
            }

            // Punctuation adds 0.3 s, so with Velocidad 0.05 a comma waits 0.35 s.
            if (as2[i] == '.' || as2[i] == ',' || as2[i] == '-')
            {
                yield return new WaitForSeconds(Velocidad + 0.3f);
            }
            else
            {
                yield return new WaitForSeconds(Velocidad);
            }
            // Checked after the wait: a finished line either spawns answers, when it is the last
            // line and answers exist, or enables continuing.
            if (RenderTexto.text == MensajePorEscribir)
            {
                if (Dialogo_Actual.Respuestas_Disponibles.Length != 0 && Actual >= Dialogo_Actual.Dialogos.Length - 1)
                {
                    Debug.Log("Limite alcanzado");
                    CrearRespuestas();
                }
                else
                {
                    Continuar = true;
                    ContinuarSeñal.SetActive(true);
                }

            }


        }

    }
    public void SiguienteOracion()
    {
        // With 3 lines and Actual 2, a set AlTerminar is chained instead. Without it, Actual
        // becomes 3 and EscribirDialog closes the box.
        if (Actual >= Dialogo_Actual.Dialogos.Length - 1 && Dialogo_Actual.AlTerminar != null)
        {
            StartCoroutine(EsperarParaContinuar());
            return;
        }


        Actual++;
        RenderTexto.text = "";
        // EscribirDialog waits 0.4 s before typing, so the sprite and animation changes below land
        // first.
        StartCoroutine(EscribirDialog());
        ContinuarSeñal.SetActive(false);

        if (Actual >= Dialogo_Actual.Dialogos.Length)
        {
            return;
        }


        if (Actual < Dialogo_Actual.Dialogos.Length)
        {
            ImagenPerson.sprite = Dialogo_Actual.Dialogos[Actual].Imagen;
        }

        if (Dialogo_Actual.Nombre != "")
        {
            // The y scaling compounds on every advance, for example 1.5 after one line and 2.25
            // after two.
            NombrePanl.transform.localPosition = new Vector3(NombrePanl.transform.localPosition.x, NombrePanl.transform.localPosition.y * 1.5f, NombrePanl.transform.localPosition.z);
        }

        if (Dialogo_Actual.NombreDeLaAnimacion != "")
        {
            anim.Play(Dialogo_Actual.NombreDeLaAnimacion);
        }
        // The per-line animation is played after the asset-wide one.
        if (Dialogo_Actual.Dialogos[Actual].AnimNombre != "")
        {
            anim.Play(Dialogo_Actual.Dialogos[Actual].AnimNombre);
        }

        var EscalaActual = PivotImagen.localScale;
        // The portrait stretch compounds as well: 1.0, then 1.12, then 1.2544.
        PivotImagen.localScale = new Vector3(EscalaActual.x, EscalaActual.y * 1.12f, EscalaActual.z);

        Continuar = false;

    }

    /// <summary>
    /// Spawns one button per answer under TransEleccionPosicion, with the label chosen by language
    /// and its ContinuacionDialog attached. EnRespuesta blocks the skip path, and when
    /// RequiereTiempo is set the slider restarts at MaxTiempoDecid.
    /// </summary>
    void CrearRespuestas()
    {
        EnRespuesta = true;
        for (int i = 0; i < Dialogo_Actual.Respuestas_Disponibles.Length; i++)
        {
            GameObject[] Botones = new GameObject[Dialogo_Actual.Respuestas_Disponibles.Length];
            Botones[i] = Instantiate(EleccionBoton, TransEleccionPosicion.position, Quaternion.identity, TransEleccionPosicion);

            ControlDeEleccion elec = Botones[i].GetComponent<ControlDeEleccion>();
            if (man.IdiomaActual == Idioma.Español)
            {
                elec.Label.text = Dialogo_Actual.Respuestas_Disponibles[i].Mess;       
            }
            else
            {
                elec.Label.text = Dialogo_Actual.Respuestas_Disponibles[i].MessIngles;
            }
            
            elec.Continuacion = Dialogo_Actual.Respuestas_Disponibles[i].ContinuacionDialog;

            if (Dialogo_Actual.RequiereTiempo)
            {
                DesicionObj.maxValue = Dialogo_Actual.MaxTiempoDecid;
                DesicionObj.value = DesicionObj.maxValue;
                TiempoDesicion = true;
            }
            if (i == Dialogo_Actual.Respuestas_Disponibles.Length)
            {
                break;
            }

        }
        // Continuar is cleared so Key cannot advance while an answer is pending.
        Continuar = false;
        ContinuarSeñal.SetActive(false);
    }


    /// <summary>
    /// Clears the timer and destroys every ControlDeEleccion under TransEleccionPosicion. Unity
    /// defers Destroy to the end of the frame.
    /// </summary>
    public void BorrarRespuestas()
    {
        EnRespuesta = false;
        TiempoDesicion = false;
        DesicionObj.value = 0;
        ControlDeEleccion[] rr = TransEleccionPosicion.GetComponentsInChildren<ControlDeEleccion>();
        foreach (ControlDeEleccion elecciones in rr)
        {
            Destroy(elecciones.gameObject);
        }
        DesicionObj.gameObject.SetActive(false);
    }


    /// <summary>
    /// Switches Dialogo_Actual to AlTerminar at once and hides the box. After TiempoEspera it
    /// invokes Comenzar_Dialogo one second later. With TiempoEspera 2, the new dialog starts at 3 s
    /// and Pasando clears at 3.3 s, covering the Invoke delay.
    /// </summary>
    IEnumerator EsperarParaContinuar()
    {
        Continuar = false;
        Pasando = true;
        if (Dialogo_Actual.ApagarPanelAlTerminar)
        {
            Show = false;
        }
        espera = Dialogo_Actual.TiempoEspera;
        Ot = Dialogo_Actual.AlTerminar;
        MostartDialogoBox = false;
        RenderTexto.text = "";
        Dialogo_Actual = Dialogo_Actual.AlTerminar;
        yield return new WaitForSeconds(espera);
        RenderTexto.text = "";
        Actual = 0;
        Invoke("Comenzar_Dialogo", 1);
        TiempoDesicion = false;
        yield return new WaitForSeconds(1.3f);
        Pasando = false;
    }



}
