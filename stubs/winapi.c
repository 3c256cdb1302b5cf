/* Stand-in for the Win32 calls that the installer and the service make (user32.dll,
 * advapi32.dll, kernel32.dll). There is no Windows here, so each prints what was asked.
 * stubs/env.sh builds it and maps it for Mono through the MONO_CONFIG file. */
#include <stdio.h>

struct TokPriv1Luid { int Count; long long Luid; int Attr; } __attribute__((packed));

void *GetCurrentProcess(void)
{
    return (void *)-1;
}

int OpenProcessToken(void *process, int access, void **token)
{
    printf("OpenProcessToken(access 0x%x)\n", access);
    *token = process;
    return 1;
}

int LookupPrivilegeValue(const char *host, const char *name, long long *luid)
{
    printf("LookupPrivilegeValue(%s)\n", name);
    *luid = 1;
    return 1;
}

int AdjustTokenPrivileges(void *token, int disableAll, struct TokPriv1Luid *state, int length, void *previous, void *returnLength)
{
    printf("AdjustTokenPrivileges(count %d, luid %lld, attributes 0x%x)\n", state->Count, state->Luid, state->Attr);
    return 1;
}

int ExitWindowsEx(int flags, int reason)
{
    printf("ExitWindowsEx(flags 0x%x, reason %d): the system would %s now\n", flags, reason, (flags & 2) ? "restart" : "shut down");
    fflush(stdout);
    return 1;
}

/* en-US: the language of the neutral resources. */
int GetUserDefaultLCID(void)
{
    return 0x0409;
}
