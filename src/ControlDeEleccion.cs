/*
 * Choice button that points the shared dialogue manager at this choice's follow-up dialogue and
 * restarts it.
 */
using TMPro;
using UnityEngine;

public class ControlDeEleccion : MonoBehaviour
{
    public DialogSystemManager Manager;
    public TextMeshProUGUI Label;
    public Dialog_Script_Obj Continuacion;

    // Start is called before the first frame update
    void Start()
    {
       Manager = FindObjectOfType<DialogSystemManager>();
    }

    public void LanzarRespuesta()
    {
        // Sets the box's y scale to 0.2, clears the text and rewinds the line index to 0 before
        // starting, then removes the choice buttons.
        Manager.DialogoCaja.localScale = new Vector3(Manager.DialogoCaja.localScale.x, 0.2f, Manager.DialogoCaja.localScale.z);
        Manager.Dialogo_Actual = Continuacion;
        Manager.RenderTexto.text = "";
        Manager.Actual = 0;
        Manager.Comenzar_Dialogo();
        Manager.BorrarRespuestas();
    }
}
