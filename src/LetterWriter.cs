using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Typewriter effect that shows sentence one character at a time, using TMP text when
/// dialogueTextTMP is assigned and legacy Text otherwise.
/// </summary>
public class LetterWriter : MonoBehaviour
{
    //Using the public variable dialogueText, we drag and drop the text object we want animated onto it.
    public Text dialogueText;
    public TextMeshProUGUI dialogueTextTMP;

    //The speed of how fast the text will appear.
    public float dialogSpeed;
    [TextArea(1, 2)]
    public string sentence;

    public bool Played;
    // Start is called before the first frame update
    void Start()
    {
        if (dialogueTextTMP == null)
        {
            //"" clears the text. If we don't put this here, then the text component automatically has something to write and will not work as intended.
            dialogueText.text = "";

            if (PlaySound)
            {
                source = GetComponent<AudioSource>();
            }
            // The Text on this same object is taken only when none is assigned.
            if (dialogueText == null)
            {
                dialogueText = GetComponent<Text>();
            }
            //If you look at the Unity editor you'll see the Dialog Text variable now has the UI Text component as the value.
            //Then we start a coroutine to write our sentence. Coroutines work differently than normal methods so if you're not familiar with them check out http://docs.unity3d.com/ScriptReference/Coroutine.html
            StartCoroutine(TypeSentence());
        } else
        {
            dialogueTextTMP.text = "";

            if (PlaySound)
            {
                source = GetComponent<AudioSource>();
            }
            // The assigned TMP text is kept; the TMP path needs an AudioSource on this object when
            // PlaySound is set.
            if (dialogueTextTMP == null)
            {
                dialogueTextTMP = GetComponent<TextMeshProUGUI>();
            }
            StartCoroutine(TypeSentenceTMP());
        }
    }
     
    // Update is called once per frame
    void Update()
    {
        // Setting Played to false through RewriteText restarts typing from empty and cancels any
        // run in progress.
        if (!Played && dialogueTextTMP == null)
        {
            StopAllCoroutines();
            StartCoroutine(TypeSentence());
            Played = true;
        }

        if (!Played && dialogueTextTMP != null)
        {
            StopAllCoroutines();
            StartCoroutine(TypeSentenceTMP());
            Played = true;
        }
    }

    IEnumerator TypeSentence()
    {
        Played = true;
        dialogueText.text = "";
        foreach (char letter in sentence.ToCharArray())
        {
            //We start outputing the text letter by letter with the speed of how fast you want the letters to appear.
            yield return new WaitForSeconds(dialogSpeed);
            // Once the full sentence is shown, the remaining iterations add nothing and play no
            // sound.
            if (dialogueText.text != sentence)
            {
                if (PlaySound)
                {
                    // A random pitch per letter keeps the repeated blip from sounding identical.
                    source.pitch = Random.Range(0.9f, 1.1f);
                    source.PlayOneShot(Sound);
                }

                dialogueText.text += letter;
                //Finally we can see the text we want!
            }
        }
    }

    IEnumerator TypeSentenceTMP()
    {
        Played = true;
        dialogueTextTMP.text = "";
        foreach (char letter in sentence.ToCharArray())
        {
            //We start outputing the text letter by letter with the speed of how fast you want the letters to appear.
            yield return new WaitForSeconds(dialogSpeed);
            if (dialogueTextTMP.text != sentence)
            {
                if (PlaySound)
                {
                    source.pitch = Random.Range(0.7f, 1.5f);
                    source.PlayOneShot(Sound);
                }

                dialogueTextTMP.text += letter;
                //Finally we can see the text we want!
            }
        }
    }

    public void RewriteText()
    {
        Played = false;
    }

    public bool PlaySound;
    private AudioSource source;
    public AudioClip Sound;
}
