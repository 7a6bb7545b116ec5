using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Shared set-up for the tests: a clean engine, repeatable random numbers and an empty data folder for the save files.
static class Ayuda
{
    public static string Datos;

    public static void Nuevo(int escena = 0)
    {
        Host.SceneLoader = null;
        Host.Reset(escena);
        Random.InitState(1);
        Datos = Path.Combine(Path.GetTempPath(), "juego-tests", Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(Datos);
        Application.SetPersistentDataPath(Datos);
        Application.SetDataPath(Datos + "Data");
    }

    public static GameObject Obj(string nombre, Transform padre = null)
    {
        var g = new GameObject(nombre);
        if (padre != null) g.transform.parent = padre;
        return g;
    }
}
