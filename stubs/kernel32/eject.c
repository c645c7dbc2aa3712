/*
 * Stand-in for the volume calls of Windows' kernel32.dll that eject a drive's media:
 * CreateFile on a volume ("\\.\E:"; here "\\.\" and the mount point), DeviceIoControl with
 * FSCTL_DISMOUNT_VOLUME and IOCTL_STORAGE_EJECT_MEDIA, CloseHandle. No card reader here: the
 * eject is reported on standard error with the drive it was asked for.
 */
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define FSCTL_DISMOUNT_VOLUME 0x00090020
#define IOCTL_STORAGE_EJECT_MEDIA 0x002D4808

typedef struct { char magic[4]; char name[260]; } volume_t;

void *CreateFileA(const char *name, unsigned access, unsigned share, void *sa,
                  unsigned disposition, unsigned flags, void *tmpl)
{
    volume_t *v;
    (void)access; (void)share; (void)sa; (void)disposition; (void)flags; (void)tmpl;
    if (strncmp(name, "\\\\.\\", 4) != 0) { errno = 2; return (void *)-1; } /* volumes only */
    v = calloc(1, sizeof *v);
    memcpy(v->magic, "VOL", 4);
    strncpy(v->name, name + 4, sizeof v->name - 1);
    return v;
}

int DeviceIoControl(void *h, unsigned code, void *in, unsigned inSize, void *out,
                    unsigned outSize, unsigned *returned, void *overlapped)
{
    volume_t *v = h;
    (void)in; (void)inSize; (void)out; (void)outSize; (void)overlapped;
    if (!v || memcmp(v->magic, "VOL", 4) != 0) { errno = 6; return 0; } /* ERROR_INVALID_HANDLE */
    if (returned) *returned = 0;
    if (code == IOCTL_STORAGE_EJECT_MEDIA)
        fprintf(stderr, "kernel32 stand-in: eject media of drive %s\n", v->name);
    return code == FSCTL_DISMOUNT_VOLUME || code == IOCTL_STORAGE_EJECT_MEDIA;
}

int CloseHandle(void *h)
{
    volume_t *v = h;
    if (!v || memcmp(v->magic, "VOL", 4) != 0) return 0;
    free(v);
    return 1;
}
