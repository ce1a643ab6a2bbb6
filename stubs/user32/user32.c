/*
 * Stand-in for the two USER32.DLL entry points the program imports (Win32ApiHelper.cs),
 * SendMessage and SendMessageW, which Mono's own USER32 support library lacks. Under Mono a
 * list view has no native header control, so every message is answered as Windows answers a
 * window that does not handle it: 0. VelteLor.exe.config maps USER32.DLL here (dllmap).
 */
#include <stdint.h>

intptr_t SendMessageW(void *hwnd, int32_t msg, intptr_t wParam, intptr_t lParam)
{
    (void)hwnd; (void)msg; (void)wParam; (void)lParam;
    return 0;
}

intptr_t SendMessage(void *hwnd, int32_t msg, intptr_t wParam, intptr_t lParam)
{
    return SendMessageW(hwnd, msg, wParam, lParam);
}
