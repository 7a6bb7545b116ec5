/*
 * Each time the object is enabled, gives its AudioSource a random pitch and volume from the
 * configured ranges, so repeated plays sound different.
 */
using UnityEngine;

public class ChancePitchSound : MonoBehaviour
{
    AudioSource src;
    [Range(0,3)]
    public float MinPitch = 0.7f;
    [Range(0,3)]
    public float MaxPitch = 1.5f;
    [Range(0,3)]
     public float Minvol = 0.8f;
     [Range(0,3)]
     public float MaxVol = 1.2f;


    void OnEnable()
    {
        src = GetComponent<AudioSource>();

        float pitch = Random.Range(MinPitch, MaxPitch);
        src.pitch = pitch;
        float vol = Random.Range(Minvol, MaxVol);
        src.volume = vol;
        
    }
}
