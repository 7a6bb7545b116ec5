/*
 * Counts TiempoEsperaParaSaltar down each frame and, when it reaches zero, sets Lanzado and plays
 * NombreAnim once. RECONTAR restores the delay saved in Start and rearms the trap, unless SiUnaVez
 * keeps it fired.
 */
using UnityEngine;
public class TrampaSuelo : MonoBehaviour
{
    Animator anim;
    public float TiempoEsperaParaSaltar = 3;
    float or;
    public bool Lanzado;
    public string NombreAnim;
    [Header("Solo una vez?")]
    public bool SiUnaVez;
    public bool ReContarCuandoSeActive;
    private void Awake()
    {
        // Clears a Lanzado ticked in the inspector when ReContarCuandoSeActive is set.
        if(ReContarCuandoSeActive == true && Lanzado == true)
        {
            Lanzado = false;
        }
    }
    void Start()
    {
        anim = GetComponent<Animator>();
        or = TiempoEsperaParaSaltar;
    }

    void Update()
    {
        if (!Lanzado)
        {
            TiempoEsperaParaSaltar -= Time.deltaTime;
            if (TiempoEsperaParaSaltar <= 0)
            {
                ReproducirAnimacion();
            }
        }
    }
    void ReproducirAnimacion()
    {
        Lanzado = true;
        anim.Play(NombreAnim);
    }
    public void RECONTAR()
    {
        TiempoEsperaParaSaltar = or;
        Lanzado = false;
        if(SiUnaVez == true)
        {
            Lanzado = true;
        }
    }
}
