/*
 * Lets the arrow keys drive a slider or a dropdown in an options menu while Usar is on. While
 * active it shows MoviblOBJ and disables the GameManager and the menu selection component, so
 * those two stop running their own Update. X or Z hands control back by re-enabling both and
 * hiding MoviblOBJ. Usar_Scrip switches the mode and copies the dropdown's current choice into the
 * working index.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class OpcionesExtraMobibles : MonoBehaviour
{
      GameManager man;
     public bool Usar;
     public Slider sld;
     public TMP_Dropdown drop;
     public MenuSelectionButtons S;
     /// <summary>
     /// Speed factor for held arrows on the slider; it grows while a key is held and resets to 1 on
     /// release.
     /// </summary>
     private float Multiplicador = 1;

     /// <summary>
     /// Dropdown index being edited; filled from drop.value by Usar_Scrip and written back every
     /// frame.
     /// </summary>
     int I;
    // Start is called before the first frame update
    void Start()
    {
        man = FindObjectOfType<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
        if(Usar)
        {
            if(sld)
            {
                MoviblOBJ.SetActive(true);
                man.enabled = false;
                S.enabled = false;
                // Right and Up raise the value and Left and Down lower it, by 0.0035 times the
                // multiplier each frame. The multiplier gains 0.9 per real second, so after 2 s
                // held a step is about 0.0035 × 2.8 ≈ 0.0098. Unscaled time keeps it growing even
                // when timeScale is 0.
                if(Input.GetKey(KeyCode.RightArrow))
                {
                    sld.value += 0.0035f * Multiplicador;
                    Multiplicador += 0.9f * Time.unscaledDeltaTime;
                }
                else if(Input.GetKeyUp(KeyCode.RightArrow))
                {
                    // Releasing any one arrow resets the shared multiplier, even if another arrow
                    // is still held.
                    Multiplicador = 1;
                }
                if(Input.GetKey(KeyCode.LeftArrow))
                {
                 sld.value -= 0.0035f * Multiplicador;
                  Multiplicador += 0.9f * Time.unscaledDeltaTime;   
                }
                else if(Input.GetKeyUp(KeyCode.LeftArrow))
                {
                    Multiplicador = 1;
                }
                if(Input.GetKey(KeyCode.UpArrow))
                {
                    sld.value += 0.0035f * Multiplicador;
                    Multiplicador += 0.9f * Time.unscaledDeltaTime;
                }
                else if(Input.GetKeyUp(KeyCode.UpArrow))
                {
                    Multiplicador = 1;
                }
                if(Input.GetKey(KeyCode.DownArrow))
                {
                sld.value -= 0.0035f * Multiplicador;
                Multiplicador += 0.9f * Time.unscaledDeltaTime;   
                }
                else if(Input.GetKeyUp(KeyCode.DownArrow))
                {
                    Multiplicador = 1;
                }
            }


           
            if(drop)
            {
                MoviblOBJ.SetActive(true);
                man.enabled = false;
                S.enabled = false;
            

                if(I < drop.options.Count - 1  || I > -1) 
                {
                    // Each press moves one option, held to 0..Count-1; Right and Up go forward,
                    // Left and Down go back.
                    if(Input.GetKeyDown(KeyCode.RightArrow))
                    {
                        I += 1;
                        if(I > drop.options.Count - 1) {I = drop.options.Count - 1;}
                    }

                    if(Input.GetKeyDown(KeyCode.LeftArrow))
                    {
                        I -= 1;
                        if(I < 0) {I = 0;}
                    }

                    if(Input.GetKeyDown(KeyCode.UpArrow))
                    {
                        I += 1;
                        if(I > drop.options.Count - 1) {I = drop.options.Count - 1;}
                    }

                    if(Input.GetKeyDown(KeyCode.DownArrow))
                    {
                        I -= 1;
                        if(I < 0) {I = 0;}
                    }
                }
            
            drop.value = I;
            }

            // Leaving restores the two disabled components and hides MoviblOBJ; the edited value
            // is kept.
            if(Input.GetKeyDown(KeyCode.X) || Input.GetKeyDown(KeyCode.Z))
           {
                S.enabled = true;
                Usar = false;
                man.enabled = true;
                MoviblOBJ.SetActive(false);
           }
                
               
            
        
        }
    }

    public GameObject MoviblOBJ;

    public void Usar_Scrip(bool i)
    {
         Usar = i;
        // Editing starts from the dropdown's current choice, not from an old index.
        if(drop != null) {I = drop.value;}
    }

}
