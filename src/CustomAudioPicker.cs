/*
 * Scans a folder for .mp3 files, loads each one as an AudioClip and builds a list button for it.
 * Files, Clips and Nombres are parallel lists that share the same index. It also owns the playlist
 * Musicas (a name and path per slot), which slot buttons edit through DarElBotonAqui and
 * SaveSystem saves and loads. Start scans first, then CargarSongs matches the saved names against
 * the scanned Nombres to fill MusicasSeleccionadas and the labels. Status messages go to a
 * MusicSystemDebugger in Spanish or English, following GameManager.IdiomaActual.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using TMPro;

[System.Serializable]
public class PathAudioNiveles
{
    public string Nombre;
    public string Path;
}


public class CustomAudioPicker : MonoBehaviour
{
    public static CustomAudioPicker instance;

    [Space(15)]
    public Transform Container;
    public GameObject BotonMusica;
    [TextArea(2,5)]
    public string Directorio;
    public bool TestUseOnlyEditor;
    public AudioSource source;
    public AudioClip ActualSnd;
    /// <summary>
    /// Counts accepted .mp3 files. It differs from the loop index i because other files are
    /// skipped.
    /// </summary>
    int ValorI;
    public string[] files;
    [Space(15)]
    public List<string> Files = new List<string>();
    public List<AudioClip> Clips = new List<AudioClip>();
    public List<string> Nombres = new List<string>();
    public BtonParaSeleccMusica CancionEnSeleccion;
    public GameObject PanelSeleccionMusica;


    [Space(15)]
    public TextMeshProUGUI[] TextosUI;
    public PathAudioNiveles[] Musicas;
    public AudioClip[] MusicasSeleccionadas;
    public bool RecargarTodosLosPickers;
    public bool UsarEstaPlaylist;

    public Color Inactivo;
    public Color Activo;

    public GameManager man;

    public void Start()
    {
        man = FindObjectOfType<GameManager>();
        ObtenerIDSMusica(false);
        PanelSeleccionMusica.SetActive(false);
        CargarSongs();
    }

    public void UsarPlaylist(bool val)
    {
        UsarEstaPlaylist = val;
    }

    /// <summary>
    /// Clears the slot being edited, both its button and its Musicas entry. It does nothing until
    /// DarElBotonAqui has set a slot.
    /// </summary>
    public void BorrarCancionActualLista()
    {
        if(CancionEnSeleccion != null)
        {
            CancionEnSeleccion.VaciarCampos();
            Musicas[CancionEnSeleccion.IDMusicaPlyer].Nombre = "";
            Musicas[CancionEnSeleccion.IDMusicaPlyer].Path = "";
            source.Stop();
        }
       
    }

    /// <summary>
    /// Recargo only adds a reload notice; the rescan runs on every call.
    /// </summary>
    public void ObtenerIDSMusica(bool Recargo)
    {
        if(Recargo == true)
        {
            MusicSystemDebugger dg = FindObjectOfType<MusicSystemDebugger>();
            if (dg != null)
            {
                if(man.IdiomaActual == Idioma.Español)
                {
                    dg.DarMensajeDebugger("[lista recargada]", Estado.Info);
                }
                else
                {
                    dg.DarMensajeDebugger("[list reloaded]", Estado.Info);
                }
           
            }
        }

        PanelSeleccionMusica.transform.localScale = new Vector3(1,1.5f,0);
        source = GetComponent<AudioSource>();
        
        // TestUseOnlyEditor reads StreamingAssets; otherwise an Audio folder under the data path
        // is used. Directory.GetFiles throws if the folder does not exist.
        if(TestUseOnlyEditor == true)
        {
            Directorio = Application.streamingAssetsPath;
            Debug.Log(Directorio);
        }
        else
        {
            Directorio = Application.dataPath + "/Audio/";
            Debug.Log(Directorio);
        }
        
        // Lists only the top level of the folder, not subfolders.
        files = Directory.GetFiles(Directorio);
        GetFiles();
    }

    void GetFiles()
    {
        ValorI = 0;

        // The lists and old buttons are cleared first so that a reload does not duplicate entries.
        Files.Clear();
        Clips.Clear();
        Nombres.Clear();
        
        foreach (Transform child in Container.transform)
        {
            Destroy(child.gameObject);
        }

        for (int i = 0; i < files.Length; i++)
        {
            // The extension check is case-sensitive, so files ending in .MP3 are skipped.
            if (files[i].EndsWith(".mp3"))
            {
                Files.Add(files[i]);
                // The arguments ask for a clip that is not 3D and is streamed, decoded as MPEG.
                Clips.Add(new WWW(files[i]).GetAudioClip(false,true,AudioType.MPEG));
                Nombres.Add(Path.GetFileName(files[i]));

              
                Debug.Log(ValorI);
                // Each button gets the same index used in all three lists. For example, with
                // a.txt, b.mp3 and c.mp3, b gets ID 0 and c gets ID 1.
                ReproduccionAudioUIBtn d = Instantiate(BotonMusica, Container).GetComponent<ReproduccionAudioUIBtn>();
                d.Picker = this;
                d.ID = ValorI;
                d.Titulo.text = Nombres[ValorI];
                d.PathSong= Files[ValorI];
                ValorI++;
            }
        }
    }

    public void ReproducirSong(int ID)
    {
        source.Stop();
        ActualSnd = Clips[ID];

        // A missing clip only shows a message; the clip is still assigned and Play is still
        // called.
        if(ActualSnd == null)
        {
            MusicSystemDebugger dg = FindObjectOfType<MusicSystemDebugger>();
            if(man.IdiomaActual == Idioma.Español)
            {
                dg.DarMensajeDebugger("[Archivo no encontrado]", Estado.Error);
            }
            else
            {
                dg.DarMensajeDebugger("[file not found]", Estado.Error);
            }
        }
        source.clip = ActualSnd;
        source.Play();
    }

    /// <summary>
    /// Before switching to the new slot, the previous slot's label goes back to its saved name or
    /// placeholder. This replaces the "Choosing..." text set by DarParaSeleccionDeMusica.
    /// </summary>
    public void DarElBotonAqui(BtonParaSeleccMusica e)
    {
        if(CancionEnSeleccion!= null)
        {
            if (CancionEnSeleccion.PathSng != "")
            {
                CancionEnSeleccion.NombreSng.text = Nombres[CancionEnSeleccion.IDSeleccionado];
            }
            else
            {
                if(man.IdiomaActual == Idioma.Español)
                {
                    CancionEnSeleccion.NombreSng.text = "[seleccionar]";
                }
                else
                {
                    CancionEnSeleccion.NombreSng.text = "[select]";
                }
               
            }
        }
      
        CancionEnSeleccion = e;
    }

    /// <summary>
    /// Closes the picker without a choice and restores the label of the slot being edited. With no
    /// files, it shows dashes and an error instead. CancionEnSeleccion must be set.
    /// </summary>
    public void Cancelar_Pedido()
    {
        if (Files.Count == 0)
        {
            MusicSystemDebugger dg = FindObjectOfType<MusicSystemDebugger>();
            CancionEnSeleccion.NombreSng.text = "[-----]";
            if(man.IdiomaActual == Idioma.Español)
            {
                dg.DarMensajeDebugger("[la lista esta vacia]", Estado.Error);
            }
            else
            {
                dg.DarMensajeDebugger("[the list is empty]", Estado.Error);
            }
          
            PanelSeleccionMusica.SetActive(false);
            return;
        }

        if (CancionEnSeleccion.PathSng == "")
        {
            if(man.IdiomaActual == Idioma.Español)
            {
                CancionEnSeleccion.NombreSng.text = "[seleccionar]";
            }
            else
            {
                CancionEnSeleccion.NombreSng.text = "[select]";
            }
            
            PanelSeleccionMusica.SetActive(false);
            return;
        }

        CancionEnSeleccion.NombreSng.text = Nombres[CancionEnSeleccion.IDSeleccionado];
        PanelSeleccionMusica.SetActive(false);
    }


    public void Guardar_Musicas()
    {
        source.Stop();

        // With UsarEstaPlaylist, each picker stops and reloads from its path; otherwise it goes
        // back to its base music. Saving below happens in every case.
        if (RecargarTodosLosPickers == true)
        {
            foreach (PickerMusicaPers picker in FindObjectsOfType<PickerMusicaPers>())
            {
                if (UsarEstaPlaylist == true)
                {
                    picker.fuente.Stop();
                    picker.ObtenerElPath();
                }
                else
                {
                    picker.Recargar_Base();
                }
            }
        }
     
        SaveSystem.GuardarMusica(this);
        Debug.Log("<color=green>Guardado Audios</color>");

        MusicSystemDebugger dg = FindObjectOfType<MusicSystemDebugger>();
        if (man.IdiomaActual == Idioma.Español)
        {
            dg.DarMensajeDebugger("[lista guardada exitosamente]", Estado.Salvar);
        }
        else
        {
            dg.DarMensajeDebugger("[List succesfully saved]", Estado.Salvar);
        }
       
    }

    /// <summary>
    /// Saved data, when present, replaces the inspector Musicas. TextosUI and MusicasSeleccionadas
    /// need at least as many entries as Musicas.
    /// </summary>
    public void CargarSongs()
    {
        Debug.Log("<color=blue>Cargado Audios</color>");
        GuardarCancionesSelecc Datos = SaveSystem.CargarAudios();
        if(Datos != null)
        {
            Musicas = Datos.Musicas;
        }
        string[] filesGet = Directory.GetFiles(Directorio);

        for (int a = 0; a < Musicas.Length; a++)
        {
            TextosUI[a].text = Musicas[a].Nombre;

            // A slot gets the clip whose file name equals its saved name. A slot whose file is
            // gone keeps its earlier MusicasSeleccionadas entry.
            for (int i = 0; i < Nombres.Count; i++)
            {
                if (Musicas[a].Nombre == Nombres[i])
                {
                    MusicasSeleccionadas[a] = Clips[i];
                }
            }

        }

        MusicSystemDebugger dg = FindObjectOfType<MusicSystemDebugger>();
        if (man.IdiomaActual == Idioma.Español)
        {
            dg.DarMensajeDebugger("[lista cargada exitosamente]", Estado.Info);
        }
        else
        {
            dg.DarMensajeDebugger("[list loaded succesfully]", Estado.Info);
        }
        

        if (Datos != null)
        {
            UsarEstaPlaylist = Datos.UsarPlaylist;
        }
        // The toggle is found by object name on each load, so the scene needs an active object
        // named PLAYL_TOOGLE with a Toggle.
        GameObject.Find("PLAYL_TOOGLE").GetComponent<Toggle>().isOn = UsarEstaPlaylist;
    }
}
