using System;
using System.Runtime.InteropServices;

namespace VelneBex
{
    /// <summary>
    /// The native viewer functions the managed Viewer calls for input focus, kiosk mode, the view
    /// axis rotation area and the renderer.
    /// </summary>
    public static unsafe class NativeViewerApi
    {
        /// <summary>The native viewer that has the input focus, or null.</summary>
        public static MelsaRen.Viewer* GetViewerWithInputFocus() => Module1.Viewer_GetViewerWithInputFocus();

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool GetInputFocus(MelsaRen.Viewer* viewer) => Module1.Viewer_GetInputFocus(viewer);
        public static void SetInputFocus(MelsaRen.Viewer* viewer, [MarshalAs(UnmanagedType.U1)] bool focus) => Module1.Viewer_SetInputFocus(viewer, focus);

        public static int GetKioskMode(MelsaRen.Viewer* viewer) => Module1.Viewer_GetKioskMode(viewer);
        public static void SetKioskMode(MelsaRen.Viewer* viewer, int mode) => Module1.Viewer_SetKioskMode(viewer, mode);
        public static int GetKioskModeAnimationRunning(MelsaRen.Viewer* viewer) => Module1.Viewer_GetKioskModeAnimationRunning(viewer);
        public static void SetKioskModeAnimationRunning(MelsaRen.Viewer* viewer, int running) => Module1.Viewer_SetKioskModeAnimationRunning(viewer, running);
        public static void SetKioskModeDefaultViewToCurrentView(MelsaRen.Viewer* viewer) => Module1.Viewer_SetKioskModeDefaultViewToCurrentView(viewer);
        /// <summary>Radians per second.</summary>
        public static float GetKioskModeRotationAngleSpeed(MelsaRen.Viewer* viewer) => Module1.Viewer_GetKioskModeRotationAngleSpeed(viewer);
        public static void SetKioskModeRotationAngleSpeed(MelsaRen.Viewer* viewer, float radiansPerSecond) => Module1.Viewer_SetKioskModeRotationAngleSpeed(viewer, radiansPerSecond);

        public static int GetShowViewAxisRotationArea(MelsaRen.Viewer* viewer) => Module1.Viewer_GetViewAxisRotationArea(viewer);
        public static void SetShowViewAxisRotationArea(MelsaRen.Viewer* viewer, int show) => Module1.Viewer_SetViewAxisRotationArea(viewer, show);
        public static float GetViewAxisRotationAreaSize(MelsaRen.Viewer* viewer) => Module1.Viewer_GetViewAxisRotationAreaSize(viewer);
        public static void SetViewAxisRotationAreaSize(MelsaRen.Viewer* viewer, float size) => Module1.Viewer_SetViewAxisRotationAreaSize(viewer, size);

        /// <summary>Null while the viewer has no renderer.</summary>
        public static MelsaRen.Renderer* GetRenderer(MelsaRen.Viewer* viewer) => Module1.Viewer_GetRenderer(viewer);
        public static int GetAntiAliasingSampleCount(MelsaRen.Renderer* renderer) => Module1.Renderer_GetAntiAliasingSampleCount(renderer);
    }
}
