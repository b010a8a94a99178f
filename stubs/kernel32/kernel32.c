/*
 * Stand-in for the Windows library kernel32: GetPrivateProfileStringW, the INI file reader that
 * IxmeLix5's clsInifile calls through DllImport("kernel32"). Mono looks for "kernel32" as
 * libkernel32.so beside the calling assembly.
 *
 * clsInifile marshals every string as VBByRefStr; Mono passes such a string as a UTF-8 buffer
 * (whatever the CharSet) and reads the buffer back into the string after the call, so this
 * function takes and writes UTF-8. Sizes count bytes here.
 *
 * As on Windows: section and key names match without regard to case; blanks around names and
 * values are dropped; a value inside matching double or single quotes loses them; lines starting
 * with ';' are comments; a key that is not found gives the default (trailing blanks removed); the
 * copy is cut to nSize - 1 and always ends with a NUL; the return value is the length copied.
 * Backslashes in the file name are read as '/'. The file may be UTF-8 (with or without BOM),
 * UTF-16LE with BOM, or an 8-bit code page, which is read as Latin-1.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

static char *read_file(const char *name)
{
    char *path = strdup(name);
    for (char *p = path; *p; p++)
        if (*p == '\\')
            *p = '/';
    FILE *f = fopen(path, "rb");
    free(path);
    if (!f)
        return NULL;
    size_t cap = 4096, len = 0;
    unsigned char *raw = malloc(cap);
    size_t n;
    while ((n = fread(raw + len, 1, cap - len, f)) > 0) {
        len += n;
        if (len == cap)
            raw = realloc(raw, cap *= 2);
    }
    fclose(f);

    /* Everything is turned into UTF-8 text, at most 3 bytes for each input unit. */
    char *text = malloc(len * 3 + 1);
    size_t out = 0;
    if (len >= 2 && raw[0] == 0xFF && raw[1] == 0xFE) {
        for (size_t i = 2; i + 1 < len; i += 2) {
            unsigned c = raw[i] | (raw[i + 1] << 8);
            if (c < 0x80) {
                text[out++] = (char)c;
            } else if (c < 0x800) {
                text[out++] = (char)(0xC0 | (c >> 6));
                text[out++] = (char)(0x80 | (c & 0x3F));
            } else {
                text[out++] = (char)(0xE0 | (c >> 12));
                text[out++] = (char)(0x80 | ((c >> 6) & 0x3F));
                text[out++] = (char)(0x80 | (c & 0x3F));
            }
        }
    } else {
        size_t start = (len >= 3 && raw[0] == 0xEF && raw[1] == 0xBB && raw[2] == 0xBF) ? 3 : 0;
        int utf8 = 1;
        for (size_t i = start; i < len && utf8; i++) {
            if (raw[i] < 0x80)
                continue;
            int follow = (raw[i] & 0xE0) == 0xC0 ? 1 : (raw[i] & 0xF0) == 0xE0 ? 2 : (raw[i] & 0xF8) == 0xF0 ? 3 : -1;
            if (follow < 0 || i + follow >= len) {
                utf8 = 0;
                break;
            }
            for (int k = 1; k <= follow; k++)
                if ((raw[i + k] & 0xC0) != 0x80)
                    utf8 = 0;
            i += follow;
        }
        for (size_t i = start; i < len; i++) {
            if (utf8 || raw[i] < 0x80) {
                text[out++] = (char)raw[i];
            } else {
                text[out++] = (char)(0xC0 | (raw[i] >> 6));
                text[out++] = (char)(0x80 | (raw[i] & 0x3F));
            }
        }
    }
    text[out] = 0;
    free(raw);
    return text;
}

static char *trim(char *s)
{
    while (*s == ' ' || *s == '\t')
        s++;
    size_t n = strlen(s);
    while (n > 0 && (s[n - 1] == ' ' || s[n - 1] == '\t' || s[n - 1] == '\r'))
        s[--n] = 0;
    return s;
}

/* Copies src into dst of size bytes, not splitting a UTF-8 sequence; returns the bytes copied. */
static int copy_out(char *dst, int size, const char *src)
{
    if (!dst || size <= 0)
        return 0;
    size_t n = strlen(src);
    if (n > (size_t)(size - 1)) {
        n = size - 1;
        while (n > 0 && ((unsigned char)src[n] & 0xC0) == 0x80)
            n--;
    }
    memcpy(dst, src, n);
    dst[n] = 0;
    return (int)n;
}

int GetPrivateProfileStringW(const char *app, const char *key, const char *def, char *ret, int size, const char *file)
{
    char *defcopy = strdup(def ? def : "");
    size_t dn = strlen(defcopy);
    while (dn > 0 && defcopy[dn - 1] == ' ')
        defcopy[--dn] = 0;

    char *text = (app && key && file) ? read_file(file) : NULL;
    int result = -1;
    if (text) {
        int insection = 0;
        for (char *line = strtok(text, "\n"); line && result < 0; line = strtok(NULL, "\n")) {
            char *l = trim(line);
            if (*l == 0 || *l == ';')
                continue;
            if (*l == '[') {
                char *end = strchr(l, ']');
                if (end) {
                    *end = 0;
                    insection = strcasecmp(trim(l + 1), app) == 0;
                }
                continue;
            }
            char *eq = strchr(l, '=');
            if (!insection || !eq)
                continue;
            *eq = 0;
            if (strcasecmp(trim(l), key) != 0)
                continue;
            char *value = trim(eq + 1);
            size_t vn = strlen(value);
            if (vn >= 2 && (value[0] == '"' || value[0] == '\'') && value[vn - 1] == value[0]) {
                value[vn - 1] = 0;
                value++;
            }
            result = copy_out(ret, size, value);
        }
        free(text);
    }
    if (result < 0)
        result = copy_out(ret, size, defcopy);
    free(defcopy);
    return result;
}

/*
 * GetLastError, which 058's TreeViewCB reads for its trace message when a tree view message is not
 * carried out: no function of these stand-ins records a Win32 error code, so the last error is
 * always ERROR_SUCCESS (0).
 */
int GetLastError(void)
{
    return 0;
}
