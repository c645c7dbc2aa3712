/*
 * Stand-in for Windows' shell32.dll (the shell's change notifications), built as libshell32.so
 * for Mono. Item ID lists are kept in the Windows layout (USHORT cb + data, ending with cb 0);
 * each item here holds a UTF-8 path. SHChangeNotifyRegister records the windows that ask for
 * notifications; SHChangeNotify, called by the device stand-in (stubs/CardSlot) as Windows'
 * hardware detection would, hands each matching window its message in the SHCNRF_NewDelivery
 * form: wParam a notification handle, lParam the process id, opened with
 * SHChangeNotification_Lock and freed with SHChangeNotification_Unlock. The message reaches the
 * window through the poster set with standin_set_poster (Mono's message queue is managed code).
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define SHCNF_PATHA 0x0001
#define MAX_REG 16

typedef void (*poster_t)(void *hwnd, unsigned msg, void *wparam, intptr_t lparam);
typedef struct { void *pidl; int recursive; } SHChangeNotifyEntry;
static struct { void *hwnd; int events; unsigned msg; } regs[MAX_REG];
static int nregs;
static poster_t poster;
/* Notifications posted and not yet unlocked: a handle is valid only while it is in this list. */
typedef struct notification { struct notification *next; void *pidls[2]; int event; } notification_t;
static notification_t *posted;
static pthread_mutex_t posted_lock = PTHREAD_MUTEX_INITIALIZER;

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

void SHChangeNotify(int event, unsigned flags, const void *item1, const void *item2)
{
    int i;
    for (i = 0; i < nregs; i++) {
        notification_t *n;
        if (!(regs[i].events & event) || !poster) continue;
        n = calloc(1, sizeof *n);
        if ((flags & 0xff) == SHCNF_PATHA) {
            n->pidls[0] = item1 ? make_idlist(item1) : NULL;
            n->pidls[1] = item2 ? make_idlist(item2) : NULL;
        }
        n->event = event;
        pthread_mutex_lock(&posted_lock);
        n->next = posted;
        posted = n;
        pthread_mutex_unlock(&posted_lock);
        poster(regs[i].hwnd, regs[i].msg, n, getpid());
    }
}

void *SHChangeNotification_Lock(void *hChange, unsigned procId, void ***pppidl, int *plEvent)
{
    notification_t *n;
    (void)procId;
    pthread_mutex_lock(&posted_lock);
    for (n = posted; n && n != hChange; n = n->next) ;
    pthread_mutex_unlock(&posted_lock);
    if (!n) return NULL;
    *pppidl = n->pidls;
    *plEvent = n->event;
    return n;
}

int SHChangeNotification_Unlock(void *hLock)
{
    notification_t **p;
    int found;
    pthread_mutex_lock(&posted_lock);
    for (p = &posted; *p && *p != hLock; p = &(*p)->next) ;
    found = *p != NULL;
    if (found) *p = ((notification_t *)hLock)->next;
    pthread_mutex_unlock(&posted_lock);
    if (!found) return 0;
    free(((notification_t *)hLock)->pidls[0]);
    free(((notification_t *)hLock)->pidls[1]);
    free(hLock);
    return 1;
}
