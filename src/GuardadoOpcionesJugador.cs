/*
 * Persists three kinds of data with BinaryFormatter under Application.persistentDataPath: general
 * options with campaign statistics, the chosen music playlist, and wave-mode records. Each save
 * method builds a serializable snapshot whose constructor pulls values from live game objects,
 * then overwrites its file. Each load method reads that file back and returns the snapshot, or
 * logs an error and returns null when the file is absent. Loads attach GuardadoTypeBinder, so
 * deserialization resolves only the types it admits and throws on any other.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Wave-mode records. Each "best" starts from the records already saved and takes the current run's
/// value only where the run beats it.
/// </summary>
[System.Serializable]
public class GuardadoOleada
{
    public float mejorOleada;
    public float mejorTiempo;
    public float mejorPuntaje;
    public int EnemigosDerrotadosTotal;
    /// <summary>
    /// Starts from the bests held in the manager, then each comparison replaces a best with the
    /// current run when it is equal or higher. Example: saved best wave 7 and current wave 5 keeps
    /// 7, while current wave 9 stores 9. The enemy total is copied with no comparison.
    /// </summary>
    public GuardadoOleada (WaveModeGameManager manager)
    {
        EnemigosDerrotadosTotal = manager.EnemigosDerrotadosTotales;
        mejorOleada = manager.MejorOleadaGrda;
        mejorTiempo = manager.TiempoDuradoFinalGrd;
        mejorPuntaje = manager.mejorpuntajeFinalGrd;
        if(manager.OleadaActual >= mejorOleada)
        {
            mejorOleada = manager.OleadaActual;
        }
        if(manager.TiempoDeJuego >= mejorTiempo)
        {
            mejorTiempo = manager.TiempoDeJuego;
        }
        if(manager.Puntaje >= mejorPuntaje)
        {
            mejorPuntaje = manager.Puntaje;
        }
    }
}
[System.Serializable]
public class GuardarCancionesSelecc
{
    public PathAudioNiveles[] Musicas;
    public bool UsarPlaylist;

    /// <summary>
    /// Stores the picker's own array reference with its playlist flag; GuardarMusica serializes it
    /// right after construction.
    /// </summary>
    public GuardarCancionesSelecc(CustomAudioPicker audio)
    {
        Musicas = audio.Musicas;
        UsarPlaylist = audio.UsarEstaPlaylist;
    }
}
/// <summary>
/// Snapshot of settings, language and campaign progress, written by GuardarOpciones and returned by
/// the options loaders.
/// </summary>
[System.Serializable]
public class SavePlayerOptions
{

    public bool EfV;
    public bool PArtil;
    public float Mus;
    public float SFX;
    public bool PantallaCompleta;
    public int res;
    public int Gore;
    public int UltimaFase;
    public int UltimaEscena;
    public int Puntaje;
    public bool Hardcore;
    public int EnemigosDerrotados;
    public int ReiniciosTotales;
    public float DañoTotalHecho;
    public float DañoTotalRecibido;
    public float TiempoDeJuego;
    public int ArmasDeManoRotas;
    public int CamarasDestruidas;
    public int ObjetosLanzados;
    public int PuroMolesto;

    public Idioma IdiomaActl;
    public bool YaRecogioIdioma;


    /// <summary>
    /// The settings fields (visual effects, particles, volumes, gore index, fullscreen, resolution,
    /// Hardcore, language) are always read from the live objects; only statistics and progress
    /// depend on the scene check below.
    /// </summary>
    public SavePlayerOptions(ControlJuego player,bool EstaEnNiveles,GameManager manager,bool NuevoJuego)
    {
        YaRecogioIdioma = manager.YaEscogiIdioma;
        IdiomaActl = manager.IdiomaActual;
        EfV = player.EfectosVisuales.isOn;
        PArtil = player.Particulas.isOn;
        Mus = player.Musica.value;
        SFX = player.SFX.value;
        Gore = manager.GoreTipoDrop.value;
        PantallaCompleta = player.PantallaCompleta;
        res = manager.CurrentResolution;
        Hardcore = player.Hardcore;
        // Scenes below 12 take this run's statistics from the GameManager. From scene 12 on, every
        // statistic, stage, scene and score is carried over from the ControlJuego values instead.
        // Example: EscenaActual 12 keeps UltimaEscena at player.UltimaEscena even when
        // EstaEnNiveles is true.
        if (manager.EscenaActual < 12)
        {
            
                EnemigosDerrotados = manager.EnemigosDerrotados;
                ReiniciosTotales = manager.ReiniciosTotales;
                DañoTotalHecho = manager.DañoTotalHecho;
                DañoTotalRecibido = manager.DañoTotalRecibido;
                TiempoDeJuego = manager.TiempoDeJuego;
                ArmasDeManoRotas = manager.ArmasDeManoRotas;
                CamarasDestruidas = manager.CamarasDestruidas;
                ObjetosLanzados = manager.ObjetosLanzados;
                PuroMolesto = manager.PuroMolesto;
            Debug.Log("sobrescrito");
                // Only progress saves in scenes above 1 count as progress; otherwise the last saved
                // stage and scene are kept.
                if (EstaEnNiveles && manager.EscenaActual > 1)
                {
                    UltimaFase = manager.Actual;
                    UltimaEscena = manager.EscenaActual;
                }else
                {
                    UltimaFase = player.UltimaFase;
                    UltimaEscena = player.UltimaEscena;
                }
                   
                // A new game clears stage, scene, score and Hardcore, overriding whatever was
                // copied above.
                if (NuevoJuego)
                {
                    UltimaFase = 0;
                    UltimaEscena = 0;
                    Puntaje = 0;
                    Hardcore = false;
                }else
                {
                    // Only a continued game takes its score from the manager.
                    Puntaje = manager.PuntajeActual;
                }


            
           
        }
        else
        {
            EnemigosDerrotados = player.EnemigosDerrotados;
            ReiniciosTotales = player.ReiniciosTotales;
            DañoTotalHecho = player.DañoTotalHecho;
            DañoTotalRecibido = player.DañoTotalRecibido;
            TiempoDeJuego = player.TiempoDeJuego;
            ArmasDeManoRotas = player.ArmasDeManoRotas;
            CamarasDestruidas = player.CamarasDestruidas;
            ObjetosLanzados = player.ObjetosLanzados;
            PuroMolesto = player.PuroMolesto;
            UltimaFase = player.UltimaFase;
            UltimaEscena = player.UltimaEscena;
            Puntaje = player.Puntaje;
        }
    }
}
/// <summary>
/// Limits the types BinaryFormatter may create while loading. BindToType resolves the
/// assembly-qualified name and throws SerializationException when the type is unknown or rejected,
/// which aborts Deserialize in the loaders.
/// </summary>
sealed class GuardadoTypeBinder : SerializationBinder
{
    public override System.Type BindToType(string assemblyName, string typeName)
    {
        System.Type type = System.Type.GetType(typeName + ", " + assemblyName);
        if (type == null || !EsPermitido(type))
        {
            throw new SerializationException("Tipo no permitido en el guardado: " + typeName);
        }
        return type;
    }
    /// <summary>
    /// Checks a type recursively. Arrays are judged by their element type. Generics pass only when
    /// every argument passes and the definition is List&lt;&gt;. Any other type must be primitive,
    /// an enum, string, from the assembly holding SaveSystem, or from an assembly whose name starts
    /// with UnityEngine. Example: List&lt;int&gt; passes, while Dictionary&lt;string,int&gt; fails
    /// because its definition is not List&lt;&gt;.
    /// </summary>
    static bool EsPermitido(System.Type type)
    {
        if (type.IsArray)
        {
            return EsPermitido(type.GetElementType());
        }
        if (type.IsGenericType)
        {
            foreach (System.Type arg in type.GetGenericArguments())
            {
                if (!EsPermitido(arg))
                {
                    return false;
                }
            }
            return type.GetGenericTypeDefinition() == typeof(List<>);
        }
        return type.IsPrimitive || type.IsEnum || type == typeof(string)
            || type.Assembly == typeof(SaveSystem).Assembly
            || type.Assembly.GetName().Name.StartsWith("UnityEngine");
    }
}
public static class SaveSystem
{
    /// <summary>
    /// FileMode.Create truncates any existing save before writing. The Terminado argument goes into
    /// the EstaEnNiveles position, so it decides whether stage and scene come from the manager.
    /// </summary>
    public static void GuardarOpciones(ControlJuego player,bool Terminado, GameManager manager,bool NuevoJuego)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        string path = Application.persistentDataPath + "ChangedParodia.Teff";
        FileStream stream = new FileStream(path, FileMode.Create);
        SavePlayerOptions data = new SavePlayerOptions(player,Terminado,manager,NuevoJuego);
        formatter.Serialize(stream, data);
        stream.Close();

    }
    /// <summary>
    /// Returns null when the file is missing, and also when the stored object is not a
    /// SavePlayerOptions, because the as cast yields null; callers have to handle both cases.
    /// </summary>
    public static SavePlayerOptions CargarOpciones()
    {
        string path = Application.persistentDataPath + "ChangedParodia.Teff";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // Attached before Deserialize so every type named in the stream passes through
            // GuardadoTypeBinder first.
            formatter.Binder = new GuardadoTypeBinder();
            FileStream stream = new FileStream(path, FileMode.Open);
            SavePlayerOptions data = formatter.Deserialize(stream) as SavePlayerOptions;
            stream.Close();
            return data;
        }
        else
        {
            Debug.LogError("Archivo de guardado no encontrado en " + path);
            return null;
        }

    }
    /// <summary>
    /// Keeps the playlist in its own file, so it is written and read apart from the main save.
    /// </summary>
    public static void GuardarMusica(CustomAudioPicker audio)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        string path = Application.persistentDataPath + "OpcionesMusica.Preffs";
        FileStream stream = new FileStream(path, FileMode.Create);
        GuardarCancionesSelecc data = new GuardarCancionesSelecc(audio);
        formatter.Serialize(stream, data);
        stream.Close();
    }
    public static GuardarCancionesSelecc CargarAudios()
    {
        string path = Application.persistentDataPath + "OpcionesMusica.Preffs";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new GuardadoTypeBinder();
            FileStream stream = new FileStream(path, FileMode.Open);
            GuardarCancionesSelecc data = formatter.Deserialize(stream) as GuardarCancionesSelecc;
            stream.Close();
            return data;
        }
        else
        {
            Debug.LogError("Archivo de Audio no encontrado en " + path);
            return null;
        }
    }
    /// <summary>
    /// GuardadoOleada merges the bests held in the manager with the current run, so saving after a
    /// weaker run writes the old bests unchanged.
    /// </summary>
    public static void GuardarOleadas(WaveModeGameManager man)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        string path = Application.persistentDataPath + "Oleadas.CBS";
        FileStream stream = new FileStream(path, FileMode.Create);
        GuardadoOleada data = new GuardadoOleada(man);
        formatter.Serialize(stream, data);
        stream.Close();
    }
    public static GuardadoOleada CargarOleadas()
    {
        string path = Application.persistentDataPath + "Oleadas.CBS";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new GuardadoTypeBinder();
            FileStream stream = new FileStream(path, FileMode.Open);
            GuardadoOleada data = formatter.Deserialize(stream) as GuardadoOleada;
            stream.Close();
            return data;
        }
        else
        {
            Debug.LogError("Archivo de guardado no encontrado en " + path);
            return null;
        }
    }
    public static void SaveOptions(GameManager player)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        string path = Application.persistentDataPath + "" + "24HPLAC-Options.datasave";
        FileStream stream = new FileStream(path, FileMode.Create);
        stream.Close();
    }
    public static SavePlayerOptions LoadPlayerOptions()
    {
        string path = Application.persistentDataPath + "" + "24HPLAC-Options.datasave";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new GuardadoTypeBinder();
            FileStream stream = new FileStream(path, FileMode.Open);
            SavePlayerOptions data = formatter.Deserialize(stream) as SavePlayerOptions;
            stream.Close();
            return data;
        }
        else
        {
            Debug.LogError("Archivo de guardado no encontrado en " + path);
            return null;
        }

    }
    /// <summary>
    /// Reads the options, deletes the file, and returns what it held, so the caller still has the
    /// last values after removal. When the file is absent it logs and returns null without deleting
    /// anything.
    /// </summary>
    public static SavePlayerOptions DeletePlayerOptions()
    {
        string path = Application.persistentDataPath + "" + "24HPLAC-Options.datasave";
        if (File.Exists(path))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new GuardadoTypeBinder();
            FileStream stream = new FileStream(path, FileMode.Open);
            SavePlayerOptions data = formatter.Deserialize(stream) as SavePlayerOptions;
            stream.Close();
            File.Delete(path);

            return data;
        }
        else
        {
            Debug.LogError("Archivo de guardado no encontrado en " + path + "no se puede borrar");
            return null;
        }

    }
}
