/* Stand-in for DirectSound and the DirectSoundNativeWrapper over it, which these machines lack.
   Buffers are plain memory and nothing plays; answers follow DirectSound's rules and HRESULTs. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef int32_t HR;
typedef uint32_t U;
#define INVALID ((HR)0x80070057)

#pragma pack(push, 1)
typedef struct { uint16_t tag, channels; U rate, bytesPerSecond; uint16_t align, bits, extra; } Format;
#pragma pack(pop)
typedef struct { U size, flags, bytes, reserved; Format *format; unsigned char algorithm[16]; } Description;
typedef struct { U size, flags, bytes, reserved; Format *format; U effectCount; void *effects; } CaptureDescription;
typedef struct { U size, flags, bytes, transferRate, cpuOverhead; } Caps;

/* SetCooperativeLevel(DSSCL_WRITEPRIMARY) moves the device on to a new epoch, which loses older buffers. */
typedef struct { U refs, level, epoch; } Device;
typedef struct { U refs, bytes; unsigned char data[]; } Memory;
typedef struct { U refs, flags, status, position, epoch, frequency; int volume, pan; Device *device; Memory *memory; } Buffer;

static const unsigned char IID_IDirectSoundBuffer8[16] =
    { 0x49, 0xA4, 0x25, 0x68, 0x24, 0x75, 0x82, 0x4D, 0x92, 0x0F, 0x50, 0xE3, 0x6A, 0xB3, 0xAB, 0x1E };

HR DirectSoundCreate8(void *guid, Device **result, void *outer) { *result = calloc(1, sizeof(Device)); (*result)->refs = 1; return 0; }
HR DirectSoundCaptureCreate8(void *guid, Device **result, void *outer) { return DirectSoundCreate8(guid, result, outer); }

U NIDirectSound8_Release(Device *d) { if (--d->refs) return d->refs; free(d); return 0; }
U NIDirectSoundCapture8_Release(Device *d) { return NIDirectSound8_Release(d); }

HR NIDirectSound8_SetCooperativeLevel(Device *d, intptr_t window, U level)
{
    d->level = level;
    if (level == 4) d->epoch++;
    return 0;
}

static Memory *allocate(U bytes) { Memory *m = calloc(1, sizeof(Memory) + bytes); m->bytes = bytes; return m; }

static HR create(Device *d, Memory *m, U flags, Buffer **result)
{
    Buffer *b = calloc(1, sizeof(Buffer));
    b->refs = 1; b->flags = flags; b->epoch = d->epoch; b->device = d; b->memory = m;
    d->refs++; m->refs++;
    *result = b;
    return 0;
}

HR NIDirectSound8_CreateSoundBuffer(Device *d, Description *desc, Buffer **result, void *outer)
{
    if (desc->size != sizeof(Description)) return INVALID;
    return create(d, allocate(desc->bytes), desc->flags, result);
}

HR NIDirectSound8_DuplicateSoundBuffer(Device *d, Buffer *original, Buffer **result) { return create(d, original->memory, original->flags, result); }

HR NIDirectSoundCapture8_CreateCaptureBuffer(Device *d, CaptureDescription *desc, Memory **result, void *outer)
{
    if (desc->size != sizeof(CaptureDescription)) return INVALID;
    *result = allocate(desc->bytes);
    return 0;
}

U NIDirectSoundBuffer_Release(Buffer *b)
{
    if (--b->refs) return b->refs;
    if (!--b->memory->refs) free(b->memory);
    NIDirectSound8_Release(b->device);
    free(b);
    return 0;
}

HR NIDirectSoundBuffer_QueryInterface(Buffer *b, const void *iid, void **result)
{
    if (memcmp(iid, IID_IDirectSoundBuffer8, 16)) { *result = NULL; return (HR)0x80004002; }
    b->refs++;
    *result = b;
    return 0;
}

HR NIDirectSoundBuffer_GetCaps(Buffer *b, Caps *caps)
{
    if (caps->size != sizeof(Caps)) return INVALID;
    *caps = (Caps){ sizeof(Caps), b->flags, b->memory->bytes };
    return 0;
}

HR NIDirectSoundBuffer_GetStatus(Buffer *b, U *status) { *status = b->epoch != b->device->epoch ? 2 : b->status; return 0; }

HR NIDirectSoundBuffer_Lock(Buffer *b, U offset, U bytes, void **ptr1, U *bytes1, void **ptr2, U *bytes2, U flags)
{
    U size = b->memory->bytes, first;
    if (flags & 1) offset = b->position;
    if (flags & 2) offset = 0, bytes = size;
    if (offset >= size || bytes > size) return INVALID;
    first = bytes < size - offset ? bytes : size - offset;
    *ptr1 = b->memory->data + offset;
    *bytes1 = first;
    if (ptr2) *ptr2 = first < bytes ? b->memory->data : NULL;
    if (bytes2) *bytes2 = bytes - first;
    return 0;
}

HR NIDirectSoundBuffer_Unlock(Buffer *b, void *ptr1, U bytes1, void *ptr2, U bytes2) { return 0; }

HR NIDirectSoundBuffer_Play(Buffer *b, U reserved, U priority, U flags)
{
    if (!b->device->level) return (HR)0x88780046;
    b->status = flags & 1 ? 5 : 1;
    return 0;
}

HR NIDirectSoundBuffer_Stop(Buffer *b) { b->status = 0; return 0; }

HR NIDirectSoundBuffer_GetCurrentPosition(Buffer *b, U *play, U *write)
{
    if (play) *play = b->position;
    if (write) *write = b->position;
    return 0;
}

HR NIDirectSoundBuffer_SetCurrentPosition(Buffer *b, U position)
{
    if (position >= b->memory->bytes) return INVALID;
    b->position = position;
    return 0;
}

HR NIDirectSoundBuffer_SetFormat(Buffer *b, Format *f)
{
    return f->tag == 1 && f->align == f->channels * f->bits / 8 && f->bytesPerSecond == f->rate * f->align ? 0 : INVALID;
}

HR NIDirectSoundBuffer_GetVolume(Buffer *b, int *volume) { *volume = b->volume; return 0; }
HR NIDirectSoundBuffer_SetVolume(Buffer *b, int volume) { b->volume = volume; return 0; }
HR NIDirectSoundBuffer_SetPan(Buffer *b, int pan) { b->pan = pan; return 0; }
HR NIDirectSoundBuffer_SetFrequency(Buffer *b, U frequency) { b->frequency = frequency; return 0; }

HR NIDirectSoundBuffer_Restore(Buffer *b)
{
    if (b->epoch != b->device->epoch) memset(b->memory->data, 0, b->memory->bytes), b->epoch = b->device->epoch;
    return 0;
}
