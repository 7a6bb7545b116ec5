/*
 * Fades a sprite to transparent Temp seconds after Start by lerping its color toward the same
 * color with alpha 0. The object is not destroyed here.
 */
using UnityEngine;

public class DesaparecerDecal : MonoBehaviour
{
    public float Temp = 5;
    public Color Decal;
    bool Borrar;
    SpriteRenderer r;

    private void Start()
    {
        r = GetComponent<SpriteRenderer>();
        Decal = r.color;
        Decal.a = 0;
        Invoke("BorrarDecal", Temp);
    }

    private void LateUpdate()
    {
        if (Borrar == true)
        {
            r.color = Color.Lerp(r.color, Decal, 6*Time.deltaTime);
        }
    }

    void BorrarDecal()
    {
        Borrar = true;
    }
}
