/*
 * Moves along x at VelocidadTranslado per second and spawns OBJInstanciar at its own position
 * every TiempoInstancs seconds, shaking the camera each time. Every copy is taller on y than the
 * one before. It can destroy itself after TiempoEsperaDesactivar.
 */
using UnityEngine;

public class InstanciaPorDistancia : MonoBehaviour
{
    public GameObject OBJInstanciar;
    public float TiempoInstancs = 1.4f, Velocidad= 1f;
    private float TempInstancActual;

    [Space(16)]
    public bool TiempoParaDesactivar =true;
    public float TiempoEsperaDesactivar = 2;

    public float VelocidadTranslado = 3;

    [Space(16)]
    public float EscalaYMultpl = 0.4f, EscalaYMultplActual = 1;
    void Start()
    {
        TempInstancActual = TiempoInstancs;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += new Vector3(VelocidadTranslado, 0, 0) * Time.deltaTime;
        // If TiempoEsperaDesactivar starts at 0 or less, the object is never destroyed here.
        if(TiempoEsperaDesactivar > 0 && TiempoParaDesactivar)
        {
            TiempoEsperaDesactivar -= Time.deltaTime;
            if(TiempoEsperaDesactivar <= 0)
            {
                Destroy(gameObject);
            }
        }
        if (TempInstancActual > 0)
        {
            // Velocidad scales the countdown rate: TiempoInstancs 1.4 with Velocidad 2 spawns
            // every 0.7 s.
            TempInstancActual -= Time.deltaTime * Velocidad;
        }
        if (TempInstancActual <= 0)
        {
            GameObject ObjetoI = Instantiate(OBJInstanciar, transform.position, transform.rotation);
            // With the default step of 0.4, copies get y scales 1, 1.4, 1.8 and so on.
            ObjetoI.transform.localScale = new Vector3(1, EscalaYMultplActual, 1);
            EscalaYMultplActual += EscalaYMultpl;
            DitzeGames.Effects.CameraEffects.ShakeOnce(0.3f, 3.4f);
            TempInstancActual = TiempoInstancs;
        }
    }
}
