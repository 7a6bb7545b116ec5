/*
 * Decodes a local MP3 file with NAudio for the DecoderImporter base. Initialize opens the reader
 * and a float sample provider, GetInfo reports sample count, rate and channels, GetSamples fills
 * the caller's buffer, and Cleanup releases the reader.
 */
using UnityEngine;
using System;
using NAudio.MediaFoundation;
using NAudio.Wave;
using UnityEngine.Networking;


[AddComponentMenu("AudioImporter/NAudio Importer")]
public class NAudioImporter : DecoderImporter
{
    Mp3FileReader reader;
    ISampleProvider sampleProvider;

    protected override void Initialize()
    {
        try
        {
           
            // A non-file URI is reported through OnError instead of escaping Initialize.
            if (!uri.IsFile)
                throw new FormatException("NAudioImporter does not support URLs");

            reader = new Mp3FileReader(uri.LocalPath);
            sampleProvider = reader.ToSampleProvider();
        }
        catch (Exception error)
        {
            OnError(error.Message);
        }
    }

    protected override void Cleanup()
    {
        if (reader != null)
            reader.Dispose();

        reader = null;
        sampleProvider = null;
    }

    protected override AudioInfo GetInfo()
    {
        var format = reader.WaveFormat;
        
        // reader.Length counts bytes, so dividing by bytes per sample gives the sample count
        // across channels; for 16-bit audio, 1000 bytes give 500 samples.
        return new AudioInfo((int)reader.Length / (format.BitsPerSample / 8), format.SampleRate, format.Channels);
    }

    protected override int GetSamples(float[] buffer, int offset, int count)
    {
        return sampleProvider.Read(buffer, offset, count);
    }
}
