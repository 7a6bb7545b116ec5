/*
 * Runs a boss attack as a series of rounds. Each time the countdown runs out, it shows one
 * randomly picked trap from tramps, hides the rest and rearms every TrampaSuelo. After the last
 * round it hands control back to JefeAIAtaques and destroys itself.
 */
using System;
using UnityEngine;


public class AleatorizarAtaqueConjunto : MonoBehaviour
{
    public JefeAIAtaques AtqJefe;
    [Header("Setup")]
    public int MinInt = 2;
    [Header("Setup")]
    public int maxInt = 4;
    [Header("Sistema")]
    public int MaximosIntents;
    public float CorrutimaDeTiempo;
    public Trampas[] tramps;
    private void Start()
    {
        // Integer Random.Range excludes the maximum, so the defaults 2 and 4 give either 2 or 3
        // rounds.
        MaximosIntents = UnityEngine.Random.Range(MinInt, maxInt);
        AtqJefe = FindObjectOfType<JefeAIAtaques>();
    }
    private void Update()
    {
        // The timer starts at zero, so the first round is set up on the first frame.
        if (CorrutimaDeTiempo <= 0)
        {

            // Reached only once the last trap's time has run out.
            if (MaximosIntents <= 0)
            {
                AtqJefe.ESCOGER_OTRO_ATAQUE(3.5f);
                Destroy(gameObject);
                return;
            }

            for (int i = 0; i < tramps.Length; i++)
            {
                tramps[i].Trampa.SetActive(false);
            }

            int intent = UnityEngine.Random.Range(0, tramps.Length);
            tramps[intent].Trampa.SetActive(true);

            TrampaSuelo[] tramps2 = FindObjectsOfType<TrampaSuelo>();
            if (tramps2.Length != 0)
            {
                for (int i = 0; i < tramps2.Length; i++)
                {
                    tramps2[i].Lanzado = false;
                }

            }

           

            MaximosIntents -= 1;
            // The next round waits for the chosen trap's own MaxTiempo, 4 seconds by default.
            CorrutimaDeTiempo = tramps[intent].MaxTiempo;
            return;
        }
        CorrutimaDeTiempo -= Time.deltaTime;
    }
}
