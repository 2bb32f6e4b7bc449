/*
 * Decodes MP3 frames for NAudio's Mp3FileReaderBase with the managed NLayer decoder, in place of
 * Windows' ACM codec, so Mp3Merger also runs where there is no Msacm32.dll. Output is 16-bit PCM at
 * the frame's sample rate and channel count, the format the ACM codec gives.
 */
using NAudio.Wave;
using NLayer;

namespace ValteTor.Service;

public sealed class NLayerFrameDecompressor(WaveFormat sourceFormat) : IMp3FrameDecompressor
{
    private readonly MpegFrameDecoder _decoder = new();
    private readonly FrameReader _frame = new();
    private readonly float[] _samples = new float[1152 * 2];

    public WaveFormat OutputFormat { get; } = new(sourceFormat.SampleRate, 16, sourceFormat.Channels);

    public int DecompressFrame(Mp3Frame frame, byte[] dest, int destOffset)
    {
        _frame.Frame = frame;
        var count = _decoder.DecodeFrame(_frame, _samples, 0);
        for (var i = 0; i < count; i++)
        {
            var sample = (short)Math.Clamp(_samples[i] * 32768f, short.MinValue, short.MaxValue);
            dest[destOffset + 2 * i] = (byte)sample;
            dest[destOffset + 2 * i + 1] = (byte)(sample >> 8);
        }
        return count * 2;
    }

    public void Reset() => _decoder.Reset();

    public void Dispose()
    {
    }

    // NAudio's frame seen through NLayer's frame interface; the bits read start after the header
    // and the CRC.
    private sealed class FrameReader : IMpegFrame
    {
        private Mp3Frame _frame = null!;
        private int _bit;

        public Mp3Frame Frame
        {
            set { _frame = value; Reset(); }
        }

        public int SampleRate => _frame.SampleRate;
        public int SampleRateIndex => (_frame.RawData[2] >> 2) & 3;
        public int FrameLength => _frame.FrameLength;
        public int BitRate => _frame.BitRate;
        public NLayer.MpegVersion Version => Enum.TryParse<NLayer.MpegVersion>(_frame.MpegVersion.ToString(), out var version) ? version : NLayer.MpegVersion.Unknown;
        public NLayer.MpegLayer Layer => _frame.MpegLayer switch
        {
            NAudio.Wave.MpegLayer.Layer1 => NLayer.MpegLayer.LayerI,
            NAudio.Wave.MpegLayer.Layer2 => NLayer.MpegLayer.LayerII,
            NAudio.Wave.MpegLayer.Layer3 => NLayer.MpegLayer.LayerIII,
            _ => NLayer.MpegLayer.Unknown,
        };
        public MpegChannelMode ChannelMode => Enum.Parse<MpegChannelMode>(_frame.ChannelMode.ToString());
        public int ChannelModeExtension => _frame.ChannelExtension;
        public int SampleCount => _frame.SampleCount;
        public int BitRateIndex => _frame.BitRateIndex;
        public bool IsCopyrighted => _frame.Copyright;
        public bool HasCrc => _frame.CrcPresent;
        public bool IsCorrupted => false;

        public void Reset() => _bit = (HasCrc ? 6 : 4) * 8;

        public int ReadBits(int bitCount)
        {
            var value = 0;
            for (var i = 0; i < bitCount; i++, _bit++)
            {
                var index = _bit >> 3;
                var bit = index < _frame.RawData.Length ? (_frame.RawData[index] >> (7 - (_bit & 7))) & 1 : 0;
                value = (value << 1) | bit;
            }
            return value;
        }
    }
}
