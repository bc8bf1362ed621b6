/* STAND-IN (not part of CysaZo): the kernel32 calls CysaZo makes to set the clock and the time
 * zone, for Linux. Mono sends them here through the <dllmap> of CysaZo.exe.config. Each call is
 * recorded as one line in the file named by CYSAZO_STUB_LOG (default /tmp/cysazo-stubs.log) and
 * reported as done; this machine's clock and zone stay as they are. */
#include <stdio.h>
#include <stdlib.h>
#include <stdint.h>

typedef struct {
    int16_t year, month, dayOfWeek, day, hour, minute, second, milliseconds;
} SYSTEMTIME;

typedef struct {
    int32_t Bias;
    uint16_t StandardName[32];
    SYSTEMTIME StandardDate;
    int32_t StandardBias;
    uint16_t DaylightName[32];
    SYSTEMTIME DaylightDate;
    int32_t DaylightBias;
} TIME_ZONE_INFORMATION;

typedef struct {
    TIME_ZONE_INFORMATION tzi;
    uint16_t TimeZoneKeyName[128];
    uint8_t DynamicDaylightTimeDisabled;
} DYNAMIC_TIME_ZONE_INFORMATION;

static FILE *open_log(void)
{
    const char *path = getenv("CYSAZO_STUB_LOG");
    return fopen(path && *path ? path : "/tmp/cysazo-stubs.log", "a");
}

/* UTF-16 (Latin-1 range) to UTF-8, for the log; out holds 2 * n + 1 bytes */
static void narrow(const uint16_t *w, int n, char *out)
{
    int i;
    for (i = 0; i < n && w[i]; i++) {
        if (w[i] < 128) {
            *out++ = (char)w[i];
        } else if (w[i] < 256) {
            *out++ = (char)(0xC0 | (w[i] >> 6));
            *out++ = (char)(0x80 | (w[i] & 0x3F));
        } else {
            *out++ = '?';
        }
    }
    *out = 0;
}

int SetLocalTime(const SYSTEMTIME *t)
{
    FILE *f = open_log();
    if (f) {
        fprintf(f, "kernel32 SetLocalTime %02d.%02d.%04d %02d:%02d:%02d.%03d\n", t->day, t->month, t->year,
                t->hour, t->minute, t->second, t->milliseconds);
        fclose(f);
    }
    return 1;
}

static void log_tzi(const char *call, const TIME_ZONE_INFORMATION *z, const uint16_t *key)
{
    char std[65], dlt[65], k[257] = "";
    FILE *f = open_log();
    narrow(z->StandardName, 32, std);
    narrow(z->DaylightName, 32, dlt);
    if (key)
        narrow(key, 128, k);
    if (f) {
        /* the change dates as yearly rules: month, week (5 = last), weekday (0 = Sunday), time */
        fprintf(f, "kernel32 %s Bias=%d Std=\"%s\" Dlt=\"%s\" StdBias=%d DltBias=%d StdDate=M%d.%d.%d/%02d:%02d "
                "DltDate=M%d.%d.%d/%02d:%02d Key=\"%s\"\n", call, z->Bias, std, dlt, z->StandardBias, z->DaylightBias,
                z->StandardDate.month, z->StandardDate.day, z->StandardDate.dayOfWeek, z->StandardDate.hour,
                z->StandardDate.minute, z->DaylightDate.month, z->DaylightDate.day, z->DaylightDate.dayOfWeek,
                z->DaylightDate.hour, z->DaylightDate.minute, k);
        fclose(f);
    }
}

int SetTimeZoneInformation(const TIME_ZONE_INFORMATION *z)
{
    log_tzi("SetTimeZoneInformation", z, NULL);
    return 1;
}

int SetDynamicTimeZoneInformation(const DYNAMIC_TIME_ZONE_INFORMATION *z)
{
    log_tzi("SetDynamicTimeZoneInformation", &z->tzi, z->TimeZoneKeyName);
    return 1;
}

/* the pseudo handle of the own process, as on Windows */
void *GetCurrentProcess(void)
{
    return (void *)(intptr_t)-1;
}

int CloseHandle(void *h)
{
    (void)h;
    return 1;
}
