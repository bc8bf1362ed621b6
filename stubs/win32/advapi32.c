/* STAND-IN (not part of CysaZo): the advapi32 calls with which CysaZo switches the
 * SeTimeZonePrivilege of its process token, for Linux (see kernel32.c). Each call is recorded
 * in CYSAZO_STUB_LOG and reported as done; nothing on this machine changes. */
#include <stdio.h>
#include <stdlib.h>
#include <stdint.h>

typedef struct { uint32_t LowPart; int32_t HighPart; } LUID;
typedef struct { int32_t PrivilegeCount; LUID Luid; int32_t Attributes; } TOKEN_PRIVILEGES;

static FILE *open_log(void)
{
    const char *path = getenv("CYSAZO_STUB_LOG");
    return fopen(path && *path ? path : "/tmp/cysazo-stubs.log", "a");
}

static void log_line(const char *text, int value)
{
    FILE *f = open_log();
    if (f) {
        fprintf(f, "advapi32 %s %d\n", text, value);
        fclose(f);
    }
}

int OpenProcessToken(void *process, int access, void **token)
{
    (void)process;
    *token = (void *)(intptr_t)1;
    log_line("OpenProcessToken access", access);
    return 1;
}

/* privilege names are given as UTF-16; every name gets the same local id */
int LookupPrivilegeValue(const uint16_t *system, const uint16_t *name, LUID *luid)
{
    char n[64];
    int i;
    (void)system;
    for (i = 0; i < 63 && name[i]; i++)
        n[i] = name[i] < 128 ? (char)name[i] : '?';
    n[i] = 0;
    luid->LowPart = 34;
    luid->HighPart = 0;
    {
        FILE *f = open_log();
        if (f) {
            fprintf(f, "advapi32 LookupPrivilegeValue %s\n", n);
            fclose(f);
        }
    }
    return 1;
}

int AdjustTokenPrivileges(void *token, int disableAll, const TOKEN_PRIVILEGES *state, int len, void *prev, void *retLen)
{
    (void)token; (void)disableAll; (void)len; (void)prev; (void)retLen;
    log_line("AdjustTokenPrivileges attributes", state->Attributes);
    return 1;
}

int LookupPrivilegeValueW(const uint16_t *system, const uint16_t *name, LUID *luid)
{
    return LookupPrivilegeValue(system, name, luid);
}
