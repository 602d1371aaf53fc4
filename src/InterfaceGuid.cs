/*
 * Sixteen-byte identifier matching System.Guid's layout, so Guid pointers can be reinterpreted.
 */
namespace Audio.DirectSound
{
    internal unsafe struct InterfaceGuid
    {
        public uint Data1;
        public ushort Data2;
        public ushort Data3;
        public fixed byte Data4[8];
    }
}
