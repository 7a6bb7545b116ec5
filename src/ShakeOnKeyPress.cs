/*
 * Each Left Shift press starts one camera shake using the inspector magnitude, roughness and
 * fade-out, with no fade-in.
 */
using UnityEngine;
using EZCameraShake;
public class ShakeOnKeyPress : MonoBehaviour
{
    public float Magnitude = 2f;
    public float Roughness = 10f;
    public float FadeOutTime = 5f;
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            CameraShaker.Instance.ShakeOnce(Magnitude, Roughness, 0f, FadeOutTime);
        }
    }
}
