/*
 * Stand-in for Windows kernel32's GetShortPathName, the only kernel32 call of the ROC_ETIP
 * driver (NativeMethods.GetShortPathName, used by the CSV import). Built as libkernel32.so, which
 * Mono loads for DllImport("kernel32") / ("kernel32.dll"). Strings are char* in UTF-8, as Mono
 * marshals string and StringBuilder for CharSet Ansi, Auto or none.
 * Gives the 8.3 form of an existing path, made absolute, in Windows form: "/tmp/Tag List.csv" ->
 * "\tmp\TAGLIS~1.CSV". Returns its length, the size needed (with the terminator) when the buffer
 * is too small, or 0 when the path does not exist.
 */
#include <stdint.h>
#include <stdlib.h>
#include "shortname.h"

uint32_t GetShortPathName(const char *longPath, char *shortPath, uint32_t size)
{
	char real[PATH_MAX], full[PATH_MAX], res[PATH_MAX] = "", alias[16], *part, *save = NULL;
	if (!longPath || !sn_resolve(longPath, real, sizeof real) || !realpath(real, full))
		return 0;
	char dir[PATH_MAX] = "/";
	for (part = strtok_r(full, "/", &save); part; part = strtok_r(NULL, "/", &save)) {
		sn_alias(dir, part, alias);
		strcat(res, "\\");
		strcat(res, alias);
		if (strcmp(dir, "/"))
			strcat(dir, "/");
		strcat(dir, part);
	}
	if (strlen(res) + 1 > size)
		return (uint32_t)strlen(res) + 1;
	strcpy(shortPath, res);
	return (uint32_t)strlen(res);
}
