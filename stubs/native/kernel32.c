// Stand-in for kernel32.dll on Linux (libkernel32.so): GetShortPathName and LoadLibrary as Win32.Kernel P/Invokes them.
#include <string.h>

/* There are no 8.3 names here: the short form of a path is the path itself. Returns the length
   copied, or the buffer size needed (with the terminating NUL) when cch is too small, as the
   Win32 call does. Strings are ANSI char* (UTF-8 under Mono), matching CharSet.Ansi. */
int GetShortPathName(const char *longPath, char *shortPath, int cch)
{
    int len;
    if (longPath == NULL)
        return 0;
    len = (int)strlen(longPath);
    if (shortPath == NULL || len + 1 > cch)
        return len + 1;
    memcpy(shortPath, longPath, len + 1);
    return len;
}

/* The libraries loaded by name (SciLexer.dll) have their work done by the other stand-ins, so
   loading hands back a handle that is not null. */
static int library_handle;

void *LoadLibrary(const char *fileName)
{
    return fileName != NULL ? (void *)&library_handle : NULL;
}
