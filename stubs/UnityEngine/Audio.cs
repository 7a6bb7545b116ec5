// Stand-in for Unity's audio types (AudioSource, AudioClip, AudioType, UnityEngine.Audio.AudioMixer): nothing is heard;
// sources record what they were asked to play and clips hold real samples.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AudioType { UNKNOWN = 0, MPEG = 13 }

    public class AudioClip : Object
    {
        float[] data = new float[0];
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency == 0 ? 0 : (float)samples / frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };

        public bool SetData(float[] d, int offsetSamples)
        {
            int o = offsetSamples * channels;
            Array.Copy(d, 0, data, o, Math.Min(d.Length, data.Length - o));
            return true;
        }

        public bool GetData(float[] d, int offsetSamples)
        {
            int o = offsetSamples * channels;
            Array.Copy(data, o, d, 0, Math.Min(d.Length, data.Length - o));
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        float vol = 1;
        public AudioClip clip;
        public float pitch = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        // Every clip given to PlayOneShot, in order, with its volume scale (for tests).
        public List<(AudioClip clip, float volumeScale)> oneShots = new List<(AudioClip, float)>();
        public float volume { get => vol; set => vol = Math.Clamp(value, 0f, 1f); }
        /// <summary>
        /// isPlaying stays true from here until Stop, even for a clip that does not loop, because
        /// no playback time passes; in Unity it turns false once such a clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => oneShots.Add((clip, volumeScale));
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}
