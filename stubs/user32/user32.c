/* Stand-in for user32.dll, the Windows API that PrintForm.ActivateWindow calls (no Windows here):
 * a native libuser32.so with those entry points. There is no foreground window to take from
 * another program, so each call answers as for a window that is already in front. */
#include <stdint.h>

static intptr_t foreground;

intptr_t GetForegroundWindow(void) { return foreground; }

intptr_t GetWindowThreadProcessId(intptr_t hWnd, intptr_t processId) { return 1; }

intptr_t AttachThreadInput(intptr_t idAttach, intptr_t idAttachTo, int fAttach) { return 1; }

int SetForegroundWindow(intptr_t hWnd) { foreground = hWnd; return 1; }

int IsIconic(intptr_t hWnd) { return 0; }

int ShowWindowAsync(intptr_t hWnd, int nCmdShow) { return 1; }
