using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using MelsaRen;

/// <summary>
/// The native viewer: life time and registry, view size and zoom through its camera, input
/// state, view clip planes, overlay images, logging. The window/GPU side is a stand-in (see
/// MelsaRen.Viewer): its settings are kept and read back, Viewer_Draw and Viewer_DrawToImage
/// draw nothing but the background colour.
/// </summary>
internal partial class Module1
{
    internal const int MaxViewClipPlanes = 32;
    /// <summary>One wheel notch forward makes the view this much narrower.</summary>
    internal const float MouseWheelZoomFactorPerNotch = 1.1f;
    /// <summary>Touch-screen buttons: squares of this size along the bottom-left edge.</summary>
    internal const int TouchScreenButtonSizePixels = 64;
    internal const int TouchScreenButtonMarginPixels = 8;

    private static readonly object s_ViewerRegistryLock = new object();
    private static readonly HashSet<IntPtr> s_LiveViewers = new HashSet<IntPtr>();
    private static long s_ViewerCreationCount;
    private static IntPtr s_ViewerWithInputFocus;

    // ---------------------------------------------------------------- life time

    /// <summary>
    /// A new native viewer for the window hwnd of the given client size, with its camera, no
    /// renderer yet, and registered as alive.
    /// </summary>
    internal static unsafe MelsaRen.Viewer* Viewer_Create(IntPtr hwnd, int width, int height)
    {
        MelsaRen.Viewer* v = (MelsaRen.Viewer*)NewCleared((ulong)sizeof(MelsaRen.Viewer));
        v->m_Hwnd = hwnd;
        v->m_pCamera = CameraObject_Create(width, height);
        v->m_pViewClipPlanes = (ViewClipPlane*)NewCleared((ulong)(MaxViewClipPlanes * sizeof(ViewClipPlane)));
        v->m_BackgroundArgb = Color.Black.ToArgb();
        v->m_RedrawPending = 1;
        v->m_RotationCenterVisualizationRadius = 1f;
        v->m_SuggestedControlPointSizeFactor = 1f;
        v->m_TouchButtonsAllowedToRender = 1;
        v->m_TouchButtonVisibilityByDefault = 1;
        v->m_TouchThreeFingerRotationSpeedFactorXY = 1f;
        v->m_TouchThreeFingerRotationSpeedFactorZ = 1f;
        v->m_TouchWidgetModePixelSize = TouchScreenButtonSizePixels;
        v->m_TouchWidgetDrawReductionFactor = 1f;
        v->m_TouchWidgetMaxWorldSizeParameter = 1f;
        v->m_TouchWidgetVisualizationOpacity = 1f;
        v->m_Input3DMouseModeFlags = s_Input3DMouseViewModeFlagsForAllViewers;
        lock (s_ViewerRegistryLock)
        {
            v->m_Identifier = ++s_ViewerCreationCount;
            s_LiveViewers.Add((IntPtr)v);
        }
        return v;
    }

    /// <summary>Frees the viewer with its camera, renderer, planes and images. Null is ignored.</summary>
    internal static unsafe void Viewer_Destroy(MelsaRen.Viewer* v)
    {
        if (v == null)
        {
            return;
        }
        lock (s_ViewerRegistryLock)
        {
            s_LiveViewers.Remove((IntPtr)v);
            if (s_ViewerWithInputFocus == (IntPtr)v)
            {
                s_ViewerWithInputFocus = IntPtr.Zero;
            }
        }
        Viewer_UninitializeRenderer(v);
        DestroyNativeOverlayOrUnderlayImage(v, true);
        DestroyNativeOverlayOrUnderlayImage(v, false);
        Viewer_SetPrintfCallback(v, null);
        CameraObject_Destroy(v->m_pCamera);
        delete(v->m_pViewClipPlanes, (ulong)(MaxViewClipPlanes * sizeof(ViewClipPlane)));
        delete(v, (ulong)sizeof(MelsaRen.Viewer));
    }

    /// <summary>True while v is a viewer from Viewer_Create that is not destroyed.</summary>
    internal static unsafe bool Viewer_IsAlive(MelsaRen.Viewer* v)
    {
        lock (s_ViewerRegistryLock)
        {
            return v != null && s_LiveViewers.Contains((IntPtr)v);
        }
    }

    /// <summary>
    /// Makes the renderer stand-in from the viewer's renderer settings (the internal init string
    /// of ViewerRendererSettings, its RendererAPI and AAMode). Returns the existing one when
    /// there is one.
    /// </summary>
    internal static unsafe Renderer* Viewer_InitializeRenderer(MelsaRen.Viewer* v, string internalInitString, int rendererApi, int aaMode)
    {
        if (v->m_pRenderer != null)
        {
            return v->m_pRenderer;
        }
        Renderer* r = (Renderer*)NewCleared((ulong)sizeof(Renderer));
        string init = internalInitString ?? "";
        r->m_TransparencyMode = init.Contains("/renderer_shader_oit ") ? (int)Renderer.TransparencyRenderMode.OrderIndependent
            : init.Contains("/renderer_shader_frontpeeling ") ? (int)Renderer.TransparencyRenderMode.FrontPeeling
            : (int)Renderer.TransparencyRenderMode.Blending;
        // No GPU is asked: shader support is not known, and there is no multisampling.
        r->m_ShaderSupport = -1;
        r->m_AntiAliasingSampleCount = aaMode > 0 ? aaMode : 0;
        r->m_RendererApi = rendererApi;
        r->m_UseAmbientOcclusion = v->m_UseAmbientOcclusion;
        string info = "MelsaRen stand-in renderer (no GPU), API " + rendererApi + ", init \"" + init.Trim() + "\"";
        r->m_GraphicsCardInfoSize = (ulong)info.Length + 1;
        r->m_GraphicsCardInfo = NativeString(info);
        lock (s_ViewerRegistryLock)
        {
            delete(s_pLastRendererInfo, s_LastRendererInfoSize);
            s_pLastRendererInfo = NativeString(info);
            s_LastRendererInfoSize = (ulong)info.Length + 1;
        }
        v->m_pRenderer = r;
        v->m_RedrawPending = 1;
        return r;
    }

    internal static unsafe void Viewer_UninitializeRenderer(MelsaRen.Viewer* v)
    {
        Renderer* r = v->m_pRenderer;
        if (r == null)
        {
            return;
        }
        v->m_pRenderer = null;
        delete(r->m_GraphicsCardInfo, r->m_GraphicsCardInfoSize);
        delete(r, (ulong)sizeof(Renderer));
    }

    /// <summary>The renderer, null before Viewer_InitializeRenderer or after uninitializing.</summary>
    internal static unsafe Renderer* Viewer_GetRenderer(MelsaRen.Viewer* v) => v->m_pRenderer;

    internal static unsafe CameraObject* Viewer_GetCamera(MelsaRen.Viewer* v) => v->m_pCamera;

    internal static unsafe IntPtr Viewer_GetHWND(MelsaRen.Viewer* v) => v->m_Hwnd;

    /// <summary>The window was resized: the camera gets the new client size, a redraw is due.</summary>
    internal static unsafe void Viewer_SetViewportSize(MelsaRen.Viewer* v, int width, int height)
    {
        CameraObject_SetViewportSize(v->m_pCamera, width, height);
        v->m_RedrawPending = 1;
        v->m_LastRenderResultValid = 0;
    }

    /// <summary>
    /// The handler that receives the printf output of the engine for this viewer (the managed
    /// viewer's ProcessPrintfFromMelsaRenInternal); null removes it.
    /// </summary>
    internal static unsafe void Viewer_SetPrintfCallback(MelsaRen.Viewer* v, Action<string, int> callback)
    {
        // Under the registry lock, so a printf on another thread never sees a freed handle.
        lock (s_ViewerRegistryLock)
        {
            if (v->m_PrintfCallback.IsAllocated)
            {
                v->m_PrintfCallback.Free();
            }
            if (callback != null)
            {
                v->m_PrintfCallback = GCHandle.Alloc(callback);
            }
        }
    }


    internal static unsafe void Viewer_SetBackgroundColor(MelsaRen.Viewer* v, Color color)
    {
        v->m_BackgroundArgb = color.ToArgb();
        v->m_RedrawPending = 1;
    }

    // ---------------------------------------------------------------- drawing

    /// <summary>
    /// One frame of the draw loop. The stand-in renderer draws nothing, but the frame is done
    /// when one is due: it counts, clears the redraw request, marks the render result valid and
    /// records what it changed against the last drawn frame: the view (the camera's render or
    /// projection matrix), the screen matrix, and whether mouse or key input came in between
    /// (true). Returns false when nothing was due, while hibernating or without a renderer.
    /// </summary>
    internal static unsafe bool Viewer_Draw(MelsaRen.Viewer* v, long flags)
    {
        if (v->m_Hibernating != 0 || v->m_pRenderer == null)
        {
            return false;
        }
        bool animating = Viewer_GetIsAnimationRunning(v) != 0;
        if (animating)
        {
            Viewer_StepKioskAnimation(v, Stopwatch.GetTimestamp());
        }
        else
        {
            v->m_KioskAnimationLastTicks = 0;
        }
        if (v->m_RedrawPending == 0 && v->m_LastRenderResultValid != 0)
        {
            return false;
        }
        v->m_FramesDrawn++;
        // A running animation asks for the next frame at once.
        v->m_RedrawPending = (byte)(animating ? 1 : 0);
        v->m_LastRenderResultValid = 1;
        v->m_IdleViewerDrawn = 1;
        float* screen = CameraObject_GetScreenMatrix(v->m_pCamera);
        bool viewChanged = CopyFloatsIfChanged(v->m_pCamera->m_RenderMatrix, v->m_DrawnRenderMatrix);
        viewChanged |= CopyFloatsIfChanged(v->m_pCamera->m_ProjectionMatrix, v->m_DrawnProjectionMatrix);
        v->m_DrawnViewChanged = (byte)(viewChanged ? 1 : 0);
        v->m_DrawnScreenMatrixChanged = (byte)(CopyFloatsIfChanged(screen, v->m_DrawnScreenMatrix) ? 1 : 0);
        v->m_DrawnAfterInput = v->m_InputSinceLastDraw;
        v->m_InputSinceLastDraw = 0;
        return true;
    }

    /// <summary>Copies the 16 floats of a matrix over the kept ones; true when they differed.</summary>
    private static unsafe bool CopyFloatsIfChanged(float* matrix, float* kept)
    {
        bool changed = false;
        for (int i = 0; i < 16; i++)
        {
            changed |= kept[i] != matrix[i];
            kept[i] = matrix[i];
        }
        return changed;
    }

    /// <summary>The last frame Viewer_Draw drew showed another view than the frame before.</summary>
    internal static unsafe bool Viewer_GetDrawnViewChanged(MelsaRen.Viewer* v) => v->m_DrawnViewChanged != 0;

    /// <summary>The last frame Viewer_Draw drew had another screen matrix than the frame before.</summary>
    internal static unsafe bool Viewer_GetDrawnScreenMatrixChanged(MelsaRen.Viewer* v) => v->m_DrawnScreenMatrixChanged != 0;

    /// <summary>The last frame Viewer_Draw drew was the first after mouse or key input.</summary>
    internal static unsafe bool Viewer_GetDrawnAfterInput(MelsaRen.Viewer* v) => v->m_DrawnAfterInput != 0;

    /// <summary>
    /// The kiosk turntable: the camera turns around the up axis through the focal point by the
    /// rotation speed times the time since the last step (Stopwatch ticks). The first step only
    /// takes the time.
    /// </summary>
    internal static unsafe void Viewer_StepKioskAnimation(MelsaRen.Viewer* v, long nowTicks)
    {
        long last = v->m_KioskAnimationLastTicks;
        v->m_KioskAnimationLastTicks = nowTicks;
        if (last == 0 || nowTicks <= last)
        {
            return;
        }
        double seconds = (nowTicks - last) / (double)Stopwatch.Frequency;
        CameraObject_RotateAroundCenter(v->m_pCamera, v->m_pCamera->m_View.Up, (float)(v->m_KioskModeRotationAngleSpeed * seconds));
        v->m_RedrawPending = 1;
    }

    /// <summary>
    /// The picture of the viewer in an image of the asked size: the renderer stand-in draws
    /// nothing, so every pixel has the background colour. Without saveAlphaChannel the image is
    /// opaque; with it and enforceClearColorAlphaToZero the background is fully transparent.
    /// Null for a size that is not positive.
    /// </summary>
    internal static unsafe Bitmap Viewer_DrawToImage(MelsaRen.Viewer* v, int width, int height, bool saveAlphaChannel, bool enforceClearColorAlphaToZero)
    {
        if (width <= 0 || height <= 0)
        {
            return null;
        }
        v->m_DrawingOffscreen = 1;
        try
        {
            Color background = Color.FromArgb(v->m_BackgroundArgb);
            int alpha = !saveAlphaChannel ? 255 : enforceClearColorAlphaToZero ? 0 : background.A;
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            try
            {
                uint argb = (uint)Color.FromArgb(alpha, background).ToArgb();
                for (int y = 0; y < height; y++)
                {
                    uint* row = (uint*)((byte*)data.Scan0 + (long)y * data.Stride);
                    for (int x = 0; x < width; x++)
                    {
                        row[x] = argb;
                    }
                }
            }
            finally
            {
                bmp.UnlockBits(data);
            }
            return bmp;
        }
        finally
        {
            v->m_DrawingOffscreen = 0;
        }
    }

    /// <summary>True while Viewer_DrawToImage is making an image.</summary>
    internal static unsafe bool Viewer_IsDrawingOffscreen(MelsaRen.Viewer* v) => v->m_DrawingOffscreen != 0;

    /// <summary>
    /// The last frame no longer shows the scene (focus or mouse entered or left, a context menu
    /// closed). A redraw is asked for when redraw is set; the mouse position and buttons are
    /// taken over, -1 for not known.
    /// </summary>
    internal static unsafe void Viewer_InvalidateLastRenderResult(MelsaRen.Viewer* v, bool redraw, int mouseX, int mouseY, int mouseButtons)
    {
        v->m_LastRenderResultValid = 0;
        v->m_IdleViewerDrawn = 0;
        if (redraw)
        {
            v->m_RedrawPending = 1;
        }
        v->m_MouseX = mouseX;
        v->m_MouseY = mouseY;
        v->m_MouseButtons = mouseButtons;
    }

    /// <summary>True once a frame was drawn since the last invalidation (the idle picture is up).</summary>
    internal static unsafe bool Viewer_GetIsIdleViewerDrawn(MelsaRen.Viewer* v) => v->m_IdleViewerDrawn != 0;

    /// <summary>1 while the kiosk mode's turntable animation runs, else 0.</summary>
    internal static unsafe int Viewer_GetIsAnimationRunning(MelsaRen.Viewer* v)
    {
        return v->m_KioskMode != 0 && v->m_KioskModeAnimationRunning != 0 ? 1 : 0;
    }

    internal static unsafe bool GetViewerHibernation(MelsaRen.Viewer* v) => v->m_Hibernating != 0;

    /// <summary>
    /// A hibernating viewer draws no frames; waking up asks for a redraw of a fresh frame.
    /// </summary>
    internal static unsafe void SetViewerHibernation(MelsaRen.Viewer* v, bool hibernate)
    {
        v->m_Hibernating = (byte)(hibernate ? 1 : 0);
        v->m_LastRenderResultValid = 0;
        v->m_IdleViewerDrawn = 0;
        if (!hibernate)
        {
            v->m_RedrawPending = 1;
        }
    }

    // ---------------------------------------------------------------- view size and zoom

    internal static unsafe double Viewer_GetViewWidth(MelsaRen.Viewer* v) => CameraObject_GetViewWidth(v->m_pCamera);
    internal static unsafe double Viewer_GetViewHeight(MelsaRen.Viewer* v) => CameraObject_GetViewHeight(v->m_pCamera);

    internal static unsafe void Viewer_SetViewWidth(MelsaRen.Viewer* v, float width)
    {
        CameraObject_SetViewWidth(v->m_pCamera, width);
        v->m_RedrawPending = 1;
    }

    internal static unsafe void Viewer_SetViewHeight(MelsaRen.Viewer* v, float height)
    {
        CameraObject_SetViewHeight(v->m_pCamera, height);
        v->m_RedrawPending = 1;
    }

    /// <summary>Fits the box into the view (see CameraObject_ZoomToBox); false for an empty box.</summary>
    internal static unsafe bool Viewer_ZoomToBox(MelsaRen.Viewer* v, float* boxMin, float* boxMax)
    {
        if (!CameraObject_ZoomToBox(v->m_pCamera, boxMin, boxMax))
        {
            return false;
        }
        v->m_RedrawPending = 1;
        return true;
    }

    /// <summary>
    /// The user turned the mouse wheel by notches (positive: away from the user): the view
    /// narrows by MouseWheelZoomFactorPerNotch per notch. Ignored while user input or user zoom
    /// is suppressed; with LimitUserZoom the width and height stay within the limits (a limit of
    /// 0 or less is no limit).
    /// </summary>
    internal static unsafe void Viewer_MouseWheel(MelsaRen.Viewer* v, float notches)
    {
        if (v == null || notches == 0f || v->m_UserInputDisabled > 0 || v->m_UserZoomDisabled > 0)
        {
            return;
        }
        CameraObject* cam = v->m_pCamera;
        double aspect = CameraObject_GetAspectRatio(cam);
        double width = CameraObject_GetViewWidth(cam) / Math.Pow(MouseWheelZoomFactorPerNotch, notches);
        if (v->m_LimitUserZoom != 0)
        {
            width = ClampToLimits(width, v->m_MinimumUserZoomWidth, v->m_MaximumUserZoomWidth);
            width = ClampToLimits(width / aspect, v->m_MinimumUserZoomHeight, v->m_MaximumUserZoomHeight) * aspect;
        }
        CameraObject_SetViewWidth(cam, (float)width);
        v->m_RedrawPending = 1;
        v->m_InputSinceLastDraw = 1;
    }

    private static double ClampToLimits(double value, float min, float max)
    {
        if (max > 0f && value > max)
        {
            value = max;
        }
        if (min > 0f && value < min)
        {
            value = min;
        }
        return value;
    }

    internal static unsafe bool Viewer_GetLimitUserZoom(MelsaRen.Viewer* v) => v->m_LimitUserZoom != 0;
    internal static unsafe void Viewer_SetLimitUserZoom(MelsaRen.Viewer* v, bool onOff) { v->m_LimitUserZoom = (byte)(onOff ? 1 : 0); }
    internal static unsafe void Viewer_SetMinimumUserZoomWidth(MelsaRen.Viewer* v, float value) { v->m_MinimumUserZoomWidth = value; }
    internal static unsafe void Viewer_SetMaximumUserZoomWidth(MelsaRen.Viewer* v, float value) { v->m_MaximumUserZoomWidth = value; }
    internal static unsafe void Viewer_SetMinimumUserZoomHeight(MelsaRen.Viewer* v, float value) { v->m_MinimumUserZoomHeight = value; }
    internal static unsafe void Viewer_SetMaximumUserZoomHeight(MelsaRen.Viewer* v, float value) { v->m_MaximumUserZoomHeight = value; }

    // ---------------------------------------------------------------- input

    /// <summary>Counted: input stays off until every DisableUserInput has its EnableUserInput.</summary>
    internal static unsafe void Viewer_DisableUserInput(MelsaRen.Viewer* v) { v->m_UserInputDisabled++; }

    internal static unsafe void Viewer_EnableUserInput(MelsaRen.Viewer* v)
    {
        if (v->m_UserInputDisabled > 0)
        {
            v->m_UserInputDisabled--;
        }
    }

    internal static unsafe bool Viewer_GetSuppressUserInput(MelsaRen.Viewer* v) => v->m_UserInputDisabled > 0;

    internal static unsafe void Viewer_DisableUserZoom(MelsaRen.Viewer* v) { v->m_UserZoomDisabled++; }

    internal static unsafe void Viewer_EnableUserZoom(MelsaRen.Viewer* v)
    {
        if (v->m_UserZoomDisabled > 0)
        {
            v->m_UserZoomDisabled--;
        }
    }

    internal static unsafe bool Viewer_GetSuppressUserZoom(MelsaRen.Viewer* v) => v->m_UserZoomDisabled > 0;

    /// <summary>Key with virtual key code 0..255 pressed; other codes are ignored.</summary>
    internal static unsafe void Viewer_KeyDown(MelsaRen.Viewer* v, int keyCode)
    {
        if (v != null && keyCode >= 0 && keyCode < 256)
        {
            v->m_KeysDown[keyCode >> 5] |= 1u << (keyCode & 31);
            v->m_InputSinceLastDraw = 1;
        }
    }

    internal static unsafe void Viewer_KeyUp(MelsaRen.Viewer* v, int keyCode)
    {
        if (v != null && keyCode >= 0 && keyCode < 256)
        {
            v->m_KeysDown[keyCode >> 5] &= ~(1u << (keyCode & 31));
            v->m_InputSinceLastDraw = 1;
        }
    }

    /// <summary>
    /// The viewer's window got the keyboard focus: it becomes the viewer that takes keyboard
    /// hotkeys, and keys pressed while another window had the focus no longer count as held.
    /// </summary>
    internal static unsafe void Viewer_QueryCallback_Got_KeyboardHotkey_DocumentActivation(MelsaRen.Viewer* v)
    {
        for (int i = 0; i < 8; i++)
        {
            v->m_KeysDown[i] = 0;
        }
        Viewer_SetInputFocus(v, true);
    }

    internal static unsafe MelsaRen.Viewer* Viewer_GetViewerWithInputFocus()
    {
        lock (s_ViewerRegistryLock)
        {
            return (MelsaRen.Viewer*)s_ViewerWithInputFocus;
        }
    }

    internal static unsafe bool Viewer_GetInputFocus(MelsaRen.Viewer* v)
    {
        lock (s_ViewerRegistryLock)
        {
            return v != null && s_ViewerWithInputFocus == (IntPtr)v;
        }
    }

    /// <summary>
    /// One viewer of the process has the input focus: giving it to v takes it from the others;
    /// taking it from v leaves another holder as it is.
    /// </summary>
    internal static unsafe void Viewer_SetInputFocus(MelsaRen.Viewer* v, bool focus)
    {
        lock (s_ViewerRegistryLock)
        {
            if (focus)
            {
                s_ViewerWithInputFocus = (IntPtr)v;
            }
            else if (s_ViewerWithInputFocus == (IntPtr)v)
            {
                s_ViewerWithInputFocus = IntPtr.Zero;
            }
        }
    }

    internal static unsafe void Viewer_SetMousePosition(MelsaRen.Viewer* v, int x, int y)
    {
        v->m_MouseX = x;
        v->m_MouseY = y;
        v->m_InputSinceLastDraw = 1;
    }

    /// <summary>Mouse moves queued for the renderer thread and not yet applied.</summary>
    internal static unsafe int Viewer_GetD3DQueueSize(MelsaRen.Viewer* v) => v->m_PendingMouseMoves;

    /// <summary>Drops the queued mouse moves, so none lands on top of a position set directly.</summary>
    internal static unsafe void Viewer_KillD3DMouseMove(MelsaRen.Viewer* v) { v->m_PendingMouseMoves = 0; }

    // ---------------------------------------------------------------- kiosk mode and view axis rotation area

    internal static unsafe int Viewer_GetKioskMode(MelsaRen.Viewer* v) => v->m_KioskMode;

    /// <summary>
    /// Entering kiosk mode starts from the kiosk default view when one was set; leaving it (0)
    /// stops its animation.
    /// </summary>
    internal static unsafe void Viewer_SetKioskMode(MelsaRen.Viewer* v, int mode)
    {
        if (v->m_KioskMode == 0 && mode != 0 && v->m_HasKioskDefaultView != 0)
        {
            CameraObject_SetViewState(v->m_pCamera, &v->m_KioskDefaultView);
            v->m_RedrawPending = 1;
        }
        v->m_KioskMode = mode;
        if (mode == 0)
        {
            v->m_KioskModeAnimationRunning = 0;
        }
    }

    internal static unsafe int Viewer_GetKioskModeAnimationRunning(MelsaRen.Viewer* v) => v->m_KioskModeAnimationRunning;
    internal static unsafe void Viewer_SetKioskModeAnimationRunning(MelsaRen.Viewer* v, int running) { v->m_KioskModeAnimationRunning = running; }

    /// <summary>The current view becomes the one kiosk mode starts from.</summary>
    internal static unsafe void Viewer_SetKioskModeDefaultViewToCurrentView(MelsaRen.Viewer* v)
    {
        CameraObject_GetViewState(v->m_pCamera, &v->m_KioskDefaultView);
        v->m_HasKioskDefaultView = 1;
    }

    /// <summary>Radians per second.</summary>
    internal static unsafe float Viewer_GetKioskModeRotationAngleSpeed(MelsaRen.Viewer* v) => v->m_KioskModeRotationAngleSpeed;
    internal static unsafe void Viewer_SetKioskModeRotationAngleSpeed(MelsaRen.Viewer* v, float radiansPerSecond) { v->m_KioskModeRotationAngleSpeed = radiansPerSecond; }

    internal static unsafe int Viewer_GetViewAxisRotationArea(MelsaRen.Viewer* v) => v->m_ShowViewAxisRotationArea;
    internal static unsafe void Viewer_SetViewAxisRotationArea(MelsaRen.Viewer* v, int show) { v->m_ShowViewAxisRotationArea = show; }
    internal static unsafe float Viewer_GetViewAxisRotationAreaSize(MelsaRen.Viewer* v) => v->m_ViewAxisRotationAreaSize;
    internal static unsafe void Viewer_SetViewAxisRotationAreaSize(MelsaRen.Viewer* v, float size) { v->m_ViewAxisRotationAreaSize = size; }

    // ---------------------------------------------------------------- rotation centre, polygon selection

    internal static unsafe double Viewer_GetViewerRotCenterVisRadius(MelsaRen.Viewer* v) => v->m_RotationCenterVisualizationRadius;
    internal static unsafe void Viewer_SetViewerRotCenterVisRadius(MelsaRen.Viewer* v, float radius) { v->m_RotationCenterVisualizationRadius = radius; }
    internal static unsafe bool Viewer_GetViewerRotCenterDuringRot(MelsaRen.Viewer* v) => v->m_RotationCenterVisibleDuringRotation != 0;
    internal static unsafe void Viewer_SetViewerRotCenterVisibleDuringRot(MelsaRen.Viewer* v, bool visible) { v->m_RotationCenterVisibleDuringRotation = (byte)(visible ? 1 : 0); }

    internal static unsafe void Viewer_SetPolygonSelectionMode(MelsaRen.Viewer* v, PolygonSelectionModeBase mode) { v->m_PolygonSelectionMode = (int)mode; }

    // ---------------------------------------------------------------- view clip planes

    private static unsafe ViewClipPlane* FindViewClipPlane(MelsaRen.Viewer* v, int planeID)
    {
        for (int i = 0; i < MaxViewClipPlanes; i++)
        {
            ViewClipPlane* p = v->m_pViewClipPlanes + i;
            if (p->m_Used != 0 && p->m_ID == planeID)
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// Sets the plane with this ID to normal (nx, ny, nz), scaled to length 1, and distance d. A
    /// new ID is added enabled, with line width 1. False for a zero normal or when all
    /// MaxViewClipPlanes slots are taken.
    /// </summary>
    internal static unsafe bool Viewer_SetViewClipPlane(MelsaRen.Viewer* v, int planeID, float nx, float ny, float nz, float d)
    {
        float len = (float)Math.Sqrt(nx * nx + ny * ny + nz * nz);
        if (!(len > 0f))
        {
            return false;
        }
        ViewClipPlane* p = FindViewClipPlane(v, planeID);
        for (int i = 0; p == null && i < MaxViewClipPlanes; i++)
        {
            ViewClipPlane* free = v->m_pViewClipPlanes + i;
            if (free->m_Used == 0)
            {
                p = free;
                p->m_Used = 1;
                p->m_ID = planeID;
                p->m_Enabled = 1;
                p->m_DrawIntersectionLine = 0;
                p->m_IntersectionLineWidth = 1f;
            }
        }
        if (p == null)
        {
            return false;
        }
        p->m_Normal[0] = nx / len;
        p->m_Normal[1] = ny / len;
        p->m_Normal[2] = nz / len;
        p->m_Distance = d / len;
        v->m_RedrawPending = 1;
        return true;
    }

    /// <summary>Writes normal and distance (4 floats); false for an unknown ID.</summary>
    internal static unsafe bool Viewer_GetViewClipPlane(MelsaRen.Viewer* v, int planeID, float* normalAndDistance)
    {
        ViewClipPlane* p = FindViewClipPlane(v, planeID);
        if (p == null)
        {
            return false;
        }
        normalAndDistance[0] = p->m_Normal[0];
        normalAndDistance[1] = p->m_Normal[1];
        normalAndDistance[2] = p->m_Normal[2];
        normalAndDistance[3] = p->m_Distance;
        return true;
    }

    /// <summary>The IDs in slot order, at most capacity of them; returns how many there are.</summary>
    internal static unsafe int Viewer_GetViewClipPlaneIDs(MelsaRen.Viewer* v, int* ids, int capacity)
    {
        int count = 0;
        for (int i = 0; i < MaxViewClipPlanes; i++)
        {
            ViewClipPlane* p = v->m_pViewClipPlanes + i;
            if (p->m_Used != 0)
            {
                if (count < capacity)
                {
                    ids[count] = p->m_ID;
                }
                count++;
            }
        }
        return count;
    }

    internal static unsafe void Viewer_RemoveViewClipPlane(MelsaRen.Viewer* v, int planeID)
    {
        ViewClipPlane* p = FindViewClipPlane(v, planeID);
        if (p != null)
        {
            *p = default(ViewClipPlane);
            v->m_RedrawPending = 1;
        }
    }

    /// <summary>False for an unknown ID.</summary>
    internal static unsafe bool Viewer_GetViewClipPlaneEnabled(MelsaRen.Viewer* v, int planeID)
    {
        ViewClipPlane* p = FindViewClipPlane(v, planeID);
        return p != null && p->m_Enabled != 0;
    }

    /// <summary>An unknown ID is ignored: a plane comes in only through Viewer_SetViewClipPlane.</summary>
    internal static unsafe void Viewer_SetViewClipPlaneEnabled(MelsaRen.Viewer* v, int planeID, bool onOff)
    {
        ViewClipPlane* p = FindViewClipPlane(v, planeID);
        if (p != null)
        {
            p->m_Enabled = (byte)(onOff ? 1 : 0);
            v->m_RedrawPending = 1;
        }
    }

    internal static unsafe bool Viewer_GetViewClipPlaneDrawIntersectionLine(MelsaRen.Viewer* v, int planeID)
    {
        ViewClipPlane* p = FindViewClipPlane(v, planeID);
        return p != null && p->m_DrawIntersectionLine != 0;
    }

    internal static unsafe void Viewer_SetViewClipPlaneDrawIntersectionLine(MelsaRen.Viewer* v, int planeID, bool draw)
    {
        ViewClipPlane* p = FindViewClipPlane(v, planeID);
        if (p != null)
        {
            p->m_DrawIntersectionLine = (byte)(draw ? 1 : 0);
        }
    }

    /// <summary>1 for an unknown ID, as for a new plane.</summary>
    internal static unsafe float Viewer_GetViewClipPlaneIntersectionLineWidth(MelsaRen.Viewer* v, int planeID)
    {
        ViewClipPlane* p = FindViewClipPlane(v, planeID);
        return p != null ? p->m_IntersectionLineWidth : 1f;
    }

    internal static unsafe void Viewer_SetViewClipPlaneIntersectionLineWidth(MelsaRen.Viewer* v, int planeID, float width)
    {
        ViewClipPlane* p = FindViewClipPlane(v, planeID);
        if (p != null && width > 0f)
        {
            p->m_IntersectionLineWidth = width;
        }
    }

    // ---------------------------------------------------------------- overlay and underlay image

    /// <summary>
    /// Copies cols x rows pixels, starting at (xOffset, yOffset) of the source, as the overlay
    /// (or underlay) image shown with its top-left corner at (targetX, targetY). stride is the
    /// source row length in bytes, 0 for tightly packed rows. Null pixels or an empty size remove
    /// the image.
    /// </summary>
    internal static unsafe void Viewer_SetOverlayOrUnderlayImage(MelsaRen.Viewer* v, bool overlay, ColorRGBA* pixels, int xOffset, int yOffset, int cols, int rows, ulong stride, int targetX, int targetY)
    {
        DestroyNativeOverlayOrUnderlayImage(v, overlay);
        NativeImage* image = overlay ? &v->m_Overlay : &v->m_Underlay;
        image->m_TargetX = targetX;
        image->m_TargetY = targetY;
        if (pixels == null || cols <= 0 || rows <= 0)
        {
            return;
        }
        ulong srcStride = stride != 0 ? stride : (ulong)(xOffset + cols) * 4UL;
        ColorRGBA* copy = (ColorRGBA*)@new((ulong)cols * (ulong)rows * 4UL);
        for (int y = 0; y < rows; y++)
        {
            ColorRGBA* src = (ColorRGBA*)((byte*)pixels + (ulong)(y + yOffset) * srcStride) + xOffset;
            for (int x = 0; x < cols; x++)
            {
                copy[y * cols + x] = src[x];
            }
        }
        image->m_pPixels = copy;
        image->m_Width = cols;
        image->m_Height = rows;
        v->m_RedrawPending = 1;
    }

    internal static unsafe void DestroyNativeOverlayOrUnderlayImage(MelsaRen.Viewer* v, bool overlay)
    {
        NativeImage* image = overlay ? &v->m_Overlay : &v->m_Underlay;
        if (image->m_pPixels != null)
        {
            delete(image->m_pPixels, (ulong)image->m_Width * (ulong)image->m_Height * 4UL);
            v->m_RedrawPending = 1;
        }
        image->m_pPixels = null;
        image->m_Width = 0;
        image->m_Height = 0;
    }

    // ---------------------------------------------------------------- logging and debugger

    /// <summary>
    /// The engine's printf: the message goes to the printf handler of every live viewer (see
    /// Viewer_SetPrintfCallback); with no handler anywhere it goes to Trace. errorIndicator is 0
    /// for plain output, otherwise the error level.
    /// </summary>
    internal static unsafe void ViewerDotNet_MyPrintf(string msg, int errorIndicator)
    {
        List<Action<string, int>> handlers = new List<Action<string, int>>();
        lock (s_ViewerRegistryLock)
        {
            foreach (IntPtr p in s_LiveViewers)
            {
                MelsaRen.Viewer* v = (MelsaRen.Viewer*)p;
                if (v->m_PrintfCallback.IsAllocated && v->m_PrintfCallback.Target is Action<string, int> handler)
                {
                    handlers.Add(handler);
                }
            }
        }
        if (handlers.Count == 0)
        {
            Trace.WriteLine(errorIndicator != 0 ? "Error(" + errorIndicator + "): " + msg : msg);
            return;
        }
        foreach (Action<string, int> handler in handlers)
        {
            handler(msg, errorIndicator);
        }
    }

    /// <summary>
    /// Whether the renderer has its draw calls turned off for the moment (a device being reset);
    /// the window side is not rebuilt and the stand-in never turns them off.
    /// </summary>
    internal static bool IsOpenGLDrawCallDisabled()
    {
        return false;
    }

    /// <summary>
    /// True when a native debugger is attached to the process: on Windows IsDebuggerPresent, on
    /// Linux a non-zero TracerPid in /proc/self/status.
    /// </summary>
    internal static bool IsDebuggerNativePresent()
    {
        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
        {
            return Win32IsDebuggerPresent();
        }
        const string statusFile = "/proc/self/status";
        if (!File.Exists(statusFile))
        {
            return false;
        }
        foreach (string line in File.ReadAllLines(statusFile))
        {
            if (line.StartsWith("TracerPid:", StringComparison.Ordinal))
            {
                return int.TryParse(line.Substring("TracerPid:".Length).Trim(), out int pid) && pid != 0;
            }
        }
        return false;
    }

    [DllImport("kernel32.dll", EntryPoint = "IsDebuggerPresent")]
    private static extern bool Win32IsDebuggerPresent();

    // ---------------------------------------------------------------- strings

    private static unsafe sbyte* s_pLastRendererInfo;
    private static ulong s_LastRendererInfoSize;

    /// <summary>
    /// The description of the renderer made last in the process (it outlives that renderer), or
    /// an empty string before the first one.
    /// </summary>
    internal static unsafe sbyte* Renderer_GetGraphicsCardInfoOfLastRenderer()
    {
        lock (s_ViewerRegistryLock)
        {
            if (s_pLastRendererInfo == null)
            {
                s_pLastRendererInfo = NativeString("");
                s_LastRendererInfoSize = 1;
            }
            return s_pLastRendererInfo;
        }
    }

    /// <summary>Zero-terminated 8-bit copy of s in engine memory (s.Length + 1 bytes).</summary>
    internal static unsafe sbyte* NativeString(string s)
    {
        sbyte* p = (sbyte*)@new((ulong)s.Length + 1);
        for (int i = 0; i < s.Length; i++)
        {
            p[i] = (sbyte)(s[i] < 128 ? s[i] : '?');
        }
        p[s.Length] = 0;
        return p;
    }
}
