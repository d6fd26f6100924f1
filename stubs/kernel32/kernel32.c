/* Stands in for Windows' kernel32 under Mono on Linux: only the three INI calls that
   CommonLibrary's CommonApi imports, working on the INI file that the caller names.
   Built into libkernel32.so by CommonLibrary/CommonLibrary.csproj. */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* Whether s[0..len), spaces around it and case aside, is name. */
static int same_name(const char *s, size_t len, const char *name)
{
    while (len && isspace((unsigned char)*s)) { s++; len--; }
    while (len && isspace((unsigned char)s[len - 1])) len--;
    return len == strlen(name) && strncasecmp(s, name, len) == 0;
}

/* Whether a "[name]" line names section. */
static int is_section(const char *line, const char *section)
{
    const char *end = strchr(line, ']');
    return end && same_name(line + 1, end - line - 1, section);
}

/* The value of a "key=value" line whose key is key, else NULL. */
static char *value_of(char *line, const char *key)
{
    char *eq = strchr(line, '=');
    return eq && same_name(line, eq - line, key) ? eq + 1 : NULL;
}

/* The whole file as one string, or NULL when it can't be opened. */
static char *read_all(const char *file)
{
    FILE *f = fopen(file, "rb");
    char *text;
    long n;
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    n = ftell(f);
    rewind(f);
    text = malloc(n + 1);
    text[fread(text, 1, n, f)] = 0;
    fclose(f);
    return text;
}

/* Copies s[0..len), cut to fit, into out of size n; returns the characters copied. */
static int copy_out(const char *s, size_t len, char *out, size_t n)
{
    if (len >= n) len = n - 1;
    memcpy(out, s, len);
    out[len] = 0;
    return (int)len;
}

/* Copies key's value under [section] into out of size n; returns its length, or -1 when missing. */
static int find_value(const char *section, const char *key, char *out, size_t n, const char *file)
{
    char *text = read_all(file), *line, *next, *val;
    size_t len;
    int in = 0, found = -1;
    for (line = text; line && found < 0; line = next) {
        if ((next = strchr(line, '\n'))) *next++ = 0;
        if (line[0] == '[') in = is_section(line, section);
        else if (in && (val = value_of(line, key))) {
            while (isspace((unsigned char)*val)) val++;
            for (len = strlen(val); len && isspace((unsigned char)val[len - 1]); len--);
            found = copy_out(val, len, out, n);
        }
    }
    free(text);
    return found;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *buf, int size, const char *file)
{
    int len;
    if (size <= 0) return 0;
    len = find_value(section, key, buf, size, file);
    if (len < 0) {
        if (!def) def = "";
        len = copy_out(def, strlen(def), buf, size);
    }
    return len;
}

int GetPrivateProfileInt(const char *section, const char *key, int def, const char *file)
{
    char buf[64];
    return find_value(section, key, buf, sizeof buf, file) < 0 ? def : (int)strtol(buf, NULL, 10);
}

/* Writes key=value under [section], adding the file, the section or the key when missing
   and keeping every other line; returns non-zero on success. */
int WritePrivateProfileString(const char *section, const char *key, const char *val, const char *file)
{
    char *text = read_all(file), *line, *next;
    int in = 0, seen = 0, done = 0;
    FILE *f = fopen(file, "w");
    if (!f) { free(text); return 0; }
    for (line = text; line; line = next) {
        if ((next = strchr(line, '\n'))) *next++ = 0;
        if (line[0] == '[') {
            if (in && !done) done = fprintf(f, "%s=%s\n", key, val);
            in = is_section(line, section);
            seen |= in;
        } else if (in && !done && value_of(line, key)) {
            done = fprintf(f, "%s=%s\n", key, val);
            continue;
        }
        if (next || *line) fprintf(f, "%s\n", line);
    }
    if (!done) {
        if (!seen) fprintf(f, "[%s]\n", section);
        fprintf(f, "%s=%s\n", key, val);
    }
    free(text);
    return fclose(f) == 0;
}
