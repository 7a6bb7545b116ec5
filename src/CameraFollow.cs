/*
 * Makes the camera trail a target each frame. It eases toward the target's position plus an
 * offset, then clamps the result inside a rectangle set by the four limits, which OnDrawGizmos
 * outlines in red in the editor.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [Header("Target")]
    public GameObject player;

    [Header("Time offset")]
    public float timeOffset;

    [Header("Pos Offset")]
    public Vector3 posOffset;

    [Header("Limits")]
    public float LeftLimit;
    public float Rightlimit;
    public float BottomLimit;
    public float TopLimit;

    private Vector3 velocity;
    

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (player == null)
        {
            return;
        }

        Vector3 startPos = transform.position;
        Vector3 endPos = player.transform.position;
        endPos.x += posOffset.x;
        endPos.y += posOffset.y;
        // z is assigned, not added, so the camera keeps the offset's fixed depth instead of the
        // target's.
        endPos.z =  posOffset.z;

       // Lerp moves a fraction of the remaining gap each frame; e.g. timeOffset 5 at 60 fps covers
       // about 8% of the gap per frame. Lerp clamps its factor, so any factor of 1 or more snaps
       // straight onto the target.
       transform.position = Vector3.Lerp(startPos, endPos, timeOffset * Time.deltaTime);
       // Clamping after the lerp keeps x and y inside the limits even when the target is outside
       // them.
       transform.position = new Vector3(Mathf.Clamp(transform.position.x, LeftLimit, Rightlimit), 
       Mathf.Clamp(transform.position.y, BottomLimit, TopLimit),
       transform.position.z);
    }

    void OnDrawGizmos()
    {
      Gizmos.color = Color.red;
      Gizmos.DrawLine(new Vector2(LeftLimit, TopLimit), new Vector2(Rightlimit, TopLimit));
       Gizmos.DrawLine(new Vector2(Rightlimit, TopLimit), new Vector2(Rightlimit, BottomLimit));
        Gizmos.DrawLine(new Vector2(Rightlimit, BottomLimit), new Vector2(LeftLimit, BottomLimit));
         Gizmos.DrawLine(new Vector2(LeftLimit, BottomLimit), new Vector2(LeftLimit, TopLimit));
    }
}
