// Stand-in for Unity's WWW and UnityEngine.Networking audio download: no network; a local file (a path or a
// file:// URI) is read at once and its MP3 decoded into a clip through the stubs' NAudio Mp3FileReader.
using System;
using System.IO;
using NAudio.Wave;

namespace UnityEngine
{
    public class WWW
    {
        readonly string url;
        public WWW(string url) { this.url = url; }
        // Null when the file is missing or cannot be decoded.
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) => Networking.UnityWebRequest.Load(url, out _);
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        readonly string url;
        internal AudioClip clip;
        public bool isNetworkError { get; private set; }
        public bool isHttpError => false;
        public string error { get; private set; }
        public UnityWebRequest(string url) { this.url = url; }

        public AsyncOperation SendWebRequest()
        {
            clip = Load(url, out var e);
            error = e;
            isNetworkError = e != null;
            return new AsyncOperation { isDone = true, progress = 1 };
        }

        public void Abort() { }
        public void Dispose() { }

        internal static AudioClip Load(string url, out string error)
        {
            error = null;
            try
            {
                string path = url.StartsWith("file:") ? new Uri(url).LocalPath : url;
                using var reader = new Mp3FileReader(path);
                var f = reader.WaveFormat;
                var data = new float[reader.Length / (f.BitsPerSample / 8)];
                var sp = reader.ToSampleProvider();
                int n = 0, r;
                while (n < data.Length && (r = sp.Read(data, n, data.Length - n)) > 0) n += r;
                var clip = AudioClip.Create(Path.GetFileNameWithoutExtension(path), data.Length / f.Channels, f.Channels, f.SampleRate, false);
                clip.SetData(data, 0);
                return clip;
            }
            catch (Exception e)
            {
                error = e.Message;
                return null;
            }
        }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) => new UnityWebRequest(uri);
    }

    public static class DownloadHandlerAudioClip
    {
        // A failed request has no content to give.
        public static AudioClip GetContent(UnityWebRequest www) =>
            www.isNetworkError ? throw new InvalidOperationException("GetContent: the request failed") : www.clip;
    }
}
