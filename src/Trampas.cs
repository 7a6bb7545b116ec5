/*
 * Pairs a trap object with how many seconds its round lasts.
 */
using UnityEngine;

[System.Serializable]
public class Trampas
{
    public GameObject Trampa;
    public float MaxTiempo = 4;
}
