/*
 * Runs a timed escape mode. After a 4 s intro the alarm plays four times a second apart, then the
 * activator objects and the bloom effect turn on and an 8-minute countdown starts. Each frame
 * shows the time left and moves the Actual marker to the height of the Niveles entry picked by the
 * GameManager's current level. KeyCardRecogida and KeyUsada show or hide the keycard icon and set
 * TieneKeyCard.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class EscapeModoManager : MonoBehaviour
{
    public AudioSource AlarmSnd;
    public GameObject[] Activator;
    public BloomAndFlares flares;
    public TextMeshProUGUI Tiempo;
    public bool Play;
    public float TiempoDeJuego;
    System.TimeSpan timePlaying;
    public GameObject UIKeycard;
    public bool TieneKeyCard;
    public Transform[] Niveles;
    public Transform Actual;


    GameManager man;
    void Start()
    {
        man = FindObjectOfType<GameManager>();
        StartCoroutine(EmpezarJuego());
    }

 
    void Update()
    {
        if (Play == true)
        {
            TiempoDeJuego -= Time.deltaTime;
        }
        // Runs even before Play is set, so the display shows the inspector value of TiempoDeJuego
        // during the intro.
        timePlaying = System.TimeSpan.FromSeconds(TiempoDeJuego);
        string timeplayingText = timePlaying.ToString("mm':'ss'.'ff");
        Tiempo.text = timeplayingText;
        // man.Actual must stay a valid index into Niveles; only the marker's y changes.
        Actual.position = new Vector3(Actual.position.x, Niveles[man.Actual].position.y, Actual.position.z);
    }
    IEnumerator EmpezarJuego()
    {
        yield return new WaitForSeconds(4f);
        AlarmSnd.Play();
        yield return new WaitForSeconds(1f);
        AlarmSnd.Play();
        yield return new WaitForSeconds(1f);
        AlarmSnd.Play();
        yield return new WaitForSeconds(1f);
        AlarmSnd.Play();
        yield return new WaitForSeconds(1f);
        Debug.Log("BEGIN!");
        for (int i = 0; i < Activator.Length; i++)
        {
            Activator[i].SetActive(true);
        }
        flares.enabled = true;
        Play = true;
        // 8 × 60 = 480 s, first shown as "08:00.00".
        TiempoDeJuego = 8 * 60f;
    }
    public void KeyCardRecogida()
    {
        UIKeycard.transform.localScale = Vector3.one * 2;
        UIKeycard.SetActive(true);
        TieneKeyCard = true;
    }
    public void KeyUsada()
    {
        UIKeycard.SetActive(false);
        TieneKeyCard = false;
    }
}
