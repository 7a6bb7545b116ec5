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
    /// Nothing checks the bounds: Actual must stay below Scenes.Length or the indexing throws.
    /// </summary>
    public void CargarSiguienteEscena()
    {
        Actual += 1;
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
