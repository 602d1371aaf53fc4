/*
 * Request for CreateSoundBuffer; Size holds sizeof this struct, and Format points to a caller's
 * wave format.
 */
namespace Audio.DirectSound
{
    internal unsafe struct SoundBufferDescription
    {
        public uint Size;
        public uint Flags;
        public uint BufferBytes;
        public uint Reserved;
        public WaveFormat* Format;
        public InterfaceGuid Algorithm3D;
    }
}
