using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection.Emit;
using MelsaRen;

namespace VelneBex
{
   partial class Win32Hook       // A hook on Windows internal window callback
   {
      /// <summary>
      /// Signature of the managed event raised for each window message seen by the hook.
      /// </summary>
      public delegate void CallWndProcEvent(IntPtr hwnd, uint msg, Int32 wParam, Int32 lParam);
      public static event Win32Hook.CallWndProcEvent OnCallWndProc;
      
      // Internal hook to catch messages
      private delegate IntPtr HOOKPROC(Int32 nCode, IntPtr wParam, IntPtr lParam);

      /// <summary>
      /// Hook type that sees messages before the window procedure gets them.
      /// </summary>
      private const UInt32 WH_CALLWNDPROC = 4;

      // the System window HOOK procedure
      private static HOOKPROC hookProc;
         
      /// <summary>
      /// The hook is installed for the thread that first touches this class, so only that thread's
      /// windows are watched.
      /// </summary>
      [DllImport("kernel32")]
         static extern Int32 GetCurrentThreadId();
      [DllImport("user32")]
         static extern IntPtr SetWindowsHookEx(UInt32 idHook, HOOKPROC lpfn, IntPtr hmod, Int32 dwThreadId);
      [DllImport("user32")]
      static extern IntPtr CallNextHookEx(IntPtr hhook, Int32 nCode, IntPtr wParam, IntPtr lparam);
      
      
      /// <summary>
      /// The delegate is kept in a static field so the garbage collector does not free the callback
      /// while native code still holds it.
      /// </summary>
      static Win32Hook()
      {
         // Program has started.
         // Install my internal callback mechanism with the win platform
         hookProc = HookProcCallback;
         var thisSystemThreadId = GetCurrentThreadId();
         SetWindowsHookEx(WH_CALLWNDPROC, hookProc, IntPtr.Zero, thisSystemThreadId);
      }      
      
      /// <summary>
      /// The message a WH_CALLWNDPROC hook sees, as Windows lays it out.
      /// </summary>
      [StructLayout(LayoutKind.Sequential)]
      private struct CWPSTRUCT
      {
         public IntPtr lParam;
         public IntPtr wParam;
         public UInt32 message;
         public IntPtr hwnd;
      }

      /// <summary>
      /// For nCode 0 (HC_ACTION) lParam points to the message about to reach its window procedure;
      /// it is raised as OnCallWndProc. Negative codes go on untouched, as the hook contract
      /// requires, and every message is passed on to the next hook.
      /// </summary>
      private static IntPtr HookProcCallback(Int32 nCode, IntPtr wParam, IntPtr lParam)
      {
         if (nCode >= 0 && lParam != IntPtr.Zero)
         {
            var message = (CWPSTRUCT)Marshal.PtrToStructure(lParam, typeof(CWPSTRUCT));
            raise_OnCallWndProc(message.hwnd, message.message, (Int32)message.wParam.ToInt64(), (Int32)message.lParam.ToInt64());
         }
         return CallNextHookEx(IntPtr.Zero, nCode, wParam, lParam);
      }

      protected static void raise_OnCallWndProc(IntPtr value0, UInt32 value1, Int32 value2, Int32 value3)
      {
         if (OnCallWndProc != null)
         {
            OnCallWndProc(value0, value1, value2, value3);
         }
      }      
   }
}
