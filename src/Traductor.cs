/*
 * Switches UI text between Spanish and English. ReTraducir writes the string for the GameManager's
 * IdiomaActual into every entry's text component. Awake runs it once, and TraductorCountLengt
 * changes the language and runs it again. Start sets the first-scene resolution and, when
 * ComprobarEleccionTrad is set, swaps the language panel for the intro once a language is chosen.
 * The other public methods build and check the entry list: they gather text components, copy
 * Spanish text, copy English by index from another Traductor, and write to or read from a
 * Diccionario asset.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
/// <summary>
/// Languages the game can show.
/// </summary>
public enum Idioma { Español, Ingles }
/// <summary>
/// One text component together with its Spanish and English strings. ReTraducir copies one of the
/// two strings into Texto.
/// </summary>
[System.Serializable]
public class TextosTraduccion
{
    public TextMeshProUGUI Texto;
    [TextArea(3,5)]
    public string Español;
    [TextArea(3,5)]
    public string Ingles;
}
public class Traductor : MonoBehaviour
{
    public bool ComprobarEleccionTrad;
    public GameObject TraductorPanelInicio;
    public GameObject EmpezarIntroduccion;
    [Space(15)]
    public static Traductor instance;
    public TextMeshProUGUI[] TodosTxt;
    [Space(15)]
    public GameManager IdiomaActual;
    public bool RecogerTextosEnEspañol;
    int o;
    GameManager m;
    public List<TextosTraduccion> Traductores = new List<TextosTraduccion>();

    private void Awake()
    {
        // Both fields get the same GameManager. ReTraducir needs it, and every entry must have a
        // Texto or the loop throws.
        m = IdiomaActual = FindObjectOfType<GameManager>();
        ReTraducir();
    }
    public void TenerTodosLosTextos()
    {
        for(int i = 0; i < Traductores.Count; i++)
        {
            Traductores[i].Español = Traductores[i].Texto.text;
        }
    }
    private void Start()
    {
        m = FindObjectOfType<GameManager>();
        // Acts only in scene 0 before any language has been chosen, and then selects the last
        // resolution option.
        if (m.EscenaActual == 0 && !m.YaEscogiIdioma)
        {
            m.SetResolusion(m.ResolucionDrop.options.Count - 1);
        }
        if(ComprobarEleccionTrad)
        {
            YaEscogiIdioma();
        }
    }
    public void YaEscogiIdioma()
    {
        if (m.YaEscogiIdioma)
        {
            TraductorPanelInicio.SetActive(false);
            EmpezarIntroduccion.SetActive(true);
        }
    }
    public void SeleccionarIdioma()
    {
        // Stores the last resolution option and marks the choice as made. A second call changes
        // only the resolution.
        m.CurrentResolution = m.ResolucionDrop.options.Count - 1;
        if (!m.YaEscogiIdioma)
        {
            m.YaEscogiIdioma = true;
        }
    }
    /// <summary>
    /// o is kept at 0 or 1. From 0, an argument of 1 selects Spanish; another 1 would make o 2,
    /// which is clamped back to 1; then -1 gives 0 and English. The text is redrawn on every call.
    /// </summary>
    public void TraductorCountLengt(int i)
    {
        o += i;
        if(o >= 1)
        {
            IdiomaActual.IdiomaActual = Idioma.Español;
            o = 1;
        }
        if(o <= 0)
        {
            IdiomaActual.IdiomaActual = Idioma.Ingles;
            o = 0;
        }
        ReTraducir();
    }
    public void ReTraducir()
    {
        for(int i = 0; i < Traductores.Count; i++)
        {
            if(IdiomaActual.IdiomaActual == Idioma.Español)
            {
                Traductores[i].Texto.text = Traductores[i].Español;
            }
            else
            {
                Traductores[i].Texto.text = Traductores[i].Ingles;
            }
        }
    }
    public void RecogerTodosLosObjetosYColocarlosEnLista()
    {
        for(int i = 0; i < TodosTxt.Length; i++)
        {
            TextosTraduccion T = new TextosTraduccion();
            T.Texto = TodosTxt[i];
            Traductores.Add(T);
        }
    }
    public void VerificarEspaciosVacios()
    {
        for(int i = 0; i < Traductores.Count; i++)
        {
            if(Traductores[i].Texto == null)
            {
                Debug.Log("Vacio encontrado en " + i);
            }
        }
    }
    public Traductor Comparador;
    public int oR = 0;
    public void CompararTraducciones()
    {
        for(int i = 0; i < Traductores.Count; i++)
        {
            // Entries are paired by index, so Comparador needs at least as many entries. oR is
            // public and keeps its count between calls.
            if(Comparador.Traductores[i].Español == Traductores[i].Español)
            {
                oR++;
                Traductores[i].Ingles = Comparador.Traductores[i].Ingles;
                Debug.Log("<color=green>correcto en el int; " + i + "</color>");
            }else if (Comparador.Traductores[i].Español != Traductores[i].Español)
            {
                Debug.Log("No esta igual en el int " + i + "razon: <color=blue>" + Comparador.Traductores[i].Español + "</color>||" + Traductores[i].Español);
            }
            if(oR == Traductores.Count)
            {
                Debug.Log("EFECTIVDAD DE UN 100%");
            }
        }
    }
    public Diccionario DiccionarioPorEscribir;
    public void GuardarDiccionario()
    {
        // The asset receives this same List object, not a copy. The field is then cleared, so
        // another asset must be assigned before the next call.
        DiccionarioPorEscribir.PalabrasEnlistadas = Traductores;
        DiccionarioPorEscribir = null;
        Debug.Log("<color=blue>para evitar problemas la referencia sera NULA</color>");
    }
    public int oP = 0;
    public void Leer_El_Diccionario_y_escribir_lista()
    {
        // oP is public and is not reset here, so a later call resumes at the first entry that had
        // no match. If entry oP has no match, the loop ends with oP unchanged. Example:
        // Traductores [A,B] against dictionary [B,A] matches A at i 1, then B at i 0.
        for(int i = 0; i < DiccionarioPorEscribir.PalabrasEnlistadas.Count && oP < Traductores.Count; i++)
        {
            // i is reset to -1 on a match, so after i++ the dictionary is rescanned from its first
            // entry for the next entry oP; the loop ends once every entry oP has been read.
            if(Traductores[oP].Español == DiccionarioPorEscribir.PalabrasEnlistadas[i].Español)
            {
                Traductores[oP].Ingles = DiccionarioPorEscribir.PalabrasEnlistadas[i].Ingles;
                Debug.Log("existe");
                i = -1;
                oP++;
            }
        }
    }
    public void Limpiar_areas_inutiles()
    {
        // Walks Traductores once and advances oP through ListaNegra on each match, so blacklist
        // entries are found only in their list order. It only logs the matches, and it starts from
        // whatever oP the dictionary read left behind.
        for (int i = 0; i < Traductores.Count && oP < DiccionarioPorEscribir.ListaNegra.Count; i++)
        {
            if (Traductores[i].Español == DiccionarioPorEscribir.ListaNegra[oP].Español)
            {
                Debug.Log("<color=red>" + Traductores[i].Español + "</color> at " + i);
                oP++;
            }
        }
    }
}
