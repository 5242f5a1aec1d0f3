/* Stand-in for Windows' User32.DLL, which this machine lacks; not the real one. A window is a file
 * named by its title in the folder that the environment variable USER32_WINDOWS names.
 * FindWindow gives a handle above 0 when that file exists, else 0; SendMessage with WM_COPYDATA
 * appends the line "<dwData> <cbData> <lpData>" to the window's file, and does nothing for 0. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

#define WM_COPYDATA 0x4A
#define MAX_WINDOWS 64

typedef struct
{
    intptr_t dwData;
    int cbData;
    const char *lpData;
} COPYDATASTRUCT;

static char windows[MAX_WINDOWS][4096];
static int windowCount;

int FindWindow(const char *lpClassName, const char *lpWindowName)
{
    const char *folder = getenv("USER32_WINDOWS");
    if (folder == NULL || lpWindowName == NULL || windowCount == MAX_WINDOWS)
    {
        return 0;
    }
    snprintf(windows[windowCount], sizeof windows[windowCount], "%s/%s", folder, lpWindowName);
    if (access(windows[windowCount], F_OK) != 0)
    {
        return 0;
    }
    return ++windowCount;
}

int SendMessage(int hWnd, int Msg, int wParam, COPYDATASTRUCT *lParam)
{
    if (hWnd <= 0 || hWnd > windowCount || Msg != WM_COPYDATA)
    {
        return 0;
    }
    FILE *window = fopen(windows[hWnd - 1], "a");
    if (window == NULL)
    {
        return 0;
    }
    fprintf(window, "%ld %d %s\n", (long)lParam->dwData, lParam->cbData, lParam->lpData);
    fclose(window);
    return 1;
}
