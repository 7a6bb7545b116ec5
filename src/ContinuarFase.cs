/*
 * A level-exit trigger. While the player is inside, it shows the ParaContinuar prompt. Pressing X
 * freezes every EnemyAI, sets GameManager.EscenaEspecificaGo and starts the manager's
 * ContinuarFase coroutine. If an EscapeModoManager exists and RequiereKey is set, the prompt needs
 * the keycard (otherwise the Keycard hint shows), and using the exit calls KeyUsada. After a use,
 * the component disables itself, or with DejarPrendido it locks for three seconds through Usable
 * and EsperarParaReusar. The trigger callbacks set EnTrigger and copy it into the player's
 * combo.EnTriggerCont.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ContinuarFase : MonoBehaviour
{
    /// <summary>
    /// Cleared after a use when DejarPrendido is set; Update ignores the player until
    /// EsperarParaReusar sets it back.
    /// </summary>
    private bool Usable=true;
    NivelStartup StartUP;
    GameManager manager;
    public GameObject ParaContinuar;
    bool EnTrigger;

    public EnemyAI Leopard;
    public EnemyAI[] AI;

    public int EscenaEspecifica;

    EscapeModoManager manEsc;
    public GameObject Keycard;
    public bool RequiereKey;
    public bool RestarNivel;

    public bool DejarPrendido;
    public bool Guardar;

    private void Start()
    {
        manager = FindObjectOfType<GameManager>();
        StartUP = FindObjectOfType<NivelStartup>();
         if (FindObjectOfType<EscapeModoManager>())
        {
            manEsc = FindObjectOfType<EscapeModoManager>();
        }
    }

    IEnumerator EsperarParaReusar()
    {
        yield return new WaitForSeconds(3);
        Usable = true;
    }

    private void Update()
    {
        if(EnTrigger==true && Usable == true)
        {
            ParaContinuar.SetActive(true);

            // RestarLvl is set on every frame the player is in range and unlocked, even if X is
            // never pressed.
            if(RestarNivel == true)
            {
                manager.RestarLvl = true;
            }

            if(manEsc != null && RequiereKey == true)
            {
                if(manEsc.TieneKeyCard == false)
                {
                    ParaContinuar.SetActive(false);
                    Keycard.SetActive(true);
                }
                else
                {
                    ParaContinuar.SetActive(true);
                    if (Input.GetKeyDown(KeyCode.X) && Usable == true)
                    {
                        AI = FindObjectsOfType<EnemyAI>();
                        foreach (EnemyAI e in AI)
                        {
                            e.Moverse = false;
                            e.EsperaAntesPegar = 99999;
                            e.anim.Play("Idle");
                        }
                        manager.EscenaEspecificaGo = EscenaEspecifica;
                        manager.StartCoroutine(manager.ContinuarFase());
                     manEsc.KeyUsada();
                        if (!DejarPrendido)
                        {
                            enabled = false;
                        }
                        else
                        {
                            Usable = false;
                            StartCoroutine(EsperarParaReusar());
                            // Clearing EnTrigger means the player must leave and enter the trigger
                            // again before the prompt returns, even after the three-second lock
                            // ends.
                            EnTrigger = false;
                        }
                      
                    }
                }

               
            }
            else
            {
                if (Input.GetKeyDown(KeyCode.X))
                {
                    // Enemies are looked up again at the moment of the press, so enemies spawned
                    // after Start are frozen too. Only this keyless path also stops Leopard.
                    AI = FindObjectsOfType<EnemyAI>();
                    foreach (EnemyAI e in AI)
                    {
                        e.Moverse = false;
                        e.EsperaAntesPegar = 99999;
                        e.anim.Play("Idle");
                    }

                    if(Leopard)
                    {
                        Leopard.Moverse = false;
                    }

                    manager.EscenaEspecificaGo = EscenaEspecifica;
                    manager.StartCoroutine(manager.ContinuarFase());
                    if (!DejarPrendido)
                    {
                        enabled = false;
                    }
                    else
                    {
                        Usable = false;
                        StartCoroutine(EsperarParaReusar());
                        EnTrigger = false;
                    }
                    
                }
            }

           
        }
        else
        {
            // Runs when the player is out of range or the exit is locked. The Keycard hint is
            // hidden only if Start found an EscapeModoManager.
            ParaContinuar.SetActive(false);
            if (manEsc != null)
            {
                Keycard.SetActive(false);
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals("Player"))
        {
            col.GetComponent<JugadorMov>().combo.EnTriggerCont = true;
            EnTrigger = true;
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag.Equals("Player"))
        {
            col.GetComponent<JugadorMov>().combo.EnTriggerCont = false;
            EnTrigger = false;
        }
    }
}
