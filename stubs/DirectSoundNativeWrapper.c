/* Stand-in for DirectSound and its wrapper, which these machines lack: buffers are memory, nothing plays. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef int32_t HR;
typedef uint32_t U;
#define INVALID ((HR)0x80070057)

typedef struct __attribute__((packed)) { uint16_t tag, channels; U rate, bytesPerSecond; uint16_t align, bits, extra; } Format;
typedef struct { U size, flags, bytes, reserved; Format *format; char algorithm[16]; } Description;
typedef struct { U size, flags, bytes, reserved; Format *format; U effectCount; void *effects; } CaptureDescription;
typedef struct { U size, flags, bytes, transferRate, cpuOverhead; } Caps;

/* DSSCL_WRITEPRIMARY starts a new epoch, losing older buffers. */
typedef struct { U refs, level, epoch; } Device;
typedef struct { U refs, bytes; char data[]; } Memory;
typedef struct { U refs, flags, status, position, epoch, frequency; int volume, pan; Device *device; Memory *memory; } Buffer;
#define LOST(b) ((b)->epoch != (b)->device->epoch)

static const char IID_IDirectSoundBuffer8[] = "\x49\xA4\x25\x68\x24\x75\x82\x4D\x92\x0F\x50\xE3\x6A\xB3\xAB\x1E";

HR DirectSoundCreate8(void *guid, Device **result, void *outer) { *result = calloc(1, sizeof(Device)); (*result)->refs = 1; return 0; }
HR DirectSoundCaptureCreate8(void *guid, Device **result, void *outer) { return DirectSoundCreate8(guid, result, outer); }
U NIDirectSound8_Release(Device *d) { if (--d->refs) return d->refs; free(d); return 0; }
U NIDirectSoundCapture8_Release(Device *d) { return NIDirectSound8_Release(d); }
HR NIDirectSound8_SetCooperativeLevel(Device *d, intptr_t window, U level) { d->epoch += level == 4; d->level = level; return 0; }

static Memory *allocate(U bytes) { Memory *m = calloc(1, sizeof(Memory) + bytes); m->bytes = bytes; return m; }

static HR create(Device *d, Memory *m, U flags, Buffer **result)
{
    *(*result = malloc(sizeof(Buffer))) = (Buffer){ .refs = 1, .flags = flags, .epoch = d->epoch, .device = d, .memory = m };
    d->refs++, m->refs++;
    return 0;
}

HR NIDirectSound8_CreateSoundBuffer(Device *d, Description *desc, Buffer **result, void *outer)
{
    return desc->size != sizeof(Description) ? INVALID : create(d, allocate(desc->bytes), desc->flags, result);
}

HR NIDirectSound8_DuplicateSoundBuffer(Device *d, Buffer *b, Buffer **result) { return create(d, b->memory, b->flags, result); }

HR NIDirectSoundCapture8_CreateCaptureBuffer(Device *d, CaptureDescription *desc, Memory **result, void *outer)
{
    return desc->size != sizeof(CaptureDescription) ? INVALID : (*result = allocate(desc->bytes), 0);
}

U NIDirectSoundBuffer_Release(Buffer *b)
{
    if (--b->refs) return b->refs;
    if (!--b->memory->refs) free(b->memory);
    NIDirectSound8_Release(b->device);
    free(b);
    return 0;
}

HR NIDirectSoundBuffer_QueryInterface(Buffer *b, const void *iid, Buffer **result)
{
    *result = memcmp(iid, IID_IDirectSoundBuffer8, 16) ? NULL : b;
    return *result ? (b->refs++, 0) : (HR)0x80004002;
}

HR NIDirectSoundBuffer_GetCaps(Buffer *b, Caps *caps)
{
    return caps->size != sizeof(Caps) ? INVALID : (*caps = (Caps){ sizeof(Caps), b->flags, b->memory->bytes }, 0);
}

HR NIDirectSoundBuffer_Lock(Buffer *b, U offset, U bytes, void **ptr1, U *bytes1, void **ptr2, U *bytes2, U flags)
{
    U size = b->memory->bytes;
    if (flags & 1) offset = b->position;
    if (flags & 2) offset = 0, bytes = size;
    if (offset >= size || bytes > size) return INVALID;
    *bytes1 = bytes < size - offset ? bytes : size - offset;
    *ptr1 = b->memory->data + offset;
    if (ptr2) *ptr2 = *bytes1 < bytes ? b->memory->data : NULL;
    if (bytes2) *bytes2 = bytes - *bytes1;
    return 0;
}

HR NIDirectSoundBuffer_Unlock(Buffer *b, void *ptr1, U bytes1, void *ptr2, U bytes2) { return 0; }
HR NIDirectSoundBuffer_Play(Buffer *b, U reserved, U priority, U flags) { return b->device->level ? (b->status = flags & 1 ? 5 : 1, 0) : (HR)0x88780046; }
HR NIDirectSoundBuffer_Stop(Buffer *b) { b->status = 0; return 0; }
HR NIDirectSoundBuffer_GetStatus(Buffer *b, U *status) { *status = LOST(b) ? 2 : b->status; return 0; }
HR NIDirectSoundBuffer_GetCurrentPosition(Buffer *b, U *play, U *write) { if (play) *play = b->position; if (write) *write = b->position; return 0; }
HR NIDirectSoundBuffer_SetCurrentPosition(Buffer *b, U position) { return position < b->memory->bytes ? (b->position = position, 0) : INVALID; }

HR NIDirectSoundBuffer_SetFormat(Buffer *b, Format *f)
{
    return f->tag == 1 && f->align == f->channels * f->bits / 8 && f->bytesPerSecond == f->rate * f->align ? 0 : INVALID;
}

HR NIDirectSoundBuffer_GetVolume(Buffer *b, int *volume) { *volume = b->volume; return 0; }
HR NIDirectSoundBuffer_SetVolume(Buffer *b, int volume) { b->volume = volume; return 0; }
HR NIDirectSoundBuffer_SetPan(Buffer *b, int pan) { b->pan = pan; return 0; }
HR NIDirectSoundBuffer_SetFrequency(Buffer *b, U frequency) { b->frequency = frequency; return 0; }

HR NIDirectSoundBuffer_Restore(Buffer *b) { if (LOST(b)) memset(b->memory->data, 0, b->memory->bytes), b->epoch = b->device->epoch; return 0; }
