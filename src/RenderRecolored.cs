/*
 * Applies newColor once at start to every listed sprite and to each particle system's start
 * colour, then disables itself.
 */
using UnityEngine;

public class RenderReColored : MonoBehaviour
{
    public SpriteRenderer[] Sprites;
    public ParticleSystem[] Particles;
    public Color newColor;

    void Start()
    {
        foreach(var sprt in Sprites)
        {
            sprt.color = newColor;
        }

        foreach(var part in Particles)
        {
            part.startColor = newColor;
        }
       
        enabled = false;
        
    }
}
