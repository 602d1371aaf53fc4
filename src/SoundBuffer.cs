/*
 * Binds the DirectSound buffer calls exported by DirectSoundNativeWrapper: each static method
 * forwards a raw buffer pointer and its arguments to native code and returns the native result.
 * Writing audio follows the DirectSound order of Lock, filling the returned regions, then Unlock
 * with the same pointers and sizes. Play, Stop, the cursor calls and the volume, pan and frequency
 * setters then act on that buffer.
 */
using System.Runtime.InteropServices;

namespace Audio.DirectSound
{
    internal unsafe struct SoundBuffer
    {
        /// <summary>
        /// The result is written through a pointer to a pointer, so callers pass the address of
        /// their own pointer variable.
        /// </summary>
        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSoundBuffer_QueryInterface", CallingConvention = CallingConvention.Cdecl)]
        public static extern int QueryInterface(void* buffer, ref InterfaceGuid interfaceId, void** result);

        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSoundBuffer_Release", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint Release(void* buffer);

        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSoundBuffer_GetCaps", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetCaps(void* buffer, ref BufferCaps caps);

        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSoundBuffer_GetStatus", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetStatus(void* buffer, out uint status);

        /// <summary>
        /// A locked range can wrap past the end of the circular buffer, so up to two regions come
        /// back: locking 300 bytes at offset 900 of a 1000-byte buffer gives 100 bytes at 900 and
        /// 200 bytes at the start.
        /// </summary>
        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSoundBuffer_Lock", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Lock(void* buffer, uint offset, uint bytes, void** audioPtr1, uint* audioBytes1, void** audioPtr2, uint* audioBytes2, uint flags);

        /// <summary>
        /// Takes back the two regions from Lock, with the byte counts actually written.
        /// </summary>
        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSoundBuffer_Unlock", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Unlock(void* buffer, void* audioPtr1, uint audioBytes1, void* audioPtr2, uint audioBytes2);

        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSoundBuffer_Play", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Play(void* buffer, uint reserved, uint priority, uint flags);

        /// <summary>
        /// Both cursors are written into caller-owned uint slots as byte offsets within the buffer.
        /// </summary>
        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSoundBuffer_GetCurrentPosition", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetCurrentPosition(void* buffer, uint* playCursor, uint* writeCursor);

        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSoundBuffer_SetCurrentPosition", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetCurrentPosition(void* buffer, uint position);

        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSoundBuffer_SetFormat", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetFormat(void* buffer, ref WaveFormat format);

        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSoundBuffer_GetVolume", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetVolume(void* buffer, out int volume);

        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSoundBuffer_SetVolume", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetVolume(void* buffer, int volume);

        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSoundBuffer_SetPan", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetPan(void* buffer, int pan);

        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSoundBuffer_SetFrequency", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetFrequency(void* buffer, uint frequency);

        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSoundBuffer_Stop", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Stop(void* buffer);

        /// <summary>
        /// Reallocates the memory of a lost buffer, whose audio must then be written again through
        /// Lock and Unlock.
        /// </summary>
        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSoundBuffer_Restore", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Restore(void* buffer);
    }
}
