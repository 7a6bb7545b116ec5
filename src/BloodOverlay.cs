/*
 * Shifts a UI overlay against the movement input axes (or along them when Invertir is set) and
 * fades a set of CanvasGroup splats toward transparency every frame. Añadir_Sangre_Overlay tints
 * and reveals random splats, and LateUpdate then fades them again, so both methods work on the
 * same alpha values. With PararRetorno set, the last non-zero input offset is kept, so the overlay
 * stays displaced instead of easing back to InitialPosition.
 */
using UnityEngine;
using UnityEngine.UI;

public class BloodOverlay : MonoBehaviour
{
    [Tooltip("Invertido sera en direccion de las flechas")]
    public bool Invertir;
    public bool PararRetorno;
    public CanvasGroup[] Sangre;
    public float amount;
    public float MaxAmount;
    public float SmoothAmount;
    public Vector3 InitialPosition;
    float MovementX, MovementY;
    Vector3 finalPosition;

    private void LateUpdate()
    {
        if (Invertir == false)
        {
            MovementX = -Input.GetAxis("Horizontal") * amount;
            MovementY = -Input.GetAxis("Vertical") * amount;
        }
        else
        {
            MovementX = Input.GetAxis("Horizontal") * amount;
            MovementY = Input.GetAxis("Vertical") * amount;
        }

        foreach (CanvasGroup c in Sangre)
        {
            // Lerp by 0.5 * deltaTime takes a fixed share of the remaining alpha each frame, about
            // 0.8% at 60 fps, so the fade slows as it goes and never quite reaches zero.
            c.alpha = Mathf.Lerp(c.alpha, 0, 0.5f*Time.deltaTime);
        }

        if (PararRetorno == false)
        {
            finalPosition = new Vector3(MovementX, MovementY, 0);
            transform.localPosition = Vector3.Lerp(transform.localPosition, finalPosition + InitialPosition, Time.deltaTime * SmoothAmount);
        }
        else
        {
            if(MovementX != 0 || MovementY != 0)
            {
                finalPosition = new Vector3(MovementX, MovementY, 0);
            }
            transform.localPosition = Vector3.Lerp(transform.localPosition, finalPosition + InitialPosition, Time.deltaTime * SmoothAmount);
        }
    }

    public void Añadir_Sangre_Overlay(int Numero,Color Sprite,Color Lineado)
    {
        Debug.Log("SANGRE WOO");
        Debug.Log(Numero);
        for (int a = 0; a < Numero; a++)
        {
            // The int overload of Random.Range excludes its maximum, so any index of Sangre can be
            // picked. The same splat can be picked twice, which leaves fewer than Numero visible.
            int randBlood = Random.Range(0, Sangre.Length);
            Sangre[randBlood].GetComponent<Image>().color = Sprite;
            Sangre[randBlood].GetComponent<Outline>().effectColor = Lineado;
            Sangre[randBlood].alpha = Random.Range(0.5f, 1);
        }
    }
}
