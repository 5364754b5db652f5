/* Stand-in for the ImageGlue native engine (ImageGlue9-64.dll), a renderer that can't be had: built with gcc
   into the library the DllImports name, so the library's calls reach an engine. It holds only the settings
   entry points the jobs reach: licences are always refused, and the preference store is empty. Entry points
   that are not here raise EntryPointNotFoundException (the library reports version 0 for a missing
   NSettings_get_Version). */
#include <stdint.h>

#define EXPORT __attribute__((visibility("default")))
typedef uint16_t wchar16; /* strings cross as UTF-16 (CharSet.Unicode) */
typedef int BOOL;          /* bool crosses as a 4-byte BOOL */

EXPORT BOOL NSettings_InstallLicense(void *settings, const wchar16 *license, BOOL allUsers) { return 0; }

EXPORT BOOL NSettings_InstallTrialLicense(void *settings, const wchar16 *license) { return 0; }

/* No preference is stored: every name answers the default the caller passed (none: a null string). */
EXPORT wchar16 *NSettings_GetPrefString(void *settings, const wchar16 *name, const wchar16 *value) { return 0; }
