/*
 * Draws an arm, also in the editor, as a three-point line from Inicio through Mitad to Mano plus
 * an offset. Mitad is placed beside Mano with one of two offsets, chosen by whether GamTMit's x
 * passes MaxX.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LineRenderBrazo : MonoBehaviour
{
    public LineRenderer _Render;
    public Transform JointSPR;
    public Rigidbody2D rb;
    public float OffsetSPR;
    public string NombrePuntoInicio;
    public Transform puntoinicialVector;
    public Transform Inicio;
    public Transform GamTMit;
    public Transform Mitad;
    public Vector3 offsetMit;
    public Vector3 offsetMitNEG;
    public float MaxX;
    public Transform Mano;
    public Vector3 offset;
    void Start()
    {
        puntoinicialVector = GameObject.Find(NombrePuntoInicio).transform;
    }

    // Update is called once per frame
    void Update()
    {
        _Render.SetPosition(0, Inicio.localPosition);
        // Mitad is moved after this point is set, so the middle point shows its position from the
        // previous update.
        _Render.SetPosition(1, Mitad.localPosition);
        if (GamTMit.transform.localPosition.x > MaxX)
        {
            Mitad.localPosition = Mano.localPosition + offsetMit;
        }
        else
        {
            Mitad.localPosition = Mano.localPosition + offsetMitNEG;
        }
        _Render.SetPosition(2, Mano.localPosition + offset);
    }
}
