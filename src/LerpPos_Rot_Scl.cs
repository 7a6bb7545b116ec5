/*
 * Eases the transform toward a target position, rotation and scale, and can add a random shake and
 * a sine or cosine bob. The easing uses unscaled time, so it keeps moving while the game's time
 * scale is zero. Easing with a factor of time times the frame time covers a fixed fraction of the
 * remaining gap each frame; for example, time 6 at 60 fps closes 10 percent per frame.
 * SetDestinationLerper switches the position target at runtime.
 */
using UnityEngine;
public class LerpPos_Rot_Scl : MonoBehaviour {
    public Transform PositionEnd;
    public bool LocalPosition;
    public bool Rotation;
    public Vector3 Rot_End;
    public bool Scale;
    public Vector3 Scal_End;
    public bool Sin, Cos;
    public float frequency;
    public Transform FinalPos, StartPos;
    private Vector3 Normal, PosOriginal;

    public bool TranslatePosition = true;
    public float time = 6;
    public float amplitude = 0.1f;

    public bool PonerYEnCero;

    public bool Sacudir;
    public float VelocidadSacudir = 2;
    public Transform OriginalPos;
    // Start is called before the first frame update
    void Start()
    {
        // The starting scale and local position are kept; the shake uses PosOriginal as its base.
        Normal = transform.localScale;
        PosOriginal = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (Sacudir)
        {
            // The shake resets to its base point before adding a random offset inside a sphere of
            // radius VelocidadSacudir, so it jitters in place instead of drifting.
            if (OriginalPos)
            {
                transform.localPosition = OriginalPos.localPosition;
            }
            else
            {
                transform.localPosition = PosOriginal;
            }
            transform.localPosition += Random.insideUnitSphere * VelocidadSacudir;
        }
        if (TranslatePosition)
        {
            // When this flag is set, world positions are eased; otherwise local positions are.
            if (LocalPosition)
            {
                transform.position = Vector3.Lerp(transform.position, PositionEnd.position, time * Time.unscaledDeltaTime);
            }
            else
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, PositionEnd.localPosition, time * Time.unscaledDeltaTime);
            }
        }

        if (Rotation)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(Rot_End), time * Time.unscaledDeltaTime);
        }

        if (Scale)
        {
            if (!PonerYEnCero)
            {
                transform.localScale = Vector3.Lerp(transform.localScale, Scal_End, time * Time.unscaledDeltaTime);
            }
            else
            {
                // In this mode only the y scale shrinks toward zero, while x and z stay as they
                // are.
                transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(transform.localScale.x, 0, transform.localScale.z), time * Time.unscaledDeltaTime);
            }
        }

        if (Cos)
        {
            Vector3 tempPos = Vector3.zero;

            // The offset is added each frame, scaled by 60 times the frame time: the same bob as at
            // 60 fps at any frame rate, and none while time is stopped.
            tempPos.x += Mathf.Cos(Time.time * frequency / 2) * amplitude * 2 * 60 * Time.deltaTime;

            Vector3 tempV3 = new Vector3(transform.localPosition.x, transform.localPosition.y);

            transform.localPosition += tempPos;
        }

        if (Sin)
        {

            Vector3 tempPos = Vector3.zero;

            // Unlike the easing above, the bob uses scaled time, so it stops when the time scale
            // is zero. The cosine bob runs at half this frequency with twice the amplitude.
            tempPos.y += Mathf.Sin(Time.time * frequency) * amplitude * 60 * Time.deltaTime;

            Vector3 tempV3 = new Vector3(transform.localPosition.x, transform.localPosition.y);

            transform.localPosition += tempPos;
        }
    }

    public void SetDestinationLerper(int pos)
    {
        // Zero selects StartPos, and any other value selects FinalPos.
        if (pos == 0)
        {
            PositionEnd = StartPos;
        } else
        {
            PositionEnd = FinalPos;
        }
    }


    public void Poner_Escala_A_Cero(bool bal)
    {
        PonerYEnCero = bal;
    }

    public void Rescalar_a_0()
    {
        transform.localScale = Vector3.zero;
    }
}
