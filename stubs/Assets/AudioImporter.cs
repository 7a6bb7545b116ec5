// Stand-in for the Audio Importer asset: AudioImporter, DecoderImporter (runs a decoder subclass into an AudioClip,
// synchronously inside Import) and Browser (the file picker; the host picks a file with SelectFile).
using System;
using System.IO;
using UnityEngine;

public abstract class AudioImporter : MonoBehaviour
{
    public Uri uri { get; private set; }
    public virtual AudioClip audioClip { get; protected set; }
    public virtual float progress { get; protected set; }
    public virtual bool isDone { get; protected set; }
    public virtual bool isInitialized { get; protected set; }
    public virtual bool isError { get; protected set; }
    public virtual string error { get; protected set; }

    // Takes a path or a URI.
    public void Import(string path)
    {
        uri = Uri.TryCreate(path, UriKind.Absolute, out var u) ? u : new Uri(Path.GetFullPath(path));
        Import();
    }

    public abstract void Abort();
    protected abstract void Import();
    // The asset's loaded notification: nothing in the game listens to it.
    protected void OnLoaded() { }
}

public abstract class DecoderImporter : AudioImporter
{
    protected class AudioInfo
    {
        // lengthSamples counts the samples of all channels together.
        public int lengthSamples, sampleRate, channels;
        public AudioInfo(int lengthSamples, int sampleRate, int channels)
        {
            this.lengthSamples = lengthSamples; this.sampleRate = sampleRate; this.channels = channels;
        }
    }

    protected abstract void Initialize();
    protected abstract void Cleanup();
    protected abstract AudioInfo GetInfo();
    protected abstract int GetSamples(float[] buffer, int offset, int count);

    // Decoding finishes inside Import, so there is nothing to abort.
    public override void Abort() { }

    protected void OnError(string message) { error = message; isError = true; }

    protected override void Import()
    {
        audioClip = null; error = ""; isError = isInitialized = isDone = false; progress = 0;
        Initialize();
        if (!isError)
        {
            var info = GetInfo();
            var data = new float[info.lengthSamples];
            int n = 0, r;
            while (n < data.Length && (r = GetSamples(data, n, data.Length - n)) > 0) n += r;
            audioClip = AudioClip.Create(Path.GetFileNameWithoutExtension(uri.LocalPath), info.lengthSamples / info.channels, info.channels, info.sampleRate, false);
            audioClip.SetData(data, 0);
            isInitialized = isDone = true; progress = 1;
        }
        Cleanup();
        if (!isError) OnLoaded();
    }
}

public class Browser : MonoBehaviour
{
    public event Action<string> FileSelected;
    // Host control: picks a file as a person's click would.
    public void SelectFile(string path) => FileSelected?.Invoke(path);
}
