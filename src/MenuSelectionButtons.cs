/*
 * Drives a row or column of UI buttons from the keyboard. Arrow keys or WASD move the index Curr,
 * ActivateButton wraps it and updates the button animators, and every frame a container transform
 * eases toward the Positions entry for Curr. The activation key clicks the current button, and
 * Encender_Boton_En_Mouse lets pointer events set the same index. Positions needs at least as many
 * entries as SelectionableButtons, since Curr indexes both.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuSelectionButtons : MonoBehaviour
{
    public enum Dir { Vertical, Horizontal }
    public Dir DirectionButton;
    public Button[] SelectionableButtons;
    public int Curr;
    public Transform ButtonsTranformer;
    public Transform[] Positions;
    public KeyCode Activacion=KeyCode.Space;
    public AudioClip ScrollMenu;
    public AudioClip Aceptar;
    public float VelocidadLerpeo=7;
    AudioSource sorc;
    public bool LocalPosition;
    // Start is called before the first frame update
    private void Start()
    {
        sorc = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    private void Update()
    {
        // A menu scaled nearly flat on Y counts as hidden and ignores all input.
        if (transform.localScale.y < 0.1f)
        {
            return;
        }
        if (DirectionButton == Dir.Vertical)
        {
            if(Input.GetKeyDown(KeyCode.DownArrow)|| Input.GetKeyDown(KeyCode.S))
            {
                Curr+=1;
                ActivateButton();
                sorc.PlayOneShot(ScrollMenu);
            }
            if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
            {
                Curr -= 1;
                ActivateButton();
                sorc.PlayOneShot(ScrollMenu);
            }
        }

        if (DirectionButton == Dir.Horizontal)
        {
            if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
            {
                Curr += 1;
                ActivateButton();
                sorc.PlayOneShot(ScrollMenu);
            }
            if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
            {
                Curr -= 1;
                ActivateButton();
                sorc.PlayOneShot(ScrollMenu);
            }
        }
        if (LocalPosition)
        {
            // Unscaled time keeps the easing moving while Time.timeScale is zero.
            ButtonsTranformer.localPosition = Vector3.Lerp(ButtonsTranformer.localPosition, Positions[Curr].localPosition, VelocidadLerpeo * Time.unscaledDeltaTime);
        }
        else
        {
            ButtonsTranformer.position = Vector3.Lerp(ButtonsTranformer.position, Positions[Curr].position, VelocidadLerpeo * Time.unscaledDeltaTime);
        }
        if (Input.GetKeyDown(Activacion))
        {
            if (SelectionableButtons[Curr].interactable)
            {
                SelectionableButtons[Curr].onClick.Invoke();
            }
            
            // The accept sound plays even when the current button is not interactable.
            sorc.PlayOneShot(Aceptar);
        }
    }

    void ActivateButton()
    {
        // Wraps the index at both ends: with 4 buttons, Curr 4 becomes 0 and -1 becomes 3.
        if (Curr >= SelectionableButtons.Length)
        {
            Curr = 0;
        }
        if (Curr < 0)
        {
            Curr = SelectionableButtons.Length-1;
        }
        foreach(Button b in SelectionableButtons)
        {
            if (b.interactable)
            {
                b.animator.SetTrigger("Normal");
            }
        }
        if (SelectionableButtons[Curr].interactable)
        {
            SelectionableButtons[Curr].animator.SetTrigger("Highlighted");
            SelectionableButtons[Curr].Select();
        }
        else
        {
            SelectionableButtons[Curr].animator.SetBool("Disabled", true);
        }
        
    }
    /// <summary>
    /// Sets the index straight from i with no range check, and highlights that button even when it
    /// is not interactable.
    /// </summary>
    public void Encender_Boton_En_Mouse(int i)
    {
        foreach (Button b in SelectionableButtons)
        {
            if (b.interactable)
            {
                b.animator.SetTrigger("Normal");
            }
        }
        SelectionableButtons[i].animator.SetTrigger("Highlighted");
        Curr = i;
    } 
}
