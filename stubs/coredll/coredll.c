/* Stand-in for the device's coredll.dll power API, built into libcoredll.so beside the program,
   where Mono finds it for DllImport("coredll.dll"). It only says that it was called. */
#include <stdio.h>

void SystemIdleTimerReset(void)
{
    fprintf(stderr, "coredll: SystemIdleTimerReset\n");
}
