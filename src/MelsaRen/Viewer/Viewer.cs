using System;
using System.Runtime.InteropServices;

namespace MelsaRen
{
    /// <summary>
    /// The native viewer behind a VelneBex.Viewer control, in engine memory (Module1.Viewer_Create
    /// / Viewer_Destroy), reached through the Module1.Viewer_* and RenderWindow_* functions. It owns
    /// its camera and, between Viewer_InitializeRenderer and Viewer_UninitializeRenderer, its
    /// renderer stand-in. The window/GPU side is not rebuilt: the touch-screen, 3D-mouse, overlay,
    /// kiosk and clip-plane values are kept as set and read back; nothing is drawn.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct Viewer
    {
        internal CameraObject* m_pCamera;
        internal Renderer* m_pRenderer;
        internal IntPtr m_Hwnd;
        /// <summary>Creation number, 1 for the first viewer of the process.</summary>
        internal long m_Identifier;
        /// <summary>Holds the Action&lt;string, int&gt; that receives this viewer's printf output.</summary>
        internal GCHandle m_PrintfCallback;
        internal int m_BackgroundArgb;

        // --- drawing state ---
        internal byte m_Hibernating;
        internal byte m_RedrawPending;
        internal byte m_LastRenderResultValid;
        internal byte m_IdleViewerDrawn;
        internal byte m_DrawingOffscreen;
        internal long m_FramesDrawn;
        /// <summary>Stopwatch time of the last frame of a running kiosk animation, 0 before the first.</summary>
        internal long m_KioskAnimationLastTicks;
        /// <summary>The camera's render, projection and screen matrices at the last drawn frame.</summary>
        internal fixed float m_DrawnRenderMatrix[16];
        internal fixed float m_DrawnProjectionMatrix[16];
        internal fixed float m_DrawnScreenMatrix[16];
        /// <summary>What the last drawn frame changed against the frame before (see Viewer_Draw).</summary>
        internal byte m_DrawnViewChanged;
        internal byte m_DrawnScreenMatrixChanged;
        internal byte m_DrawnAfterInput;

        // --- input ---
        internal int m_MouseX;
        internal int m_MouseY;
        internal int m_MouseButtons;
        internal int m_PendingMouseMoves;
        /// <summary>1 after mouse or key input until the next drawn frame.</summary>
        internal byte m_InputSinceLastDraw;
        /// <summary>One bit per virtual key code 0..255.</summary>
        internal fixed uint m_KeysDown[8];
        internal int m_UserInputDisabled;
        internal int m_UserZoomDisabled;
        internal byte m_LimitUserZoom;
        internal float m_MinimumUserZoomWidth;
        internal float m_MaximumUserZoomWidth;
        internal float m_MinimumUserZoomHeight;
        internal float m_MaximumUserZoomHeight;

        // --- kiosk mode and view axis rotation area ---
        internal int m_KioskMode;
        internal int m_KioskModeAnimationRunning;
        /// <summary>Radians per second.</summary>
        internal float m_KioskModeRotationAngleSpeed;
        internal byte m_HasKioskDefaultView;
        internal CameraViewState m_KioskDefaultView;
        internal int m_ShowViewAxisRotationArea;
        internal float m_ViewAxisRotationAreaSize;

        // --- rotation centre, polygon selection, control points ---
        internal float m_RotationCenterVisualizationRadius;
        internal byte m_RotationCenterVisibleDuringRotation;
        internal int m_PolygonSelectionMode;
        internal float m_SuggestedControlPointSizeFactor;
        internal byte m_UseAmbientOcclusion;

        // --- view clip planes ---
        internal ViewClipPlane* m_pViewClipPlanes;

        // --- touch screen ---
        internal byte m_TouchButtonsRenderedAtLeastOnce;
        internal byte m_TouchButtonsAllowedToRender;
        internal byte m_TouchShowRulerWithTwoFingers;
        internal byte m_TouchWasUsedOnceSinceStart;
        internal byte m_TouchOneFingerRotationMode;
        internal byte m_TouchButtonToggling;
        internal byte m_TouchInitWithWantPalm;
        internal int m_TouchButtonVisibilityByDefault;
        internal int m_TouchThreeFingerRotationFlags;
        internal float m_TouchThreeFingerRotationSpeedFactorXY;
        internal float m_TouchThreeFingerRotationSpeedFactorZ;
        internal int m_TouchFingersDown;
        internal int m_TouchWidgetMode;
        internal float m_TouchWidgetModePixelSize;
        internal float m_TouchWidgetDrawReductionFactor;
        internal float m_TouchWidgetMaxWorldSizeParameter;
        internal float m_TouchWidgetVisualizationOpacity;
        internal void* m_TouchTexCtrl;
        internal void* m_TouchTexShift;
        internal void* m_TouchTexCtrlActivated;
        internal void* m_TouchTexShiftActivated;
        internal byte m_TouchShiftDown;
        internal byte m_TouchCtrlDown;
        internal byte m_TouchCtrlShiftDown;
        internal int m_TouchShiftActivationState;
        internal int m_TouchCtrlActivationState;

        // --- 3D mouse, scale, auto-hide ---
        internal byte m_Input3DMouseEnabled;
        internal int m_Input3DMouseModeFlags;
        internal byte m_Input3DMouseDisableButtonBindings;
        internal byte m_DrawScale;
        internal int m_InvisibleAutoHideAnimationTimeMilliseconds;
        internal byte m_InvisibleAutoHideConsidered;
        internal int m_InvisibleAutoHideAnimationsRunning;

        // --- overlay and underlay image ---
        internal NativeImage m_Overlay;
        internal NativeImage m_Underlay;
    }

    /// <summary>
    /// One view clip plane of a viewer: the points p with dot(Normal, p) + Distance &gt;= 0 stay
    /// visible.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct ViewClipPlane
    {
        internal int m_ID;
        internal byte m_Used;
        internal byte m_Enabled;
        internal byte m_DrawIntersectionLine;
        internal float m_IntersectionLineWidth;
        internal fixed float m_Normal[3];
        internal float m_Distance;
    }

    /// <summary>A copy of an overlay or underlay image, kept by the viewer.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct NativeImage
    {
        internal ColorRGBA* m_pPixels;
        internal int m_Width;
        internal int m_Height;
        internal int m_TargetX;
        internal int m_TargetY;
    }

    /// <summary>
    /// The state a touch-screen button is put in by SetTouchScreenButtonActivationStates.
    /// </summary>
    public enum TouchScreenButtonActivationStates
    {
        Deactivated = 0,
        Activated = 1
    }

    /// <summary>
    /// The polygon selection mode of a viewer; None ends the current selection.
    /// </summary>
    public enum PolygonSelectionModeBase
    {
        None = 0,
        Polygon = 1,
        PolygonClosed = 2
    }
}
