/*
 * Stand-in for Windows' shell32.dll (the shell's change notifications), built as libshell32.so
 * for Mono. Item ID lists are kept in the Windows layout (USHORT cb + data, ending with cb 0);
 * each item here holds a UTF-8 path. SHChangeNotifyRegister records the windows that ask for
 * notifications; SHChangeNotify, called by the device stand-in (stubs/CardSlot) as Windows'
 * hardware detection would, hands each matching window its message with the two item ID lists in
 * wParam and the event in lParam, through the poster set with standin_set_poster (Mono's
 * message queue lives in managed code).
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define SHCNF_PATHA 0x0001
#define MAX_REG 16

typedef void (*poster_t)(void *hwnd, unsigned msg, void *wparam, intptr_t lparam);
typedef struct { void *pidl; int recursive; } SHChangeNotifyEntry;
static struct { void *hwnd; int events; unsigned msg; } regs[MAX_REG];
static int nregs;
static poster_t poster;

/* One item holding the path, then the terminating cb 0; the desktop is the empty list. */
static void *make_idlist(const char *path)
{
    size_t n = path ? strlen(path) + 1 : 0;
    unsigned char *p = calloc(1, n ? 2 + n + 2 : 2);
    if (n) {
        unsigned short cb = (unsigned short)(2 + n);
        memcpy(p, &cb, 2);
        memcpy(p + 2, path, n);
    }
    return p;
}

int SHGetSpecialFolderLocation(void *hwnd, int csidl, void **ppidl)
{
    (void)hwnd;
    if (csidl != 0) { *ppidl = NULL; return 0x80004005; /* E_FAIL: only the desktop */ }
    *ppidl = make_idlist(NULL);
    return 0;
}

int SHGetPathFromIDList(const void *pidl, char *path)
{
    unsigned short cb;
    if (!pidl || !path) return 0;
    memcpy(&cb, pidl, 2);
    if (cb <= 2) { path[0] = 0; return 0; }
    strncpy(path, (const char *)pidl + 2, 259);
    path[259] = 0;
    return 1;
}

unsigned SHChangeNotifyRegister(void *hwnd, int sources, int events, unsigned msg,
                                 int n, const SHChangeNotifyEntry *entries)
{
    (void)sources; (void)n; (void)entries;
    if (nregs == MAX_REG) return 0;
    regs[nregs].hwnd = hwnd;
    regs[nregs].events = events;
    regs[nregs].msg = msg;
    return ++nregs;
}

void standin_set_poster(poster_t p) { poster = p; }

/* The notification memory stays allocated: the receiver reads it after the call returns. */
void SHChangeNotify(int event, unsigned flags, const void *item1, const void *item2)
{
    int i;
    for (i = 0; i < nregs; i++) {
        void **items;
        if (!(regs[i].events & event) || !poster) continue;
        items = malloc(2 * sizeof(void *));
        if ((flags & 0xff) == SHCNF_PATHA) {
            items[0] = item1 ? make_idlist(item1) : NULL;
            items[1] = item2 ? make_idlist(item2) : NULL;
        } else {
            items[0] = (void *)item1;
            items[1] = (void *)item2;
        }
        poster(regs[i].hwnd, regs[i].msg, items, event);
    }
}
