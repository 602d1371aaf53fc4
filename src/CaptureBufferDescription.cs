/*
 * Capture-buffer request passed by ref to CreateCaptureBuffer; Size should equal its byte size.
 */
namespace Audio.DirectSound
{
    internal unsafe struct CaptureBufferDescription
    {
        public uint Size;
        public uint Flags;
        public uint BufferBytes;
        public uint Reserved;
        public WaveFormat* Format;
        public uint EffectCount;
        public void* Effects;
    }
}
