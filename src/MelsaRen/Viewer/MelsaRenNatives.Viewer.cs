using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VelneBex
{
    /// <summary>
    /// The native viewer functions of MelsaRenNatives: liveness, 3D mouse, draw scale, auto-hide
    /// of obstructing objects, mouse position, window state, error output.
    /// </summary>
    public static unsafe partial class MelsaRenNatives
    {
        /// <summary>Error of level 1.</summary>
        public static void Error(string str) => Error(1, str);

        /// <summary>
        /// Puts the message on the engine's error message queue and prints it with the level as
        /// error indicator.
        /// </summary>
        public static void Error(int level, string str) => NativeModule.Error(level, str);

        /// <summary>
        /// 1 while the viewer lives (made and not destroyed), else 0. With requireRenderer nonzero
        /// it must also have its renderer.
        /// </summary>
        public static int ViewerIsAlive(MelsaRen.Viewer* viewer, int requireRenderer)
        {
            if (!Module1.Viewer_IsAlive(viewer))
            {
                return 0;
            }
            return requireRenderer != 0 && Module1.Viewer_GetRenderer(viewer) == null ? 0 : 1;
        }

        public static int ViewerGetInput3DMouseEnabled(MelsaRen.Viewer* viewer) => Module1.Viewer_GetInput3DMouseEnabled(viewer);
        public static void ViewerEnableInput3DMouse(MelsaRen.Viewer* viewer) => Module1.Viewer_EnableInput3DMouse(viewer);
        public static void ViewerDisableInput3DMouse(MelsaRen.Viewer* viewer) => Module1.Viewer_DisableInput3DMouse(viewer);
        public static int ViewerGetInput3DMouseModeFlags(MelsaRen.Viewer* viewer) => Module1.Viewer_GetInput3DMouseModeFlags(viewer);
        public static void ViewerSetInput3DMouseModeFlags(MelsaRen.Viewer* viewer, int flags) => Module1.Viewer_SetInput3DMouseModeFlags(viewer, flags);
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool ViewerGetInput3DMouseDisableButtonBindings(MelsaRen.Viewer* viewer) => Module1.Viewer_GetInput3DMouseDisableButtonBindings(viewer);
        public static void ViewerSetInput3DMouseDisableButtonBindings(MelsaRen.Viewer* viewer, [MarshalAs(UnmanagedType.U1)] bool value) => Module1.Viewer_SetInput3DMouseDisableButtonBindings(viewer, value);
        public static int GetInput3DMouseViewModeFlagsForAllViewers() => Module1.Viewer_GetInput3DMouseViewModeFlagsForAllViewers();
        public static void SetInput3DMouseViewModeFlagsForAllViewers(int flags) => Module1.Viewer_SetInput3DMouseViewModeFlagsForAllViewers(flags);

        /// <summary>Zero-terminated 8-bit string to string; null stays null.</summary>
        public static string NativeStringToManaged(sbyte* s) => NativeModule.ToManagedString(s);
        public static sbyte* GetGraphicsCardInfoOfLastRenderer() => Module1.Renderer_GetGraphicsCardInfoOfLastRenderer();

        /// <summary>True while a window of this process is the active one.</summary>
        public static bool IsForegroundProcess
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get => Form.ActiveForm != null;
        }

        /// <summary>
        /// True when the form of the window hwnd is the active window, or, with orItsOwner, owns
        /// the active window (a dialog of it is active). False for a handle of no control.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsForegroundWindow(IntPtr hwnd, [MarshalAs(UnmanagedType.U1)] bool orItsOwner)
        {
            Control control = hwnd == IntPtr.Zero ? null : Control.FromHandle(hwnd);
            Form active = Form.ActiveForm;
            if (control == null || active == null)
            {
                return false;
            }
            Form form = control as Form ?? control.FindForm();
            if (form == active)
            {
                return true;
            }
            for (Form owner = active.Owner; orItsOwner && owner != null; owner = owner.Owner)
            {
                if (owner == form)
                {
                    return true;
                }
            }
            return false;
        }

        public static IntPtr ViewerGetHWND(MelsaRen.Viewer* viewer) => Module1.Viewer_GetHWND(viewer);

        /// <summary>
        /// Every RendererAPI is an OpenGL one, and the D3D interop path belongs to none of them.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool ViewerIsUsingD3DInterop(MelsaRen.Viewer* viewer) => false;

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool GetViewerScale(MelsaRen.Viewer* viewer) => Module1.Viewer_GetDrawScale(viewer);
        public static void SetViewerScale(MelsaRen.Viewer* viewer, [MarshalAs(UnmanagedType.U1)] bool value) => Module1.Viewer_SetDrawScale(viewer, value);

        public static int ViewerGetInvisibleAutoHideObstructionStatusConsideredAnimationTimeMilliseconds(MelsaRen.Viewer* viewer)
            => Module1.Viewer_GetInvisibleAutoHideObstructionStatusConsideredAnimationTimeMilliseconds(viewer);
        public static void ViewerSetInvisibleAutoHideObstructionStatusConsideredAnimationTimeMilliseconds(MelsaRen.Viewer* viewer, int milliseconds)
            => Module1.Viewer_SetInvisibleAutoHideObstructionStatusConsideredAnimationTimeMilliseconds(viewer, milliseconds);
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool ViewerGetInvisibleAutoHideObstructionStatusConsidered(MelsaRen.Viewer* viewer)
            => Module1.Viewer_GetInvisibleAutoHideObstructionStatusConsidered(viewer);
        public static void ViewerSetInvisibleAutoHideObstructionStatusConsidered(MelsaRen.Viewer* viewer, [MarshalAs(UnmanagedType.U1)] bool value)
            => Module1.Viewer_SetInvisibleAutoHideObstructionStatusConsidered(viewer, value);
        public static void ViewerInvisibleAutoHideObstructionStatusAnimationsFinishNow(MelsaRen.Viewer* viewer)
            => Module1.Viewer_InvisibleAutoHideObstructionStatusAnimationsFinishNow(viewer);

        public static MelsaRen.Renderer* ViewerGetRenderer(MelsaRen.Viewer* viewer) => Module1.Viewer_GetRenderer(viewer);
        public static int GetD3DQueueSize(MelsaRen.Viewer* viewer) => Module1.Viewer_GetD3DQueueSize(viewer);
        public static void ViewerKillD3DMouseMove(MelsaRen.Viewer* viewer) => Module1.Viewer_KillD3DMouseMove(viewer);
        public static void ViewerSetMousePosition(MelsaRen.Viewer* viewer, int x, int y) => Module1.Viewer_SetMousePosition(viewer, x, y);
        public static void RendererSetMousePosition(MelsaRen.Renderer* renderer, int x, int y) => Module1.Renderer_SetMousePosition(renderer, x, y);
    }
}
