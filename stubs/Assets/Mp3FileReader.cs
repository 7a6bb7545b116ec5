// Stand-in for NAudio's Mp3FileReader (NAudio package): an Mp3FileReaderBase whose frames are decoded by NLayer
// instead of the Windows ACM codec. Output is 32-bit float samples.
namespace NAudio.Wave
{
    public class Mp3FileReader : Mp3FileReaderBase
    {
        public Mp3FileReader(string path) : base(path, f => new Decoder(f)) { }

        class Decoder : IMp3FrameDecompressor, NLayer.IMpegFrame
        {
            readonly NLayer.MpegFrameDecoder dec = new NLayer.MpegFrameDecoder();
            Mp3Frame f;
            byte[] raw;
            int bit;
            public WaveFormat OutputFormat { get; }
            /// <summary>
            /// The output format here is 32-bit IEEE float at the frame's sample rate and channel
            /// count, unlike NAudio's own Mp3FileReader, whose default ACM decompressor gives
            /// 16-bit PCM.
            /// </summary>
            public Decoder(WaveFormat f) { OutputFormat = WaveFormat.CreateIeeeFloatWaveFormat(f.SampleRate, f.Channels); }
            public int DecompressFrame(Mp3Frame frame, byte[] dest, int offset)
            {
                f = frame; raw = frame.RawData;
                return dec.DecodeFrame(this, dest, offset);
            }
            public void Reset() => dec.Reset();
            public void Dispose() { }

            // The frame as NLayer reads it: header fields and a bit reader over the frame bytes.
            public int SampleRate => f.SampleRate;
            public int SampleRateIndex => raw[2] >> 2 & 3;
            public int FrameLength => f.FrameLength;
            public int BitRate => f.BitRate;
            public NLayer.MpegVersion Version => (raw[1] >> 3 & 3) switch { 3 => NLayer.MpegVersion.Version1, 2 => NLayer.MpegVersion.Version2, 0 => NLayer.MpegVersion.Version25, _ => 0 };
            public NLayer.MpegLayer Layer => (NLayer.MpegLayer)(4 - (raw[1] >> 1 & 3) & 3);
            public NLayer.MpegChannelMode ChannelMode => (NLayer.MpegChannelMode)(raw[3] >> 6);
            public int ChannelModeExtension => raw[3] >> 4 & 3;
            public int SampleCount => f.SampleCount;
            public int BitRateIndex => raw[2] >> 4;
            public bool IsCopyrighted => (raw[3] & 8) != 0;
            public bool HasCrc => (raw[1] & 1) == 0;
            public bool IsCorrupted => false;
            void NLayer.IMpegFrame.Reset() => bit = HasCrc ? 48 : 32;
            public int ReadBits(int n)
            {
                int v = 0;
                for (; n > 0; n--, bit++) v = v << 1 | ((bit >> 3) < raw.Length ? raw[bit >> 3] >> (7 - (bit & 7)) & 1 : 0);
                return v;
            }
        }
    }
}
