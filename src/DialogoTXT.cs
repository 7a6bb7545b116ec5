/*
 * One dialogue line with two text variants, an optional sprite and an animation name.
 */
using UnityEngine;

[System.Serializable]
public class DialogoTXT
{
    [TextArea(2, 4)] public string Mess;
    [TextArea(2, 4)] public string MessEnglishSent;
    [Space(10f)]
    public Sprite Imagen;
    public string AnimNombre;
}
