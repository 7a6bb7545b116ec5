/*
 * Sets up a level at start and tracks how many enemies remain. Start places and heals the player,
 * links the camera, picks the kill quota and total by hardcore mode, and gives each listed enemy
 * one random ID shared with its AI. Update clears the battle flag once TotalCount reaches zero,
 * hides the reminder message when its timer runs out, and lets the player pass once
 * MaximosDerrotar reaches zero. MOSTRAR_FALTANTES shows how many enemies are still needed. Nothing
 * in this file decreases either counter.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Pairs an enemy's AI with an ID that Start gives to both.
/// </summary>
[System.Serializable]
public class Enemigo
{
    public EnemyAI ai;
    public int ID;

}

public class NivelStartup : MonoBehaviour
{
    public bool PUEDE_PASAR;
    public bool DarCamAuto = true;

    public Transform PosicionInicial;
    public SaludJugador HP;
    public VignetteAndChromaticAberration crom;
    public GameObject MensajeContinuar;
    public TextMeshProUGUI MensajeUI;

    public List<Enemigo> EnemigosDerrotar;
    
    public int MaximosDerrotar;

    [Space(15)]
    public List<Enemigo> HARDCORE;
    public int TotalCount;

    [Space(15)]
    private float TiempoQuitar = 3;
    private GameManager m; 
    // Start is called before the first frame update
    void Start()
    {
        HP.transform.localPosition = PosicionInicial.localPosition;
        HP.Actual = HP.MaximaSalud;
        // Actual was just set to MaximaSalud, so this fills the bar to 1.
        HP.BarraVida.fillAmount = HP.Actual / HP.MaximaSalud;
        
        m = FindObjectOfType<GameManager>();
        if(DarCamAuto)
        HP.Camara = crom.GetComponent<CameraFollow>();
        
        
        if(m.ModoHardcore)
        {
            if(EnemigosDerrotar.Count == 0)
            {
                // With no normal enemies, the hardcore list is used and the quota is its count
                // minus one; e.g. 4 hardcore enemies give a quota of 3.
                EnemigosDerrotar = HARDCORE;
                MaximosDerrotar = EnemigosDerrotar.Count - 1;
            }
            else
            {
                
            // Adds up to the sum of both list sizes; e.g. 5 and 3 give 4 + 2 + 2 = 8.
            int Compound = (EnemigosDerrotar.Count - 1) + (HARDCORE.Count - 1);
            MaximosDerrotar = Compound + 2;
            }
            TotalCount = MaximosDerrotar;


        }
        else
        {
            // Integer division rounds down: 7 enemies give a quota of 3, while TotalCount keeps
            // all 7.
            int MAX = EnemigosDerrotar.Count / 2;
            MaximosDerrotar = MAX;
            TotalCount = EnemigosDerrotar.Count;
            
        }
        
        for(int i =  0; i < EnemigosDerrotar.Count; i++)
        {
            // The entry and its AI get the same number, drawn from 0 to 9998.
            int num = Random.Range(0, 9999);
            EnemigosDerrotar[i].ID = num;
            EnemigosDerrotar[i].ai.ID = num;
        }
        m.Vignette = crom;
    }

    // Update is called once per frame
    void Update()
    {
        if(TotalCount <= 0)
        {
        m.PlayBatalla = false; 
        }

        // Counts down from 3 at level start and from 2 after each reminder; once at zero, the
        // message is hidden every frame.
        if(TiempoQuitar > 0)
            {
            TiempoQuitar -= Time.deltaTime;
           
            }
            else{
                
              MensajeContinuar.SetActive(false);  
            }
        if(!PUEDE_PASAR && MaximosDerrotar <= 0)
            {
                PUEDE_PASAR = true;
            }
    }

    public void MOSTRAR_FALTANTES()
    {
        if(!PUEDE_PASAR)
        {
            
        TiempoQuitar = 2f;    
        MensajeContinuar.SetActive(true);    
        
            // Only counts of 1 or more produce text, with singular and plural wording.
            if(MaximosDerrotar == 1)
            {
                MensajeUI.text = "Derrota <color=orange>" + MaximosDerrotar + "</color> Enemigo Más";
            }

            if(MaximosDerrotar > 1)
            {
            MensajeUI.text = "Derrota <color=orange>" + MaximosDerrotar + "</color> Enemigos Más";
            }
        }
    }

   
}
