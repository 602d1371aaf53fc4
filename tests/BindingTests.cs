using System.Runtime.InteropServices;
using Xunit;

namespace Audio.DirectSound.Tests
{
    public unsafe class BindingTests
    {
        const int InvalidArgument = unchecked((int)0x80070057);

        [DllImport("dsound")]
        static extern int DirectSoundCreate8(void* guid, out void* device, void* outer);

        static void* CreateBuffer(out void* device, uint bytes = 100)
        {
            DirectSoundCreate8(null, out device, null);
            var format = new WaveFormat { FormatTag = 1, Channels = 1, SamplesPerSecond = 8000, AverageBytesPerSecond = 16000, BlockAlign = 2, BitsPerSample = 16 };
            var description = new SoundBufferDescription { Size = (uint)sizeof(SoundBufferDescription), BufferBytes = bytes, Format = &format };
            Assert.Equal(0, DirectSoundDevice.CreateSoundBuffer(device, ref description, out void* buffer, null));
            return buffer;
        }

        [Fact]
        public void CreatesBufferAndReadsItsCaps()
        {
            void* buffer = CreateBuffer(out void* device);
            var caps = new BufferCaps { Size = (uint)sizeof(BufferCaps) };
            Assert.Equal(0, SoundBuffer.GetCaps(buffer, ref caps));
            Assert.Equal(100u, caps.BufferBytes);
            var wrong = new SoundBufferDescription { Size = 36, BufferBytes = 100 };
            Assert.Equal(InvalidArgument, DirectSoundDevice.CreateSoundBuffer(device, ref wrong, out _, null));
        }
    }
}
