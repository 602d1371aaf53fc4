/*
 * Capability record that GetCaps fills; callers set Size to its byte size first.
 */
namespace Audio.DirectSound
{
    internal unsafe struct BufferCaps
    {
        public uint Size;
        public uint Flags;
        public uint BufferBytes;
        public uint UnlockTransferRate;
        public uint PlayCpuOverhead;
    }
}
