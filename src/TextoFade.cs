/*
 * Fades the CanvasGroup on this object toward fully visible while Ver is true and toward hidden
 * otherwise, easing at seven times the frame time.
 */
using UnityEngine;
using TMPro;
public class TextoFade : MonoBehaviour
{
    public CanvasGroup Alpha;
    public TextMeshProUGUI texto;
    public bool Ver;
    void Start()
    {
        texto = GetComponent<TextMeshProUGUI>();
        Alpha = GetComponent<CanvasGroup>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Ver)
        {
            Alpha.alpha = Mathf.Lerp(Alpha.alpha, 1, 7 * Time.deltaTime);
        }
        else
        {
            Alpha.alpha = Mathf.Lerp(Alpha.alpha, 0, 7 * Time.deltaTime);
        }
    }
}
