/*
 * ScriptableObject asset, creatable from the editor's asset menu, that holds two lists of
 * translation entries.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(fileName = "Nuevo Diccionario", menuName = "Diccionarios")]
public class Diccionario : ScriptableObject
{
    public List<TextosTraduccion> PalabrasEnlistadas;
    public List<TextosTraduccion> ListaNegra;
}
