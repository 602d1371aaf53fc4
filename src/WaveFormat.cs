/*
 * Sample layout passed to buffers and SetFormat; Pack = 1 keeps the struct at 18 bytes, with no
 * padding after ExtraSize.
 */
using System.Runtime.InteropServices;

namespace Audio.DirectSound
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal unsafe struct WaveFormat
    {
        public ushort FormatTag;
        public ushort Channels;
        public uint SamplesPerSecond;
        public uint AverageBytesPerSecond;
        public ushort BlockAlign;
        public ushort BitsPerSample;
        public ushort ExtraSize;
    }
}
