/* Stand-in for Windows' user32.dll: the few entry points the WinForms code
   P/Invokes; here they do nothing (scrolling is left to Mono's controls). */
#include <stdint.h>
int SetScrollPos(void *hWnd, int nBar, int nPos, int bRedraw) { return 0; }
intptr_t SendMessage(void *hWnd, int msg, intptr_t wParam, intptr_t lParam) { return 0; }
int GetScrollPos(void *hWnd, int nBar) { return 0; }
int DestroyIcon(void *hIcon) { return 1; }
