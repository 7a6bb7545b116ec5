/*
 * One answer choice: two text variants and the dialogue that follows it.
 */
using UnityEngine;

[System.Serializable]
public class Respuestas_Disponibles
{
    [TextArea(2, 4)] public string Mess;
    [TextArea(2, 4)] public string MessIngles;
    public Dialog_Script_Obj ContinuacionDialog;
}
