using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps exactly one object of Scenes active at a time.
/// </summary>
public class SceneManagmentGame : MonoBehaviour
{
    public GameObject[] Scenes;
    public int Actual;
    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Moves on to the next object; on the last one it stays there.
    /// </summary>
    public void CargarSiguienteEscena()
    {
        if (Actual < Scenes.Length - 1)
        {
            Actual += 1;
        }
        foreach (GameObject AlnoTor in Scenes)
        {
            AlnoTor.SetActive(false);
            // Re-enabling the target on each pass leaves it active even after the loop has reached
            // and disabled it.
            Scenes[Actual].SetActive(true);
        }
    }

    public void ActivarEscenaEspecifica(int i)
    {
        Actual = i;
        foreach (GameObject AlnoTor in Scenes)
        {
            AlnoTor.SetActive(false);
            Scenes[i].SetActive(true);
        }
    }
}
