using NAudio.Wave;
using UnityEngine;
using UnityEngine.Networking;
#if !UNITY_WEBGL
using NAudio.MediaFoundation;
#endif

public class AnimatorGoViewer : MonoBehaviour
{
    public Animator anim;
    public AudioClip[] snd;
    AudioSource src;
    public GaleriaInspeccion inpsc;
   
    void Start()
    {
        
        src = GetComponent<AudioSource>();
    }

    void Update()
    {
    }
    public void ReproducirSonido(int ID)
    {
        src.PlayOneShot(snd[ID]);

    }
    public void TerminarView()
    {
        inpsc.Detener();

    }

}
