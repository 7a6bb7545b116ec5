/*
 * Keeps one continuous camera shake running and scales it by how close the player is: full
 * strength at zero distance, none at Distance or farther.
 */
using EZCameraShake;
using UnityEngine;

public class ShakeByDistance : MonoBehaviour
{
    /// <summary>Influence distance</summary>
    public float Distance = 10f;
    public GameObject Player;

    CameraShakeInstance _shakeInstance;
    void Start()
    {
        _shakeInstance = CameraShaker.Instance.StartShake(2f, 14f, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        var distance = Vector3.Distance(Player.transform.position, transform.position);
        // With Distance 10 and the player 4 away, the magnitude scale is 1 − 0.4 = 0.6.
        _shakeInstance.ScaleMagnitude = (1f - Mathf.Clamp01(distance / Distance));
    }
}
