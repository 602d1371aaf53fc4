/*
 * Creates a sound device, fills an 8000-byte buffer holding one second of 8-bit mono audio with a
 * square-wave tone, starts playback, and prints the lock sizes, volume, status and the count each
 * Release returns.
 */
#:project ../src/Audio.DirectSound.csproj
using System.Runtime.InteropServices;
using Audio.DirectSound;
using static Audio.DirectSound.SoundBuffer;

unsafe
{
    DirectSoundCreate8(null, out void* device, null);
    DirectSoundDevice.SetCooperativeLevel(device, 1, 2);
    var format = new WaveFormat { FormatTag = 1, Channels = 1, SamplesPerSecond = 8000, AverageBytesPerSecond = 8000, BlockAlign = 1, BitsPerSample = 8 };
    var description = new SoundBufferDescription { Size = (uint)sizeof(SoundBufferDescription), BufferBytes = 8000, Format = &format };
    DirectSoundDevice.CreateSoundBuffer(device, ref description, out void* buffer, null);
    byte* audio1, audio2;
    uint bytes1, bytes2;
    // Locking 4000 bytes from offset 6000 runs past the 8000-byte end, so 2000 bytes go to audio1
    // and 2000 wrap to audio2.
    Lock(buffer, 6000, 4000, (void**)&audio1, &bytes1, (void**)&audio2, &bytes2, 0);
    // Index i below bytes1 writes the first region, else the second, e.g. i 2500 lands at audio2 +
    // 500; samples alternate every 9.
    for (uint i = 0; i < 4000; i++)
        *(i < bytes1 ? audio1 + i : audio2 + i - bytes1) = (byte)(i % 18 < 9 ? 200 : 56);
    Unlock(buffer, audio1, bytes1, audio2, bytes2);
    GetVolume(buffer, out int volume);
    Play(buffer, 0, 0, 1);
    GetStatus(buffer, out uint status);
    Console.WriteLine($"Tone in {bytes1} + {bytes2} bytes, volume {volume}, status {status}, released to {SoundBuffer.Release(buffer)}, {DirectSoundDevice.Release(device)}");
}

[DllImport("dsound")]
static extern unsafe int DirectSoundCreate8(void* guid, out void* device, void* outer);
