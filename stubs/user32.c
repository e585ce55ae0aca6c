/* Stand-in for user32.dll under Mono on Linux: the user32 entry points that VelneBex calls on a
 * job path, and nothing else. src/VelneBex.csproj builds it with gcc into libuser32stub.so, and
 * Mono finds it through the dllmap in stubs/VelneBex.dll.config.
 *
 * Mono's System.Windows.Forms controls do not take Win32 messages sent this way, so a message is
 * answered as Windows answers it, without acting on the control.
 *   SendMessage(EM_SETTABSTOPS), from MatrixViewForm: TRUE when the tab stops are valid (no count,
 *   or a positive count with an array), FALSE otherwise. Any other message answers 0.
 *   WindowFromPoint, from ContextMenuWheelHandler: the deepest X window under the screen point on
 *   the display that Mono's X11 driver uses ($DISPLAY); Mono's window handles are X window ids.
 */
#include <X11/Xlib.h>

#define EM_SETTABSTOPS 0x00CB

int SendMessage(void *hwnd, unsigned int msg, int wParam, int *lParam)
{
    if (msg == EM_SETTABSTOPS)
        return hwnd != 0 && (wParam == 0 || (wParam > 0 && lParam != 0));
    return 0;
}

typedef struct { int x, y; } POINT;

void *WindowFromPoint(POINT point)
{
    Display *display = XOpenDisplay(0);
    Window root, from, child, found = 0;
    int x, y;
    if (display == 0)
        return 0;
    root = from = DefaultRootWindow(display);
    while (XTranslateCoordinates(display, root, from, point.x, point.y, &x, &y, &child) && child != 0)
        from = found = child;
    XCloseDisplay(display);
    return (void *)found;
}
