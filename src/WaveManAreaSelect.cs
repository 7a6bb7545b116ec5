/*
 * Starts wave mode in the chosen area: activates the sector at index Val, hides the selection
 * panel, shows the start panel and turns on the pause flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaveManAreaSelect : MonoBehaviour
{
    public GameObject[] Sectores;
    public GameObject Panel;
    public CanvasGroup PanelStart;
    public GameManager man;
    public void SeleccionarArea(int Val)
    {
        Sectores[Val].SetActive(true);
        Panel.SetActive(false);
        PanelStart.alpha = 1;
        man.PuedePausar = true;
        man.PausarJuegoEntero = true;
    }
}
