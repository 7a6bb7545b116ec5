/*
 * Song button that passes its ID, file path and displayed title to the picker's current song
 * selection.
 */
using TMPro;
using UnityEngine;

public class ReproduccionAudioUIBtn : MonoBehaviour
{
    public int ID;
    public CustomAudioPicker Picker;
    public TextMeshProUGUI Titulo;
    public string PathSong;

    public void DarParametros()
    {
        Picker.CancionEnSeleccion.SeleccionarParamtros(ID, PathSong, Titulo.text);
    } 
}
