/*
 * Editor-created asset describing one dialogue: its lines, speaker name, optional sound and text
 * colour, what follows it, scene or animation changes at the end, and timed answer choices with a
 * fallback dialogue when none is picked.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Nuevo Dialogo", menuName = "Dialogos")]
public class Dialog_Script_Obj : ScriptableObject
{
    public bool ApagarPanel;
    public string Nombre;
    public AudioClip SonidoPersonalizado;

    [Header("Dialogos")]
    public DialogoTXT[] Dialogos;
    public Dialog_Script_Obj AlTerminar;
    
    [Space (15f)]
    public bool CambiarEscena;
    public int IntParaCambiarEscena;

    public bool ApagarPanelAlTerminar;
    public bool EscenaEspecifica;
    public int EscenaActivarInt;
    
    public string NombreDeLaAnimacion;
    public string FINAL_NombreDeLaAnimacion;
    
    public Color ColorTxt = Color.white;

    [Header("Eventos")]
    public bool CambiarAlIniciar = true;

    [Header("Respuestas")] public bool RequiereTiempo;

    [Space (15f)]
    public float TiempoEspera = 5;
    public float MaxTiempoDecid = 5;
    /// <summary>
    /// Each entry pairs an answer text with the dialogue it leads to.
    /// </summary>
    public Respuestas_Disponibles[] Respuestas_Disponibles;

    [Space (15f)]
    public Dialog_Script_Obj AlNoResponder;
}
