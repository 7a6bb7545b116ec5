/*
 * Runs the boss's health, its two health bars and the cinematic hooks around the fight. Dar_Daño
 * lowers VidaActual, flashes and tilts the bar, and triggers the half-health phase and the death
 * sequence once each. Update eases the bars and colours toward those values every frame. The
 * remaining public methods are single triggers that switch music, swap the player for its
 * cinematic double, refocus the camera and change the crystal objects.
 */
using UnityEngine;
using UnityEngine.UI;
public class JefeAI : MonoBehaviour
{
    public float VidaActual = 500;
    public Animator anim;
    public GameObject BarraJefeOBJ;
    public Slider BarraVidaJefe;
    public Slider BarraVidaJefeAtras;
    /// <summary>
    /// Starting health, kept for the half-health threshold.
    /// </summary>
    float OrHP;
    Image Barra;
    Color NormalColor;
    [Space(15)]
    public string[] DañoNombr;
    /// <summary>
    /// Seconds before the back bar follows a hit; every hit resets it to 2.
    /// </summary>
    public float TempParaBajar=2;
    public bool Bajo;
    public bool Ded;
    public GameObject[] ObjetosDesactivar;
    public Camera final;
    bool Reco;
    public GameObject Musica;
    bool StartFight;
    bool TimeToFight;
    public LerpPos_Rot_Scl ScaleRot;
    public Player_Boss_Cinematic player_Boss_Cinematic;
    public GameObject BarLOSE;
    public GameObject CristalEfecto;
    public GameObject CristalPasar;
    SaludJugador HpPlr;
    public AudioSource mus;
    // Start is called before the first frame update
    void Start()
    {
        // Both bars take the starting health as their maximum, and NormalColor keeps the fill
        // colour the bar eases back to after the white flash.
        HpPlr = FindObjectOfType<SaludJugador>();
        BarraVidaJefe.maxValue = VidaActual;
        BarraVidaJefeAtras.maxValue = VidaActual;
        Barra = BarraVidaJefe.fillRect.GetComponent<Image>();
        NormalColor = Barra.color;
        OrHP = VidaActual;
    }

    // Update is called once per frame
    void Update()
    {
        // Eases the fill back from the white hit flash at rate 4 per second.
        Barra.color = Color.Lerp(Barra.color, NormalColor, 4 * Time.deltaTime);
        // Once the player's health is 0 or lower, the music fades and the game over animation
        // plays instead of any bar updates.
        if (HpPlr.Actual <= 0)
        {
            mus.volume = Mathf.Lerp(mus.volume, 0f, 1 * Time.deltaTime);
            anim.Play("GameOver_Squiddog");
        }
        else
        {
            // At the start the front bar fills toward the current health; once within 2 of it,
            // easing stops and the bar tracks VidaActual exactly.
            if (StartFight)
            {
                BarraVidaJefe.value = Mathf.Lerp(BarraVidaJefe.value, VidaActual, 3 * Time.deltaTime);
                if (BarraVidaJefe.value >= VidaActual - 2)
                {
                    TimeToFight = true;
                    StartFight = false;
                }
            }
            else if (TimeToFight)
            {
                BarraVidaJefe.value = VidaActual;
            }
            // The back bar waits TempParaBajar seconds after the last hit, then slides down to the
            // current health, keeping the lost chunk visible in the meantime.
            if (TempParaBajar < 0)
            {
                BarraVidaJefeAtras.value = Mathf.Lerp(BarraVidaJefeAtras.value, VidaActual, 5 * Time.deltaTime);
            }
            else
            {
                TempParaBajar -= Time.deltaTime;
            }
            // During the half-health phase the scaler targets 1.2 and shakes.
            if (Bajo)
            {
                ScaleRot.Scal_End = Vector3.one * 1.2f;
                ScaleRot.Sacudir = true;
            }
            // After RecolocarJugador_Focus the camera eases its orthographic size to 10.
            if (Reco)
            {
                final.orthographicSize = Mathf.Lerp(final.orthographicSize, 10, 3 * Time.deltaTime);
            }
        }
    }
    public void Dar_Daño(float dam)
    {


        int Random_Angle = Random.Range(0, DañoNombr.Length);
        
        TempParaBajar = 2;
        // Tilts the bar by dam times a whole number from -5 to 4 degrees: a hit of 10 with a roll
        // of -3 tilts it by -30 degrees.
        BarraJefeOBJ.transform.localRotation = Quaternion.Euler(0, 0, dam * Random.Range(-5, 5));
        Barra.color = Color.white;
        VidaActual -= dam;
        // The half-health phase runs once: with OrHP 500 it starts at 250 or below, plays the
        // damaged intro and kills every EnemyAI in the scene.
        if (VidaActual <= OrHP / 2 && !Bajo)
        {
            anim.Play("DAMAGED_Intro");
            anim.SetBool("Bajo", true);
            foreach (EnemyAI a in FindObjectsOfType<EnemyAI>())
            {
                a.MATAR_POR_JEFE();
            }
            Bajo = true;
        }
        // Ded makes the death setup run once; later hits leave the death sequence alone.
        if (VidaActual <= 0 && !Ded)
        {
            anim.speed = 1;
            anim.SetBool("Ded",true);
            anim.Play("9_BOSS_DIE");
            foreach(GameObject obj in ObjetosDesactivar)
            {
                obj.SetActive(false);
            }
            foreach(EnemyAI a in FindObjectsOfType<EnemyAI>())
            {
                a.MATAR_POR_JEFE();
            }
            Ded = true;
            // Death also turns off the attack scheduler, so no new attack is picked.
            GetComponent<JefeAIAtaques>().enabled = false;
        }
    }
    public void RecolocarJugador_Focus()
    {
        // Points the camera at the player's movement object again and starts the zoom in Update.
        FindObjectOfType<CameraFollow>().player = FindObjectOfType<JugadorMov>().gameObject;
        Reco = true;
    }

    public void START_FIGHT()
    {
        BarraJefeOBJ.gameObject.SetActive(true);
        StartFight = true;
    }
    public void Musica_Activacion(int i)
    {
        // 0 turns the music object off; any other value turns it on.
        if (i == 0)
        {
            Musica.SetActive(false);
        }
        if(i != 0)
        {
            Musica.SetActive(true);
        }
    }

    public void Llamar_PLR_Cinematic(int Valor)
    {
        player_Boss_Cinematic.Llamar_Funcion(Valor);
    }
    public void Intrcambiar_PLR()
    {
        // Puts the cinematic double where the player stands, hides the player and drops any item
        // it holds.
        JugadorMov Prueba =  FindObjectOfType<JugadorMov>();
        player_Boss_Cinematic.transform.position = Prueba.transform.position;
        Prueba.gameObject.SetActive(false);
        player_Boss_Cinematic.gameObject.SetActive(true);
        if(Prueba.combo.ObjetoItem != null)
        {
            Prueba.combo.Soltar_Item();
        }
    }

    public void BarLOseFunction()
    {
        BarLOSE.SetActive(true);
        BarraVidaJefe.gameObject.SetActive(false);
    }
    public void Cambiar_Cristal()
    {
        CristalPasar.SetActive(false);
        CristalEfecto.SetActive(true);
    }
}
