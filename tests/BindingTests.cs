/*
 * xUnit tests that call the bindings against the system's audio. xUnit builds a fresh instance for
 * each test, so the constructor gives each one its own device and 100-byte buffer in the shared
 * 8-bit mono format. The tests then release, lose or reconfigure those objects while asserting
 * return codes, positions and status values.
 */
using System.Runtime.InteropServices;
using Xunit;
using static Audio.DirectSound.DirectSoundDevice;
using static Audio.DirectSound.SoundBuffer;

namespace Audio.DirectSound.Tests
{
    public unsafe class BindingTests
    {
        /// <summary>
        /// Failure code expected for rejected arguments, sizes, positions and formats.
        /// </summary>
        const int InvalidArgument = unchecked((int)0x80070057);
        WaveFormat format = new() { FormatTag = 1, Channels = 1, SamplesPerSecond = 8000, AverageBytesPerSecond = 8000, BlockAlign = 1, BitsPerSample = 8 };
        void* device, buffer;

        [DllImport("dsound")] static extern int DirectSoundCreate8(void* guid, out void* device, void* outer);
        [DllImport("dsound")] static extern int DirectSoundCaptureCreate8(void* guid, out void* device, void* outer);

        public BindingTests()
        {
            DirectSoundCreate8(null, out device, null);
            // Copied to a local because a field of a class instance can't have its address taken
            // without fixing it.
            var pcm = format;
            var description = new SoundBufferDescription { Size = (uint)sizeof(SoundBufferDescription), BufferBytes = 100, Format = &pcm };
            CreateSoundBuffer(device, ref description, out buffer, null);
        }

        [Fact]
        public void CreatesQueriesAndReleasesBuffersAndDevices()
        {
            var caps = new BufferCaps { Size = (uint)sizeof(BufferCaps) };
            GetCaps(buffer, ref caps);
            var wrong = new SoundBufferDescription { Size = 36 };
            Assert.Equal((100u, InvalidArgument), (caps.BufferBytes, CreateSoundBuffer(device, ref wrong, out _, null)));
            void* result;
            var id = new System.Guid("6825A449-7524-4D82-920F-50E36AB3AB1E");
            // A successful query is expected to return the same pointer and add a reference, so
            // the buffer needs two Releases below.
            QueryInterface(buffer, ref *(InterfaceGuid*)&id, &result);
            Assert.True(result == buffer);
            id = default;
            Assert.Equal(unchecked((int)0x80004002), QueryInterface(buffer, ref *(InterfaceGuid*)&id, &result));
            Assert.True(result == null);
            // Release returns the remaining count: the device reports 1, and the buffer drops to
            // 1, then 0.
            Assert.Equal((1u, 1u, 0u), (DirectSoundDevice.Release(device), SoundBuffer.Release(buffer), SoundBuffer.Release(buffer)));
            DirectSoundCaptureCreate8(null, out device, null);
            var capture = new CaptureBufferDescription { Size = 36 };
            Assert.Equal(InvalidArgument, SoundCaptureDevice.CreateCaptureBuffer(device, ref capture, out _, null));
            capture.Size = (uint)sizeof(CaptureBufferDescription);
            // With the correct Size, the otherwise empty description is expected to succeed, and
            // the capture device ends with no references.
            Assert.Equal((0, 0u), (SoundCaptureDevice.CreateCaptureBuffer(device, ref capture, out _, null), SoundCaptureDevice.Release(device)));
        }

        [Fact]
        public void WritesAcrossTheEndDuplicatesAndRestoresTheAudio()
        {
            uint play, write, bytes1, bytes2;
            byte* audio1, audio2;
            // Positions run 0 to 99 in the 100-byte buffer, so 100 is rejected.
            Assert.Equal(InvalidArgument, SetCurrentPosition(buffer, 100));
            SetCurrentPosition(buffer, 80);
            GetCurrentPosition(buffer, &play, &write);
            // As asserted below, flag 1 starts the lock at the write cursor, 80, so 30 bytes split
            // into 20 up to the end and 10 from the start.
            Lock(buffer, 0, 30, (void**)&audio1, &bytes1, (void**)&audio2, &bytes2, 1);
            Assert.Equal((80u, 80u, 20u, 10u), (play, write, bytes1, bytes2));
            *audio2 = 7;
            Unlock(buffer, audio1, bytes1, audio2, bytes2);
            // The duplicate shares audio memory, so locking it whole with flag 2 and zero bytes
            // sees the 7 written to byte 0.
            DuplicateSoundBuffer(device, buffer, out void* duplicate);
            Lock(duplicate, 50, 0, (void**)&audio1, &bytes1, (void**)&audio2, &bytes2, 2);
            Assert.True(bytes1 == 100 && audio2 == null && *audio1 == 7);
            // Level 4 is expected to mark the buffer lost (status 2); Restore clears the status
            // and byte 0 then reads 0.
            SetCooperativeLevel(device, 1, 4);
            GetStatus(buffer, out uint lost);
            Restore(buffer);
            GetStatus(buffer, out uint restored);
            Assert.Equal((2u, 0u, 0), (lost, restored, *audio1));
        }

        [Fact]
        public void SetsFormatAndVolumeThenPlaysLoopingAfterCooperativeLevel()
        {
            // BlockAlign 2 no longer matches one 8-bit channel, so the second SetFormat is
            // rejected.
            Assert.Equal(0, SetFormat(buffer, ref format));
            format.BlockAlign = 2;
            Assert.Equal(InvalidArgument, SetFormat(buffer, ref format));
            SetVolume(buffer, -600);
            GetVolume(buffer, out int volume);
            Assert.Equal(unchecked((int)0x88780046), Play(buffer, 0, 0, 1));
            SetCooperativeLevel(device, 1, 2);
            Play(buffer, 0, 0, 1);
            GetStatus(buffer, out uint looping);
            Stop(buffer);
            GetStatus(buffer, out uint stopped);
            // ORing both results gives 0 only if SetPan and SetFrequency each returned 0.
            Assert.Equal((-600, 0, 5u, 0u), (volume, SetPan(buffer, 100) | SetFrequency(buffer, 22050), looping, stopped));
        }
    }
}
