/*
 * Declares Cdecl entry points of the DirectSoundNativeWrapper library for a DirectSound device,
 * each taking the raw device pointer first and returning the native result unchanged. The struct
 * holds no fields and only groups these static calls, which create or duplicate buffers, set the
 * cooperative level and release the device.
 */
using System.Runtime.InteropServices;

namespace Audio.DirectSound
{
    internal unsafe struct DirectSoundDevice
    {
        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSound8_Release", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint Release(void* device);

        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSound8_CreateSoundBuffer", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CreateSoundBuffer(void* device, ref SoundBufferDescription description, out void* buffer, void* outer);

        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSound8_DuplicateSoundBuffer", CallingConvention = CallingConvention.Cdecl)]
        public static extern int DuplicateSoundBuffer(void* device, void* original, out void* duplicate);

        /// <summary>
        /// The window handle is passed as a native-sized integer, so it matches the pointer width
        /// of the process.
        /// </summary>
        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSound8_SetCooperativeLevel", CallingConvention = CallingConvention.Cdecl)]
        public static extern int SetCooperativeLevel(void* device, nint windowHandle, uint level);
    }
}
