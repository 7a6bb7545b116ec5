/*
 * Loads scene 0 through Escenas.Cargar, which is also set as Host's scene loader so that the
 * game's own scene changes go the same way. It then feeds input lines to Program.Ejecutar and
 * checks which texts and named objects exist. Ayuda.Nuevo gives each test an empty data folder, so
 * there is no save file and Continuar is expected to be disabled.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The start: scene 0 with no save file, the intro, the main menu and New game, through the start
// program's own scene code and input lines.
public class ArranqueTests
{
    /// <summary>
    /// Needs an exact match on the whole text, so a partial or differently worded label doesn't
    /// count.
    /// </summary>
    static bool Visible(string texto) => Object.FindObjectsOfType<TextMeshProUGUI>().Any(t => t.text == texto);

    [Fact]
    public void SinGuardadoElIdiomaYLaIntroLlevanAlMenuPrincipal()
    {
        Ayuda.Nuevo();
        Host.SceneLoader = Escenas.Cargar;
        Escenas.Cargar(0);
        Program.Ejecutar("1");
        Assert.True(Visible("Elige tu idioma"));
        Program.Ejecutar("RightArrow 1");
        Program.Ejecutar("Space 1");
        // The intro is still showing after "60" and gone after a further "120"; the second test
        // passes "180" once to get the same result.
        Program.Ejecutar("60");
        Assert.True(Visible("This game contains violence."));
        // Find gives null when nothing has that name, and UnityEngine.Object converts null to
        // false.
        Assert.False(GameObject.Find("MenuPrincipal"));
        Program.Ejecutar("120");
        Assert.True(GameObject.Find("MenuPrincipal"));
        Assert.False(GameObject.Find("Introduccion"));
        Assert.True(Visible("New game"));
        Assert.False(GameObject.Find("Continuar").GetComponent<UnityEngine.UI.Button>().interactable);
    }

    [Fact]
    public void NuevoJuegoLlegaAlNivelConJugadorYEnemigosVivos()
    {
        Ayuda.Nuevo();
        Host.SceneLoader = Escenas.Cargar;
        Escenas.Cargar(0);
        // Each line must return true; without the RightArrow the second Space takes the first menu
        // entry.
        foreach (var linea in new[] { "1", "Space 1", "180", "Space 1", "60" }) Assert.True(Program.Ejecutar(linea));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(100, Object.FindObjectOfType<SaludJugador>().Actual);
        Assert.All(Object.FindObjectsOfType<EnemyAI>(), e => Assert.Equal(70, e.Vida));
        Assert.Equal(2, Object.FindObjectsOfType<EnemyAI>().Length);
        Assert.Contains("jugador: vida 100", Program.Mostrar());
    }
}
