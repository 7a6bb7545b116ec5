/*
 * Swaps an AudioSource's clip for a custom track chosen through a CustomAudioPicker. Start stores
 * the original clip and calls ObtenerElPath after half a second. That method highlights the
 * matching song button, then either keeps the original clip or looks up the wanted name among the
 * picker's loaded clips. An empty name or no match falls back to the original clip, which
 * Recargar_Base also restores.
 */
using UnityEngine;

public class PickerMusicaPers : MonoBehaviour
{
    CustomAudioPicker picker;
    [Space(15)]
    public AudioSource fuente;
    public AudioClip nuevo;
    private AudioClip OrFile;
    public int PosEnLista;
    [Space(15)]
    private string SoundPath;
    private string[] files;
    public string WANTED;
    public int iD;
    BtonParaSeleccMusica[] muscBtn;

    // Start is called before the first frame update
    void Start()
    {
        muscBtn = FindObjectsOfType<BtonParaSeleccMusica>();

        OrFile = fuente.clip;
        picker = FindObjectOfType<CustomAudioPicker>();
        // Invoke finds the method by name, so renaming ObtenerElPath stops this call without a
        // compile error.
        Invoke("ObtenerElPath", 0.5f);
    }

    public void ObtenerElPath()
    {
        SoundPath = picker.Directorio;
        WANTED = picker.Musicas[PosEnLista].Nombre;
         foreach(var btn in muscBtn)
               {
                   if(btn.IDMusicaPlyer == PosEnLista)
                   {
                       btn.PanelSng.color = picker.Activo;
                   }
               }
        if(!picker.UsarEstaPlaylist)
        {
            // With the playlist off, the original clip is set but not played, unlike the
            // empty-name case below.
            fuente.clip = OrFile;
            return; 
        }
        if(WANTED == "") {fuente.clip = OrFile; fuente.Play(); return;}
      
        LoadAudio();
    }


    private void LoadAudio()
    {
        files = System.IO.Directory.GetFiles(SoundPath);
        
        // Matches by name in picker.Nombres and uses the same index in picker.Clips; the first
        // match wins and its index is kept in iD.
        for(int i = 0; i < picker.Nombres.Count; i++)
        {
            if(picker.Nombres[i] == WANTED)
            {
            
            nuevo = picker.Clips[i];
            fuente.clip = nuevo;
            fuente.Play();
            iD = i;
            return;
            
            }
        
        }    

        Debug.Log("No asoma");
        fuente.clip = OrFile;
        fuente.Play();
            
    }

    public void Recargar_Base()
    {
        fuente.clip = OrFile;
        fuente.Play();
    }

}
