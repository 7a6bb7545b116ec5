/*
 * Backs the menu screens: loading scenes, quitting, and restoring saved progress. Awake reads the
 * saved options, enables Continue and copies the last phase and scene into ControlJuego and
 * GameManager, then repeats the copy from ControlJuego one second later. The final score is drawn
 * every frame once CALCULAR_PUNTAJE has loaded it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
public class MenuSistema : MonoBehaviour
{
    public Button Continuar;
    public int Escena;
    public ControlJuego c;
    public GameManager manager;
    public TextMeshProUGUI PuntajeFinal;
    bool Calcular;
    int puntajev;
    private void Awake()
    {
        Comprobar_Juego();
        c = FindObjectOfType<ControlJuego>();
        manager = FindObjectOfType<GameManager>();
        Invoke("PnerEscena",1);
    }
    void Update()
    {
        if (Calcular)
        {
            // Pads to six digits, so 1234 shows as 001234.
            PuntajeFinal.text = puntajev.ToString("000000");
        }
    }

    public void CargarEscena(int escena)
    {
        SceneManager.LoadScene(escena);
    }

    public void SalirDelJuego()
    {
        Debug.Log("Salir");
        Application.Quit();
    }

    public void DarEscena(int escena)
    {
        Escena = escena;
    }

    /// <summary>
    /// Loads Escena as it stands when the wait ends, so DarEscena must set it before then.
    /// </summary>
    public void EsperarParaCargar(float temp)
    {
        StartCoroutine(Esperar_Para_Cargar(temp));
    }
    IEnumerator Esperar_Para_Cargar(float temp)
    {
        yield return new WaitForSeconds(temp);
        SceneManager.LoadScene(Escena);
    }

    public void Comprobar_Juego()
    {
        SavePlayerOptions data = SaveSystem.CargarOpciones();
        // Without saved data the Continue button keeps its current state.
        if (data == null)
        {
            return;
        }
        else
        {
            // Continue is only usable when the saved scene index is above 0.
            if (data.UltimaEscena > 0)
            {
                Continuar.interactable = true;
            }
            else
            {
                Continuar.interactable = false;
            }
            ControlJuego C = FindObjectOfType<ControlJuego>();
            C.UltimaFase = data.UltimaFase;
            C.UltimaEscena = data.UltimaEscena;
            FindObjectOfType<GameManager>().Actual = C.UltimaFase;
            FindObjectOfType<GameManager>().EscenaActual = C.UltimaEscena;
        }
    }

    public void Cargar_La_Escena_Anterior()
    {
        SavePlayerOptions data = SaveSystem.CargarOpciones();
        FindObjectOfType<GameManager>().Actual = data.UltimaFase;
        SceneManager.LoadScene(manager.EscenaActual);
    }

    void PnerEscena()
    {
        manager.Actual = c.UltimaFase;
        manager.EscenaActual = c.UltimaEscena;
    }
    public void ResettearEscenas()
    {
        // Starts over at phase 0 and scene 1.
        manager.Actual = 0;
        manager.EscenaActual = 1;
    }
    public void CALCULAR_PUNTAJE()
    {
        // Enables the component so Update shows the loaded score.
        enabled = true;
        SavePlayerOptions data = SaveSystem.CargarOpciones();
        puntajev= data.Puntaje;
        Calcular = true;
    }
}
