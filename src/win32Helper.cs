using System;
using System.Collections;
using System.Runtime.InteropServices;

/// <summary>
/// Window lookups over user32 for Module1.FindVisibleMenuWindow.
/// </summary>
internal static class win32Helper
{
    private delegate bool EnumThreadWindowsProc(IntPtr hwnd, IntPtr lParam);

    [DllImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool EnumThreadWindows(int threadId, EnumThreadWindowsProc callback, IntPtr lParam);

    /// <summary>
    /// The handles (IntPtr) of the top-level windows of the calling thread, menus and drop-downs
    /// included. Where user32 has no EnumThreadWindows (the Mono stand-in of stubs/user32.c) the
    /// list is empty.
    /// </summary>
    internal static ArrayList GetWindowsIntPtr()
    {
        ArrayList windows = new ArrayList();
        try
        {
#pragma warning disable 618
            int threadId = AppDomain.GetCurrentThreadId();
#pragma warning restore 618
            EnumThreadWindows(threadId, (hwnd, lParam) =>
            {
                windows.Add(hwnd);
                return true;
            }, IntPtr.Zero);
        }
        catch (EntryPointNotFoundException)
        {
        }
        catch (DllNotFoundException)
        {
        }
        return windows;
    }
}
