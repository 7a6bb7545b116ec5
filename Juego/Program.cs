// Start program: does the host's part, as Unity's scene loader and player loop would. It sets the
// data folders, registers the scene loader, loads scene 0 and runs frames from the keys typed on
// standard input (see README.md), printing what a player would see after each line.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        string datos = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "Guardado");
        Directory.CreateDirectory(datos);
        Application.SetPersistentDataPath(datos + Path.DirectorySeparatorChar);
        Application.SetDataPath(Path.Combine(datos, "Data"));
        Host.SceneLoader = Escenas.Cargar;
        Host.Reset(0);
        Escenas.Cargar(0);
        string linea;
        while (!Host.QuitRequested && (linea = Console.ReadLine()) != null)
        {
            if (!Ejecutar(linea))
            {
                Console.Error.WriteLine("Linea no valida: " + linea);
                continue;
            }
            Console.WriteLine(Mostrar());
        }
        return 0;
    }

    /// <summary>
    /// Runs one input line: "[KEY[+KEY...]] [FRAMES]". The keys (KeyCode names) are pressed, held
    /// for FRAMES frames of 1/60 s (1 if omitted), then released. A number alone just runs frames.
    /// </summary>
    public static bool Ejecutar(string linea)
    {
        var partes = linea.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        int cuadros = 1;
        if (partes.Length > 0 && int.TryParse(partes[partes.Length - 1], out int n))
        {
            cuadros = n;
            partes = partes.Take(partes.Length - 1).ToArray();
        }
        if (partes.Length > 1) return false;
        var teclas = partes.Length == 0 ? new KeyCode[0] : partes[0].Split('+').Select(t => Enum.TryParse(t, true, out KeyCode k) ? k : KeyCode.None).ToArray();
        if (teclas.Contains(KeyCode.None)) return false;
        foreach (var k in teclas) Input.Press(k);
        Host.Frames(cuadros);
        foreach (var k in teclas) Input.Release(k);
        return true;
    }

    /// <summary>What a player would see: the scene, the texts on screen, health, positions and score.</summary>
    public static string Mostrar()
    {
        var s = "== escena " + SceneManager.GetActiveScene().buildIndex;
        var textos = UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>().Where(t => t.text != "").Select(t => t.text);
        s += "\n   textos: " + string.Join(" | ", textos);
        var jugador = UnityEngine.Object.FindObjectOfType<SaludJugador>();
        if (jugador) s += "\n   jugador: vida " + jugador.Actual + " en " + P(jugador.transform.position);
        foreach (var e in UnityEngine.Object.FindObjectsOfType<EnemyAI>())
            s += "\n   " + e.name + ": vida " + e.Vida + " en " + P(e.transform.position);
        var m = UnityEngine.Object.FindObjectOfType<GameManager>();
        if (m) s += "\n   puntaje " + m.PuntajeActual;
        return s;
    }

    static string P(Vector3 v) => "(" + v.x.ToString("0.0") + ", " + v.y.ToString("0.0") + ")";
}
