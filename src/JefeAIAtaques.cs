/*
 * Picks and plays the boss's attacks in a wait-then-attack loop through JefeAI's animator. Update
 * counts TiempoDeEspera down and, at zero, plays one random attack and blocks further picks;
 * ESCOGER_OTRO_ATAQUE then sets a new wait and unblocks. LastI remembers the chosen attack so the
 * repeat and extra-attack methods act on it.
 */
using EZCameraShake;
using UnityEngine;

public class JefeAIAtaques : MonoBehaviour
{
    public JefeAI AI;
    public Ataques[] ListaAtaques;
    public float TiempoDeEspera = 4;
    public float Magnitude = 2;
    public float Roughness=10;
    public float FadeOutTime=5;
    private bool AtaqueDecidido;
    int LastI;
    public Transform PsEffect;
    public GameObject CrackEffect;
    // Start is called before the first frame update
    void Start()
    {
        AI = GetComponent<JefeAI>();
    }

    // Update is called once per frame
    void Update()
    {
        if (TiempoDeEspera <= 0 && AtaqueDecidido == false)
        {
            // Any entry can be chosen, including the previous one.
            int v = Random.Range(0, ListaAtaques.Length);
            AI.anim.Play(ListaAtaques[v].Anim);
            LastI = v;
            AtaqueDecidido = true;
        }
        else
        {
            // The countdown keeps running below zero during an attack; ESCOGER_OTRO_ATAQUE
            // overwrites it.
            TiempoDeEspera -= Time.deltaTime;
        }
    }

    public void ESCOGER_MISMO_ATAQUE_ALEATORIO()
    {
        // Replays the last attack on about half of the calls.
        if (Random.Range(0, 2) == 1)
        {
            AI.anim.Play(ListaAtaques[LastI].Anim);
        }
    }


    public void ESCOGER_OTRO_ATAQUE(float Espera)
    {
        // In the half-health phase waits are divided by 1.45 and the animator runs at 1.5: a wait
        // of 4 becomes about 2.76 seconds.
        if (AI.Bajo)
        {
            TiempoDeEspera =Espera / 1.45f;
            AI.anim.speed = 1.5f;
        }
        else
        {
            TiempoDeEspera = Espera;
        }
        AtaqueDecidido = false;
    }
    public void SHAKE_CAMARA()
    {
        CameraShaker.Instance.ShakeOnce(Magnitude, Roughness, 0f, FadeOutTime);
    }

    public void Crack_FLoor_Instancia()
    {
        Instantiate(CrackEffect, PsEffect.transform.position, PsEffect.transform.rotation);
    }
    public void ACTIVAR_ATAQUE_EXTRA()
    {
        // Random extras appear only on a roll of 2 out of 0 to 2, one call in three; the others
        // always appear when assigned.
        if (ListaAtaques[LastI].RandomSpawn == true)
        {
            if (Random.Range(0, 3) >= 2 && ListaAtaques[LastI].AtaqueExtra != null)
            {
                ListaAtaques[LastI].AtaqueExtra.SetActive(true);
            }
        }
        else if (ListaAtaques[LastI].AtaqueExtra != null)
        {
            ListaAtaques[LastI].AtaqueExtra.SetActive(true);
        }
    }

    public void DES_ACTIVAR_ATAQUE_EXTRA()
    {
        ListaAtaques[LastI].AtaqueExtra.SetActive(false);
    }
}
[System.Serializable]
public class Ataques
{
    public string Anim;
    public GameObject AtaqueExtra;
    public bool RandomSpawn;
}
