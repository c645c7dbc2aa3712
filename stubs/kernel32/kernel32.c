/*
 * Stand-in for the two Windows kernel32 functions the program calls through DllImport:
 * GetPrivateProfileString and WritePrivateProfileString (INI files such as setup.ini).
 * Built into libkernel32.so beside SureFile.exe, where Mono looks for "kernel32".
 * Section and key names compare without regard to case, as on Windows.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s)) s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = '\0';
    return s;
}

/* Reads the whole file; returns NULL when it cannot be read. */
static char *read_all(const char *path)
{
    FILE *f = fopen(path, "rb");
    long n;
    char *buf;
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    n = ftell(f);
    fseek(f, 0, SEEK_SET);
    buf = malloc(n + 1);
    n = (long)fread(buf, 1, n, f);
    buf[n] = '\0';
    fclose(f);
    return buf;
}

/* Finds key in section; on success copies its value into out (size bytes) and returns 1. */
static int find_value(char *text, const char *section, const char *key, char *out, size_t size)
{
    int in_section = 0;
    char *line = strtok(text, "\n");
    for (; line; line = strtok(NULL, "\n")) {
        char *l = trim(line), *eq;
        if (*l == '[') {
            char *end = strchr(l, ']');
            if (end) *end = '\0';
            in_section = strcasecmp(trim(l + 1), section) == 0;
        } else if (in_section && (eq = strchr(l, '=')) != NULL) {
            *eq = '\0';
            if (strcasecmp(trim(l), key) == 0) {
                snprintf(out, size, "%s", trim(eq + 1));
                return 1;
            }
        }
    }
    return 0;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *ret, int size, const char *path)
{
    char *text = read_all(path);
    if (size <= 0) return 0;
    if (!text || !find_value(text, section, key, ret, (size_t)size))
        snprintf(ret, (size_t)size, "%s", def ? def : "");
    free(text);
    return (int)strlen(ret);
}

/* Rewrites the file with key=val in section, replacing the key or adding it (and the section). */
long WritePrivateProfileString(const char *section, const char *key, const char *val, const char *path)
{
    char *text = read_all(path), *line, *next;
    FILE *f;
    int in_section = 0, done = 0;
    size_t klen = strlen(key);
    f = fopen(path, "wb");
    if (!f) { free(text); return 0; }
    for (line = text; line && *line; line = next) {
        char *l = line;
        next = strchr(line, '\n');
        if (next) *next++ = '\0';
        while (isspace((unsigned char)*l)) l++;
        if (*l == '[') {
            if (in_section && !done) { fprintf(f, "%s=%s\n", key, val); done = 1; }
            in_section = strncasecmp(l + 1, section, strlen(section)) == 0 && l[1 + strlen(section)] == ']';
        } else if (in_section && !done && strncasecmp(l, key, klen) == 0
                   && (l[klen] == '=' || isspace((unsigned char)l[klen]))) {
            fprintf(f, "%s=%s\n", key, val);
            done = 1;
            continue;
        }
        fprintf(f, "%s\n", line);
    }
    if (!done) {
        if (!in_section) fprintf(f, "[%s]\n", section);
        fprintf(f, "%s=%s\n", key, val);
    }
    fclose(f);
    free(text);
    return 1;
}
