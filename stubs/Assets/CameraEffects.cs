// Stand-ins for the camera-effect assets: DitzeGames.Effects (CameraEffects), EZCameraShake (CameraShaker,
// CameraShakeInstance) and Unity's Standard Assets image effects. They move nothing; they keep the last shake asked for.
using UnityEngine;

namespace DitzeGames.Effects
{
    public class CameraEffects : MonoBehaviour
    {
        // The last ShakeOnce call (for tests).
        public static float LastDuration, LastSpeed;

        public static void ShakeOnce(float duration = 0.15f, float speed = 2f, Vector3? amount = null, Camera camera = null, bool deltaMovement = true, AnimationCurve curve = null)
        {
            LastDuration = duration;
            LastSpeed = speed;
        }
    }
}

namespace EZCameraShake
{
    public class CameraShakeInstance
    {
        public float Magnitude, Roughness, FadeInTime, FadeOutTime;
        public bool Sustained;
        public float ScaleMagnitude = 1;
    }

    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;
        // The last shake started on this shaker (for tests).
        public CameraShakeInstance LastShake;

        void Awake() => Instance = this;

        public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime) =>
            LastShake = new CameraShakeInstance { Magnitude = magnitude, Roughness = roughness, FadeInTime = fadeInTime, FadeOutTime = fadeOutTime };

        public CameraShakeInstance StartShake(float magnitude, float roughness, float fadeInTime) =>
            LastShake = new CameraShakeInstance { Magnitude = magnitude, Roughness = roughness, FadeInTime = fadeInTime, Sustained = true };
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : MonoBehaviour { }
    public class BloomAndFlares : MonoBehaviour { }
}
