/*
 * Points the CameraFollow on this object at a new GameObject by setting its player field.
 */
using UnityEngine;

public class CamaraTargetManager : MonoBehaviour
{
    public CameraFollow follower;
    private void Start()
    {
        follower = GetComponent<CameraFollow>();
    }

    public void Poner_Nueva_Pos(GameObject _new)
    {
        follower.player = _new;
    }
}
