/* Заменитель диспетчера служб Windows (SetServiceStatus из advapi32.dll): сообщает состояние, переданное службой. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

typedef struct
{
    uint32_t dwServiceType;
    uint32_t dwCurrentState;
    uint32_t dwControlsAccepted;
    uint32_t dwWin32ExitCode;
    uint32_t dwServiceSpecificExitCode;
    uint32_t dwCheckPoint;
    uint32_t dwWaitHint;
} SERVICE_STATUS;

static const char *state_name(uint32_t state)
{
    static const char *names[] = { "?", "SERVICE_STOPPED", "SERVICE_START_PENDING", "SERVICE_STOP_PENDING",
                                   "SERVICE_RUNNING", "SERVICE_CONTINUE_PENDING", "SERVICE_PAUSE_PENDING", "SERVICE_PAUSED" };
    return state < 8 ? names[state] : names[0];
}

/* Состояние пишется в файл из ASM_SCM_STATUS_FILE (дописывается), иначе в stderr. */
int SetServiceStatus(void *handle, const SERVICE_STATUS *status)
{
    const char *path = getenv("ASM_SCM_STATUS_FILE");
    FILE *out = path != NULL && *path != '\0' ? fopen(path, "a") : stderr;
    if (out == NULL || status == NULL)
    {
        return 0;
    }
    fprintf(out, "SetServiceStatus %s exit=%u wait=%u\n", state_name(status->dwCurrentState),
            status->dwWin32ExitCode, status->dwWaitHint);
    if (out != stderr)
    {
        fclose(out);
    }
    else
    {
        fflush(out);
    }
    return 1;
}
