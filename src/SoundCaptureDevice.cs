/*
 * Declares the DirectSoundNativeWrapper calls for a DirectSound capture device: creating a capture
 * buffer from a description passed by reference, and releasing the device through its raw pointer.
 */
using System.Runtime.InteropServices;

namespace Audio.DirectSound
{
    internal unsafe struct SoundCaptureDevice
    {
        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSoundCapture8_Release", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint Release(void* device);

        [DllImport("DirectSoundNativeWrapper", EntryPoint = "NIDirectSoundCapture8_CreateCaptureBuffer", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CreateCaptureBuffer(void* device, ref CaptureBufferDescription description, out void* buffer, void* outer);
    }
}
