/*
 * One slot button of the custom music list. It holds an index into the CustomAudioPicker lists
 * (IDSeleccionado), a file path and a shown name, and it writes the choice back into
 * Manager.Musicas at its own slot IDMusicaPlyer. A choice goes DarParaSeleccionDeMusica, then the
 * picker panel, then SeleccionarParamtros. ReproducirSong toggles playback and stops every picker
 * source and the manager's source first. Play/stop sprites are reset on all slot buttons together,
 * so only the one playing shows Detener.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtonParaSeleccMusica : MonoBehaviour
{
    public CustomAudioPicker Manager;
    public int IDSeleccionado;
    public string PathSng;
    public TMPro.TextMeshProUGUI NombreSng;
    public Image SPREstadoMus;
    public Sprite Reproducir;
    public Sprite Detener;
    public Image PanelSng;

    [Space(15)]
    public int IDMusicaPlyer;

    private void Start()
    {
        PanelSng.color = Manager.Inactivo;
        Manager = FindObjectOfType<CustomAudioPicker>();
        // Invoke calls the method by name, so renaming ObtenerIDSMusicaPaths breaks this without
        // any compile error. The slot is filled 0.7 s after Start.
        Invoke("ObtenerIDSMusicaPaths", 0.7f);
    }

    /// <summary>
    /// Stops the AudioSource on every PickerMusicaPers and the one on the CustomAudioPicker, so a
    /// new preview starts from silence.
    /// </summary>
    public void SilenciarAudios()
    {
        foreach (PickerMusicaPers aud in FindObjectsOfType<PickerMusicaPers>())
        {
            aud.GetComponent<AudioSource>().Stop();
        }

        FindObjectOfType<CustomAudioPicker>().GetComponent<AudioSource>().Stop();
    }

    public void VaciarCampos()
    {
        IDSeleccionado = 0;
        PathSng = "";
        if (Manager.man.IdiomaActual == Idioma.Español)
        {
            NombreSng.text = "[seleccionar]";
        }
        else
        { NombreSng.text = "[select]"; }
       
    }

    public void DarParaSeleccionDeMusica()
    {
        if (Manager.man.IdiomaActual == Idioma.Español)
        {
            NombreSng.text = "<color=#99CBFF>Escogiendo...</color>";
        }
        else
        { NombreSng.text = "<color=#99CBFF>Choosing...</color>"; }
      

        // Squashes the selection panel vertically; ObtenerIDSMusica sets it back to a 1.5 vertical
        // scale.
        Manager.PanelSeleccionMusica.transform.localScale = new Vector3(1,0.2f,0);
        Manager.DarElBotonAqui(this);
    }
    public void SeleccionarParamtros(int ID, string Path, string Nombre)
    {
        IDSeleccionado = ID;
        PathSng = Path;
        NombreSng.text = Nombre;
        Manager.PanelSeleccionMusica.SetActive(false);
        SilenciarAudios();
        foreach (BtonParaSeleccMusica others in FindObjectsOfType<BtonParaSeleccMusica>())
        {
            others.SPREstadoMus.sprite = Reproducir;
        }

        // The shown name is stored as the saved name, and later loads match it against
        // Manager.Nombres by exact text.
        Manager.Musicas[IDMusicaPlyer].Nombre = NombreSng.text;
        Manager.Musicas[IDMusicaPlyer].Path = Path;
    }
    public void ReproducirSong()
    {
        BtonParaSeleccMusica[] ArrayBot = FindObjectsOfType<BtonParaSeleccMusica>();

        // An empty path means no track is chosen. Every empty slot gets its placeholder back, this
        // slot is marked as none, all audio stops, and nothing plays.
        if (PathSng == "")
        {
            foreach (BtonParaSeleccMusica btnsInList in ArrayBot)
            {
                if (btnsInList.PathSng == "")
                {
                    if (Manager.man.IdiomaActual == Idioma.Español)
                    {
                        btnsInList.NombreSng.text = "[seleccionar]";
                    }
                    else
                    { btnsInList.NombreSng.text = "[select]"; }
                   
                }
            }
            if (Manager.man.IdiomaActual == Idioma.Español)
            {
                NombreSng.text = "<color=#FF4E4E>[Ninguno]</color>";
            }
            else
            { NombreSng.text = "<color=#FF4E4E>[None]</color>"; }
           

            foreach (BtonParaSeleccMusica others in ArrayBot)
            {
                others.SPREstadoMus.sprite = Reproducir;
            }
            SilenciarAudios();
            return;
        }

        if (Manager.Files.Count == 0)
        {
            MusicSystemDebugger dg = FindObjectOfType<MusicSystemDebugger>();
            if (Manager.man.IdiomaActual == Idioma.Español)
            {
                dg.DarMensajeDebugger("[No se encontraron archivos]", Estado.Error);
            }
            else
            { dg.DarMensajeDebugger("[files not found]", Estado.Error); }
           

            NombreSng.text = "<color=#FF4E4E>[-----]</color>";
            SilenciarAudios();
            return;
        }

        

        // The saved name must still equal the file name at the same index of the latest scan. For
        // example, a slot saved at index 2 as "b.mp3" fails if a rescan puts "c.mp3" at index 2,
        // and playback is refused.
        if (Manager.Nombres[IDSeleccionado] != NombreSng.text)
        {
            Debug.Log("REMOVIDO");
            NombreSng.text = "<color=#FF4E4E>[????]</color>";
            MusicSystemDebugger dg = FindObjectOfType<MusicSystemDebugger>();
            if (Manager.man.IdiomaActual == Idioma.Español)
            {
                dg.DarMensajeDebugger("[Audio removido de forma externa]", Estado.Error);
            }
            else
            { dg.DarMensajeDebugger("[file removed externally]", Estado.Error); }
           

            SilenciarAudios();
            return;
        }

        SilenciarAudios();

        // The sprite is the play state. If Detener is showing, this button was playing, so
        // stopping the audio above is enough and the sprite flips back. Otherwise all buttons
        // reset and this slot's clip starts.
        if (SPREstadoMus.sprite==Detener)
        {
            SPREstadoMus.sprite = Reproducir;
        }
        else
        {
            foreach (BtonParaSeleccMusica others in ArrayBot)
            {
                others.SPREstadoMus.sprite = Reproducir;
            }
            Manager.ReproducirSong(IDSeleccionado);
            SPREstadoMus.sprite = Detener;
        }

      
    }

    /// <summary>
    /// Copies this slot's saved path and name from Manager.Musicas, then looks through
    /// Manager.Nombres for that name to set IDSeleccionado. If no name matches, the index is left
    /// unchanged.
    /// </summary>
    void ObtenerIDSMusicaPaths()
    {
        for (int a = 0; a < Manager.Musicas.Length; a++)
        {
            if (a == IDMusicaPlyer)
            {
                PathSng = Manager.Musicas[a].Path;
                NombreSng.text = Manager.Musicas[a].Nombre;
            }
        }

        for (int i = 0; i < Manager.Nombres.Count; i++)
        {
            if (Manager.Nombres[i] == NombreSng.text)
            {
                IDSeleccionado = Manager.Clips.IndexOf(Manager.Clips[i]);
            }
        }
    }
}
