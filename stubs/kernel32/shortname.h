/*
 * Stand-in helper for Windows 8.3 short file names, shared by stubs/kernel32 (GetShortPathName)
 * and stubs/odbc (the text driver, which is handed such names). A name that already fits 8.3 is
 * its own short name; any other gets BASE~N.EXT (upper case, first 6 and 3 usable characters,
 * N counting the names in the same folder that give the same stem, in byte order).
 * Paths in Windows form (backslashes) are read as "/" paths.
 */
#include <ctype.h>
#include <dirent.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

static int sn_bad(unsigned char c)
{
	return c <= ' ' || c >= 0x7f || strchr("\"*+,/:;<=>?[\\]|", c) != NULL;
}

static int sn_fits83(const char *n)
{
	const char *dot = strchr(n, '.');
	size_t base = dot ? (size_t)(dot - n) : strlen(n);
	if (base == 0 || base > 8 || (dot && (strchr(dot + 1, '.') || strlen(dot + 1) > 3)))
		return 0;
	for (; *n; n++)
		if (*n != '.' && sn_bad((unsigned char)*n))
			return 0;
	return 1;
}

/* Upper-cased usable characters of s[0..len), spaces and dots dropped, others as '_'. */
static void sn_part(const char *s, size_t len, char *out, size_t max)
{
	size_t k = 0;
	for (size_t i = 0; i < len && k < max; i++) {
		unsigned char c = (unsigned char)s[i];
		if (c == ' ' || c == '.')
			continue;
		out[k++] = sn_bad(c) ? '_' : (char)toupper(c);
	}
	out[k] = 0;
}

static void sn_stem(const char *n, char *base, char *ext)
{
	const char *dot = strrchr(n, '.');
	if (dot == n)
		dot = NULL;
	sn_part(n, dot ? (size_t)(dot - n) : strlen(n), base, 6);
	sn_part(dot ? dot + 1 : "", dot ? strlen(dot + 1) : 0, ext, 3);
}

/* The 8.3 name of the entry name in folder dir (out holds at least 16 bytes). */
static void sn_alias(const char *dir, const char *name, char *out)
{
	char base[8], ext[4], b2[8], e2[4], tail[12];
	int rank = 1;
	if (sn_fits83(name) || !strcmp(name, ".") || !strcmp(name, "..")) {
		strcpy(out, name);
		return;
	}
	sn_stem(name, base, ext);
	DIR *d = opendir(dir);
	struct dirent *e;
	while (d && (e = readdir(d)) != NULL) {
		if (sn_fits83(e->d_name) || strcmp(e->d_name, name) >= 0)
			continue;
		sn_stem(e->d_name, b2, e2);
		if (!strcmp(base, b2) && !strcmp(ext, e2))
			rank++;
	}
	if (d)
		closedir(d);
	snprintf(tail, sizeof tail, "~%d", rank);
	base[8 - strlen(tail) < strlen(base) ? 8 - strlen(tail) : strlen(base)] = 0;
	sprintf(out, "%s%s%s%s", base, tail, *ext ? "." : "", ext);
}

/* Real path (with "/") of path, whose parts may be in Windows form, other case or 8.3 names. */
static int sn_resolve(const char *path, char *out, size_t size)
{
	char buf[4096], *part, *save = NULL;
	struct stat st;
	size_t i;
	for (i = 0; path[i] && i < sizeof buf - 1; i++)
		buf[i] = path[i] == '\\' ? '/' : path[i];
	buf[i] = 0;
	snprintf(out, size, "%s", buf[0] == '/' ? "/" : "");
	for (part = strtok_r(buf, "/", &save); part; part = strtok_r(NULL, "/", &save)) {
		const char *dir = *out ? out : ".";
		char cand[4096 + 256], alias[16], found[256] = "";
		snprintf(cand, sizeof cand, "%s%s", out, part);
		if (stat(cand, &st) == 0) {
			snprintf(found, sizeof found, "%s", part);
		} else {
			DIR *d = opendir(dir);
			struct dirent *e;
			while (d && !*found && (e = readdir(d)) != NULL) {
				sn_alias(dir, e->d_name, alias);
				if (!strcasecmp(e->d_name, part) || !strcasecmp(alias, part))
					snprintf(found, sizeof found, "%s", e->d_name);
			}
			if (d)
				closedir(d);
			if (!*found)
				return 0;
		}
		if (strlen(out) + strlen(found) + 2 > size)
			return 0;
		strcat(strcat(out, found), "/");
	}
	i = strlen(out);
	if (i > 1 && out[i - 1] == '/')
		out[i - 1] = 0;
	return stat(*out ? out : ".", &st) == 0;
}
