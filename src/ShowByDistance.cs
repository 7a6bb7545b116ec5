/*
 * Drives screen effects from how far this object is from the player: vignette alpha, shake speed,
 * music volume and camera field of view. The vignette array is always used, and every other effect
 * is skipped when its reference is null. Once the player's health is zero or less, it stops the
 * camera shake, fades the music out and leaves the other effects where they were.
 */
using UnityEngine;
public class ShowByDistance : MonoBehaviour
{
    public SaludJugador HP;
    public Transform Player;
    public CanvasGroup[] VignetteAlpha;
    public LerpPos_Rot_Scl Vibrar;
    public float MaxDistance;
    public float Min;
    public float Max;
    public LerpPos_Rot_Scl Camera;
    public float Divisor;
    public Camera FOV;
    public float Fov1;
    public float Fov2;
    public float VF;
    public float DivisorFOV;
    public float NFOV;
    public float MaxFOV;
    public AudioSource Music;
    public float minVol;
    public float maxVol;
    void Start()
    {
    }
    void Update()
    {
        if (HP.Actual <= 0)
        {
            if (Camera != null)
            {
                Camera.VelocidadSacudir = 0;
            }
            if (Music != null)
            {
                Music.volume = Mathf.Lerp(Music.volume, 0, 3 * Time.deltaTime);
            }
            return;
        }
        float Dist01 = Vector2.Distance(transform.position, Player.position);
        // InverseLerp clamps to 0..1, so with Min 2 and Max 10 a distance of 6 gives 0.5. Larger
        // distances give stronger effects.
        float Distance01 = Mathf.InverseLerp(Min, Max, Dist01);
        foreach(CanvasGroup C in VignetteAlpha)
        {
            C.alpha = Mathf.Lerp(C.alpha, Distance01, 2 * Time.deltaTime);
        }
        if (Vibrar != null)
        {
            Vibrar.VelocidadSacudir = Distance01 * Multiplier;
        }
        if(Camera != null)
        {
            Camera.VelocidadSacudir = Distance01 / Divisor;
        }
        if (Music != null)
        {
            float VolMus = Mathf.InverseLerp(minVol, maxVol, Dist01);
            Music.volume = VolMus;
        }
        if(FOV != null)
        {
            VF = Mathf.InverseLerp(Fov1, Fov2, Dist01);
            // With VF 0.5, MaxFOV 60 and DivisorFOV 2, NFOV is 15, and the camera eases toward it
            // at five times the frame time.
            NFOV = VF * MaxFOV / DivisorFOV;
            FOV.fieldOfView = Mathf.Lerp(FOV.fieldOfView, NFOV, 5 * Time.deltaTime);
        }
    }
    public float Multiplier = 5;
}
