/*
 * Stand-in for the two profile (ini file) functions of Windows' kernel32 that TestGalriNex's
 * Form1.IniFile calls; not kernel32 itself. Built as libkernel32.so beside TestGalriNex.exe, where
 * Mono finds DllImport("kernel32"). Sections and keys match without regard to case, as on Windows,
 * and '\' in a path is a separator.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* Turns file into path and returns the file's text, or NULL when it cannot be read. */
static char *load(const char *file, char *path, size_t size)
{
	size_t i;
	for (i = 0; file[i] && i < size - 1; i++)
		path[i] = file[i] == '\\' ? '/' : file[i];
	path[i] = 0;
	FILE *f = fopen(path, "rb");
	if (!f)
		return NULL;
	fseek(f, 0, SEEK_END);
	long n = ftell(f);
	rewind(f);
	char *text = malloc(n + 1);
	text[fread(text, 1, n, f)] = 0;
	fclose(f);
	return text;
}

/* Moves *a and *b inside the blanks around the text between them. */
static void trim(const char **a, const char **b)
{
	while (*a < *b && isspace((unsigned char)**a))
		(*a)++;
	while (*b > *a && isspace((unsigned char)(*b)[-1]))
		(*b)--;
}

/* Whether a..b, without its outer blanks, is name. */
static int same(const char *a, const char *b, const char *name)
{
	trim(&a, &b);
	return (size_t)(b - a) == strlen(name) && strncasecmp(a, name, b - a) == 0;
}

/*
 * Returns the start of key's line in [section] and sets *eol past its end; or NULL, with *send
 * past the section's last line that is not blank (NULL when the section is absent).
 */
static const char *find(const char *text, const char *section, const char *key, const char **eol, const char **send)
{
	int in = 0;
	*send = NULL;
	for (const char *p = text; *p; p = *eol) {
		const char *nl = strchr(p, '\n'), *s = p;
		*eol = nl ? nl + 1 : p + strlen(p);
		while (s < *eol && isspace((unsigned char)*s))
			s++;
		if (s == *eol)
			continue;
		if (*s == '[') {
			const char *close = memchr(s, ']', *eol - s);
			in = close && same(s + 1, close, section);
			if (in)
				*send = *eol;
			continue;
		}
		if (!in)
			continue;
		*send = *eol;
		const char *eq = memchr(s, '=', *eol - s);
		if (eq && same(s, eq, key))
			return p;
	}
	return NULL;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *buf, int size, const char *file)
{
	char path[4096];
	char *text = load(file, path, sizeof path);
	const char *eol, *send, *value = def ? def : "", *end = value + strlen(value);
	const char *line = text ? find(text, section, key, &eol, &send) : NULL;
	if (line) {
		value = (const char *)memchr(line, '=', eol - line) + 1;
		end = eol;
		trim(&value, &end);
	}
	int n = 0;
	if (size > 0) {
		n = end - value < size - 1 ? end - value : size - 1;
		memcpy(buf, value, n);
		buf[n] = 0;
	}
	free(text);
	return n;
}

long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
	char path[4096];
	char *text = load(file, path, sizeof path);
	if (!text)
		text = calloc(1, 1);
	const char *eol, *send, *line = find(text, section, key, &eol, &send);
	FILE *f = fopen(path, "w");
	if (!f) {
		free(text);
		return 0;
	}
	if (line)
		fprintf(f, "%.*s%s=%s\n%s", (int)(line - text), text, key, value, eol);
	else if (send)
		fprintf(f, "%.*s%s%s=%s\n%s", (int)(send - text), text, send[-1] == '\n' ? "" : "\n", key, value, send);
	else
		fprintf(f, "%s%s[%s]\n%s=%s\n", text, *text && text[strlen(text) - 1] != '\n' ? "\n" : "", section, key, value);
	long ok = fclose(f) == 0;
	free(text);
	return ok;
}
