using System;
using MelsaRen;

/// <summary>
/// The settings of the window/GPU side of the native viewer, which is a stand-in: renderer
/// values, process-wide renderer settings (ambient occlusion, OpenCL, range-image GPU renderer,
/// driver workarounds) and the touch-screen state. Each keeps what is set and reads it back; the
/// touch buttons are laid out and hit-tested for real.
/// </summary>
internal partial class Module1
{
    // ---------------------------------------------------------------- renderer

    internal static unsafe Renderer.TransparencyRenderMode Renderer_GetTransparencyMode(Renderer* r) => (Renderer.TransparencyRenderMode)r->m_TransparencyMode;

    /// <summary>Modes outside the enum are ignored.</summary>
    internal static unsafe void Renderer_SetTransparencyMode(Renderer* r, Renderer.TransparencyRenderMode mode)
    {
        if (Enum.IsDefined(typeof(Renderer.TransparencyRenderMode), mode))
        {
            r->m_TransparencyMode = (int)mode;
        }
    }

    /// <summary>Null while no GPU was asked (the stand-in never asks one).</summary>
    internal static unsafe bool? Renderer_HasShaderSupport(Renderer* r)
    {
        return r->m_ShaderSupport < 0 ? null : r->m_ShaderSupport != 0;
    }

    internal static unsafe int Renderer_GetAntiAliasingSampleCount(Renderer* r) => r->m_AntiAliasingSampleCount;
    internal static unsafe double Renderer_GetTextOutlineDeviation(Renderer* r) => r->m_TextOutlineDeviation;
    internal static unsafe void Renderer_SetTextOutlineDeviation(Renderer* r, float deviation) { r->m_TextOutlineDeviation = deviation; }
    internal static unsafe void Renderer_SetAmdFlickringMitigation(Renderer* r, bool onOff) { r->m_AmdFlickeringMitigation = (byte)(onOff ? 1 : 0); }

    internal static unsafe void Renderer_SetMousePosition(Renderer* r, int x, int y)
    {
        r->m_MouseX = x;
        r->m_MouseY = y;
    }

    internal static unsafe bool Renderer_GetUseAmbientOcclusion(Renderer* r) => r->m_UseAmbientOcclusion != 0;

    /// <summary>
    /// Kept by the viewer for renderers made later, and handed to the current renderer if there
    /// is one.
    /// </summary>
    internal static unsafe void Viewer_SetUseAmbientOcclusion(MelsaRen.Viewer* v, bool onOff)
    {
        v->m_UseAmbientOcclusion = (byte)(onOff ? 1 : 0);
        if (v->m_pRenderer != null)
        {
            v->m_pRenderer->m_UseAmbientOcclusion = v->m_UseAmbientOcclusion;
        }
        v->m_RedrawPending = 1;
    }

    // ---------------------------------------------------------------- process-wide renderer settings

    private static DentalRenderer.GpuDriverWorkaroundFlags s_GpuDriverWorkaroundFlags;
    private static bool s_DisableOpenCL;
    private static bool s_RangeImageGPURendererSupportedGlobally;
    private static float s_AmbientOcclusionDistance = 1f;
    private static float s_AmbientOcclusionPower = 1f;
    private static int s_AmbientOcclusionKernelsize = 16;
    private static float s_AmbientOcclusionSpatialVariance = 1f;
    private static float s_AmbientOcclusionIntensityVariance = 1f;
    private static int s_AmbientOcclusionDownsamplingFactor = 1;
    private static float s_AmbientOcclusionOutputMinClamp;
    private static float s_AmbientOcclusionOutputMaxClamp = 1f;
    private static float s_AmbientOcclusionInputMinClamp;
    private static float s_AmbientOcclusionInputMaxClamp = 1f;
    private static bool s_AmbientOcclusionMultiBounceApprox;
    private static bool s_AmbientOcclusionUseCS;

    internal static DentalRenderer.GpuDriverWorkaroundFlags Renderer_GetRendererBugWorkaroundFlags() => s_GpuDriverWorkaroundFlags;
    internal static void Renderer_SetRendererBugWorkaroundFlags(DentalRenderer.GpuDriverWorkaroundFlags flags) { s_GpuDriverWorkaroundFlags = flags; }
    internal static bool Global_RenderWindow_DisableOpenCLGet() => s_DisableOpenCL;
    internal static void Global_RenderWindow_DisableOpenCLSet(bool value) { s_DisableOpenCL = value; }
    internal static bool Global_RenderWindow_RangeImageGPURendererSupportedGlobally_get() => s_RangeImageGPURendererSupportedGlobally;
    internal static void Global_RenderWindow_RangeImageGPURendererSupportedGlobally_set(bool value) { s_RangeImageGPURendererSupportedGlobally = value; }

    internal static float Renderer_GetAmbientOcclusionDistance() => s_AmbientOcclusionDistance;
    internal static void Renderer_SetAmbientOcclusionDistance(float value) { s_AmbientOcclusionDistance = value; }
    internal static float Renderer_GetAmbientOcclusionPower() => s_AmbientOcclusionPower;
    internal static void Renderer_SetAmbientOcclusionPower(float value) { s_AmbientOcclusionPower = value; }
    internal static int Renderer_GetAmbientOcclusionKernelsize() => s_AmbientOcclusionKernelsize;
    internal static void Renderer_SetAmbientOcclusionKernelsize(int value) { s_AmbientOcclusionKernelsize = value; }
    internal static float Renderer_GetAmbientOcclusionSpatialVariance() => s_AmbientOcclusionSpatialVariance;
    internal static void Renderer_SetAmbientOcclusionSpatialVariance(float value) { s_AmbientOcclusionSpatialVariance = value; }
    internal static float Renderer_GetAmbientOcclusionIntensityVariance() => s_AmbientOcclusionIntensityVariance;
    internal static void Renderer_SetAmbientOcclusionIntensityVariance(float value) { s_AmbientOcclusionIntensityVariance = value; }
    internal static int Renderer_GetAmbientOcclusionDownsamplingFactor() => s_AmbientOcclusionDownsamplingFactor;
    internal static void Renderer_SetAmbientOcclusionDownsamplingFactor(int value) { s_AmbientOcclusionDownsamplingFactor = value; }
    internal static float Renderer_GetAmbientOcclusionOutputMinClamp() => s_AmbientOcclusionOutputMinClamp;
    internal static void Renderer_SetAmbientOcclusionOutputMinClamp(float value) { s_AmbientOcclusionOutputMinClamp = value; }
    internal static float Renderer_GetAmbientOcclusionOutputMaxClamp() => s_AmbientOcclusionOutputMaxClamp;
    internal static void Renderer_SetAmbientOcclusionOutputMaxClamp(float value) { s_AmbientOcclusionOutputMaxClamp = value; }
    internal static float Renderer_GetAmbientOcclusionInputMinClamp() => s_AmbientOcclusionInputMinClamp;
    internal static void Renderer_SetAmbientOcclusionInputMinClamp(float value) { s_AmbientOcclusionInputMinClamp = value; }
    internal static float Renderer_GetAmbientOcclusionInputMaxClamp() => s_AmbientOcclusionInputMaxClamp;
    internal static void Renderer_SetAmbientOcclusionInputMaxClamp(float value) { s_AmbientOcclusionInputMaxClamp = value; }
    internal static bool Renderer_GetAmbientOcclusionMultiBounceApprox() => s_AmbientOcclusionMultiBounceApprox;
    internal static void Renderer_SetAmbientOcclusionMultiBounceApprox(bool value) { s_AmbientOcclusionMultiBounceApprox = value; }
    internal static bool Renderer_GetAmbientOcclusionUseCS() => s_AmbientOcclusionUseCS;
    internal static void Renderer_SetAmbientOcclusionUseCS(bool value) { s_AmbientOcclusionUseCS = value; }

    // ---------------------------------------------------------------- touch screen

    /// <summary>
    /// Process-wide: touch-down is reported with two coordinates, so the touch state survives a
    /// focus change. No touch driver is attached here, so it stays false.
    /// </summary>
    internal static bool Viewer_TouchScreenUseTwoCoordTouchDown() => s_TouchScreenUseTwoCoordTouchDown;
    private static bool s_TouchScreenUseTwoCoordTouchDown;

    /// <summary>
    /// True while the mouse messages come from a touch screen: a finger is down on a live
    /// viewer.
    /// </summary>
    internal static unsafe bool RenderWindow_TouchScreen_IsTouchScreenActive_WM_MOUSEMOVE()
    {
        lock (s_ViewerRegistryLock)
        {
            foreach (IntPtr p in s_LiveViewers)
            {
                if (((MelsaRen.Viewer*)p)->m_TouchFingersDown > 0)
                {
                    return true;
                }
            }
            return false;
        }
    }

    internal static unsafe bool RenderWindow_TouchScreenButtonsRenderedAtLeastOnce(MelsaRen.Viewer* v) => v->m_TouchButtonsRenderedAtLeastOnce != 0;
    internal static unsafe void RenderWindow_TouchScreenButtonsRenderedAtLeastOnce_set(MelsaRen.Viewer* v, bool value) { v->m_TouchButtonsRenderedAtLeastOnce = (byte)(value ? 1 : 0); }
    internal static unsafe void RenderWindow_TouchScreenButtonsAllowedToRender_set(MelsaRen.Viewer* v, bool value) { v->m_TouchButtonsAllowedToRender = (byte)(value ? 1 : 0); }

    /// <summary>No finger counts as on the screen any more.</summary>
    internal static unsafe void RenderWindow_TouchScreenResetTouchDownFingerDataNow(MelsaRen.Viewer* v) { v->m_TouchFingersDown = 0; }

    internal static unsafe bool RenderWindow_TouchScreenShowRulerWithTwoFingers(MelsaRen.Viewer* v) => v->m_TouchShowRulerWithTwoFingers != 0;
    internal static unsafe void RenderWindow_TouchScreenShowRulerWithTwoFingers_set(MelsaRen.Viewer* v, bool value) { v->m_TouchShowRulerWithTwoFingers = (byte)(value ? 1 : 0); }
    internal static unsafe int RenderWindow_TouchScreenButtonVisibilityByDefault_get(MelsaRen.Viewer* v) => v->m_TouchButtonVisibilityByDefault;
    internal static unsafe void RenderWindow_TouchScreenButtonVisibilityByDefault_set(MelsaRen.Viewer* v, int value) { v->m_TouchButtonVisibilityByDefault = value; }
    internal static unsafe bool RenderWindow_TouchScreenWasUsedOnceSinceStart(MelsaRen.Viewer* v) => v->m_TouchWasUsedOnceSinceStart != 0;
    internal static unsafe void RenderWindow_TouchScreenWasUsedOnceSinceStart_set(MelsaRen.Viewer* v, bool value) { v->m_TouchWasUsedOnceSinceStart = (byte)(value ? 1 : 0); }
    internal static unsafe bool RenderWindow_TouchScreenOneFingerRotationMode(MelsaRen.Viewer* v) => v->m_TouchOneFingerRotationMode != 0;
    internal static unsafe void RenderWindow_TouchScreenOneFingerRotationMode_set(MelsaRen.Viewer* v, bool value) { v->m_TouchOneFingerRotationMode = (byte)(value ? 1 : 0); }
    internal static unsafe int RenderWindow_TouchScreenThreeFingerRotationFlags(MelsaRen.Viewer* v) => v->m_TouchThreeFingerRotationFlags;
    internal static unsafe void RenderWindow_TouchScreenThreeFingerRotationFlags_set(MelsaRen.Viewer* v, int value) { v->m_TouchThreeFingerRotationFlags = value; }
    internal static unsafe float RenderWindow_TouchScreenThreeFingerRotationSpeedFactorXY(MelsaRen.Viewer* v) => v->m_TouchThreeFingerRotationSpeedFactorXY;
    internal static unsafe void RenderWindow_TouchScreenThreeFingerRotationSpeedFactorXY_set(MelsaRen.Viewer* v, float value) { v->m_TouchThreeFingerRotationSpeedFactorXY = value; }
    internal static unsafe float RenderWindow_TouchScreenThreeFingerRotationSpeedFactorZ(MelsaRen.Viewer* v) => v->m_TouchThreeFingerRotationSpeedFactorZ;
    internal static unsafe void RenderWindow_TouchScreenThreeFingerRotationSpeedFactorZ_set(MelsaRen.Viewer* v, float value) { v->m_TouchThreeFingerRotationSpeedFactorZ = value; }

    /// <summary>Kept for the next time touch input is switched on.</summary>
    internal static unsafe void RenderWindow_TouchScreenInitWithWantPalm_set(MelsaRen.Viewer* v, bool value) { v->m_TouchInitWithWantPalm = (byte)(value ? 1 : 0); }

    internal static unsafe int RenderWindow_TouchScreenFingersOnScreenCountRightNow(MelsaRen.Viewer* v) => v->m_TouchFingersDown;
    internal static unsafe int RenderWindow_TouchScreenWidgetMode_get(MelsaRen.Viewer* v) => v->m_TouchWidgetMode;
    internal static unsafe void RenderWindow_TouchScreenWidgetMode_set(MelsaRen.Viewer* v, int value) { v->m_TouchWidgetMode = value; }

    /// <summary>The widget works only while a widget mode is set and a finger is down.</summary>
    internal static unsafe bool RenderWindow_TouchScreenWidgetModeEnabledNow(MelsaRen.Viewer* v)
    {
        return v->m_TouchWidgetMode != 0 && v->m_TouchFingersDown > 0;
    }

    internal static unsafe float RenderWindow_TouchScreenWidgetModePixelSize(MelsaRen.Viewer* v) => v->m_TouchWidgetModePixelSize;
    internal static unsafe void RenderWindow_TouchScreenWidgetModePixelSize_set(MelsaRen.Viewer* v, float value) { v->m_TouchWidgetModePixelSize = value; }
    internal static unsafe float RenderWindow_TouchScreenWidgetDrawReductionFactor(MelsaRen.Viewer* v) => v->m_TouchWidgetDrawReductionFactor;
    internal static unsafe void RenderWindow_TouchScreenWidgetDrawReductionFactor_set(MelsaRen.Viewer* v, float value) { v->m_TouchWidgetDrawReductionFactor = value; }
    internal static unsafe float RenderWindow_TouchScreenWidgetMaxWorldSizeParameter(MelsaRen.Viewer* v) => v->m_TouchWidgetMaxWorldSizeParameter;
    internal static unsafe void RenderWindow_TouchScreenWidgetMaxWorldSizeParameter_set(MelsaRen.Viewer* v, float value) { v->m_TouchWidgetMaxWorldSizeParameter = value; }
    internal static unsafe float RenderWindow_TouchScreenWidgetVisualizationOpacity(MelsaRen.Viewer* v) => v->m_TouchWidgetVisualizationOpacity;
    internal static unsafe void RenderWindow_TouchScreenWidgetVisualizationOpacity_set(MelsaRen.Viewer* v, float value) { v->m_TouchWidgetVisualizationOpacity = value; }

    /// <summary>The finger-tip ray picks while the widget works with exactly one finger down.</summary>
    internal static unsafe bool RenderWindow_TouchScreenFingerTipRayIsCurrentlyUsed(MelsaRen.Viewer* v)
    {
        return RenderWindow_TouchScreenWidgetModeEnabledNow(v) && v->m_TouchFingersDown == 1;
    }

    /// <summary>
    /// The button images (textures of the viewer's renderer): button 0 is ctrl, button 1 is
    /// shift, each with its activated look. A null texture leaves its button out.
    /// </summary>
    internal static unsafe void RenderWindow_TouchScreen_SetButtonByImage(MelsaRen.Viewer* v, void* ctrl, void* shift, void* ctrlActivated, void* shiftActivated)
    {
        v->m_TouchTexCtrl = ctrl;
        v->m_TouchTexShift = shift;
        v->m_TouchTexCtrlActivated = ctrlActivated;
        v->m_TouchTexShiftActivated = shiftActivated;
        v->m_TouchButtonsRenderedAtLeastOnce = 0;
        v->m_RedrawPending = 1;
    }

    /// <summary>Sets the pressed state of the buttons; true when any of them changed.</summary>
    internal static unsafe bool RenderWindow_TouchScreen_SetButtonState(MelsaRen.Viewer* v, bool shift, bool ctrl, bool ctrlShift)
    {
        byte s = (byte)(shift ? 1 : 0), c = (byte)(ctrl ? 1 : 0), cs = (byte)(ctrlShift ? 1 : 0);
        bool changed = v->m_TouchShiftDown != s || v->m_TouchCtrlDown != c || v->m_TouchCtrlShiftDown != cs;
        v->m_TouchShiftDown = s;
        v->m_TouchCtrlDown = c;
        v->m_TouchCtrlShiftDown = cs;
        if (changed)
        {
            v->m_RedrawPending = 1;
        }
        return changed;
    }

    internal static unsafe bool RenderWindow_TouchScreen_SetButtonStateAllOff(MelsaRen.Viewer* v)
    {
        return RenderWindow_TouchScreen_SetButtonState(v, false, false, false);
    }

    internal static unsafe void RenderWindow_TouchScreen_SetButtonActivationStates(MelsaRen.Viewer* v, TouchScreenButtonActivationStates shiftButton, TouchScreenButtonActivationStates ctrlButton)
    {
        v->m_TouchShiftActivationState = (int)shiftButton;
        v->m_TouchCtrlActivationState = (int)ctrlButton;
    }

    /// <summary>
    /// Index of the button under the window position (0 ctrl, 1 shift), or -1. The buttons are
    /// TouchScreenButtonSizePixels squares in a row along the bottom-left corner,
    /// TouchScreenButtonMarginPixels apart and from the edges; only buttons with an image count,
    /// and none while the buttons may not be drawn. The later button lies on top.
    /// </summary>
    internal static unsafe int RenderWindow_TouchScreen_GetButtonIndexBelowMousePos(MelsaRen.Viewer* v, int mousePosX, int mousePosY)
    {
        if (v->m_TouchButtonsAllowedToRender == 0)
        {
            return -1;
        }
        int bottom = v->m_pCamera->m_View.ViewportHeight - TouchScreenButtonMarginPixels;
        int top = bottom - TouchScreenButtonSizePixels;
        for (int index = 1; index >= 0; index--)
        {
            void* texture = index == 0 ? v->m_TouchTexCtrl : v->m_TouchTexShift;
            int left = TouchScreenButtonMarginPixels + index * (TouchScreenButtonSizePixels + TouchScreenButtonMarginPixels);
            if (texture != null && mousePosX >= left && mousePosX < left + TouchScreenButtonSizePixels && mousePosY >= top && mousePosY < bottom)
            {
                return index;
            }
        }
        return -1;
    }

    internal static unsafe bool RenderWindow_TouchScreen_GetButtonToggling(MelsaRen.Viewer* v) => v->m_TouchButtonToggling != 0;
    internal static unsafe void RenderWindow_TouchScreen_SetButtonToggling(MelsaRen.Viewer* v, bool value) { v->m_TouchButtonToggling = (byte)(value ? 1 : 0); }
    internal static unsafe double RenderWindow_SuggestedControlPointSizeFactor(MelsaRen.Viewer* v) => v->m_SuggestedControlPointSizeFactor;
    internal static unsafe void RenderWindow_SuggestedControlPointSizeFactor_set(MelsaRen.Viewer* v, float value) { v->m_SuggestedControlPointSizeFactor = value; }

    // ---------------------------------------------------------------- 3D mouse, scale, auto-hide of obstructing objects

    /// <summary>Mode flags a new viewer starts with; setting them sets them on every live viewer.</summary>
    private static int s_Input3DMouseViewModeFlagsForAllViewers;

    internal static int Viewer_GetInput3DMouseViewModeFlagsForAllViewers() => s_Input3DMouseViewModeFlagsForAllViewers;

    /// <summary>
    /// Speed factors of the 3D mouse for rotation and translation, shared by all viewers; 1 is the
    /// device's own speed.
    /// </summary>
    private static float s_Input3DMouseRotationFactor = 1f;
    private static float s_Input3DMouseTranslationFactor = 1f;

    internal static float Viewer_GetInput3DMouseRotationFactorForAllViewers() => s_Input3DMouseRotationFactor;

    internal static void Viewer_SetInput3DMouseRotationFactorForAllViewers(float factor) { s_Input3DMouseRotationFactor = factor; }

    internal static float Viewer_GetInput3DMouseTranslationFactorForAllViewers() => s_Input3DMouseTranslationFactor;

    internal static void Viewer_SetInput3DMouseTranslationFactorForAllViewers(float factor) { s_Input3DMouseTranslationFactor = factor; }

    internal static unsafe void Viewer_SetInput3DMouseViewModeFlagsForAllViewers(int flags)
    {
        lock (s_ViewerRegistryLock)
        {
            s_Input3DMouseViewModeFlagsForAllViewers = flags;
            foreach (IntPtr p in s_LiveViewers)
            {
                ((MelsaRen.Viewer*)p)->m_Input3DMouseModeFlags = flags;
            }
        }
    }

    internal static unsafe int Viewer_GetInput3DMouseEnabled(MelsaRen.Viewer* v) => v->m_Input3DMouseEnabled;
    internal static unsafe void Viewer_EnableInput3DMouse(MelsaRen.Viewer* v) { v->m_Input3DMouseEnabled = 1; }
    internal static unsafe void Viewer_DisableInput3DMouse(MelsaRen.Viewer* v) { v->m_Input3DMouseEnabled = 0; }
    internal static unsafe int Viewer_GetInput3DMouseModeFlags(MelsaRen.Viewer* v) => v->m_Input3DMouseModeFlags;
    internal static unsafe void Viewer_SetInput3DMouseModeFlags(MelsaRen.Viewer* v, int flags) { v->m_Input3DMouseModeFlags = flags; }
    internal static unsafe bool Viewer_GetInput3DMouseDisableButtonBindings(MelsaRen.Viewer* v) => v->m_Input3DMouseDisableButtonBindings != 0;
    internal static unsafe void Viewer_SetInput3DMouseDisableButtonBindings(MelsaRen.Viewer* v, bool value) { v->m_Input3DMouseDisableButtonBindings = (byte)(value ? 1 : 0); }

    internal static unsafe bool Viewer_GetDrawScale(MelsaRen.Viewer* v) => v->m_DrawScale != 0;

    internal static unsafe void Viewer_SetDrawScale(MelsaRen.Viewer* v, bool value)
    {
        v->m_DrawScale = (byte)(value ? 1 : 0);
        v->m_RedrawPending = 1;
    }

    internal static unsafe int Viewer_GetInvisibleAutoHideObstructionStatusConsideredAnimationTimeMilliseconds(MelsaRen.Viewer* v) => v->m_InvisibleAutoHideAnimationTimeMilliseconds;

    /// <summary>Negative times count as 0 (no fade).</summary>
    internal static unsafe void Viewer_SetInvisibleAutoHideObstructionStatusConsideredAnimationTimeMilliseconds(MelsaRen.Viewer* v, int milliseconds)
    {
        v->m_InvisibleAutoHideAnimationTimeMilliseconds = Math.Max(0, milliseconds);
    }

    internal static unsafe bool Viewer_GetInvisibleAutoHideObstructionStatusConsidered(MelsaRen.Viewer* v) => v->m_InvisibleAutoHideConsidered != 0;

    internal static unsafe void Viewer_SetInvisibleAutoHideObstructionStatusConsidered(MelsaRen.Viewer* v, bool value)
    {
        v->m_InvisibleAutoHideConsidered = (byte)(value ? 1 : 0);
        v->m_RedrawPending = 1;
    }

    /// <summary>Running fades of auto-hidden objects jump to their end.</summary>
    internal static unsafe void Viewer_InvisibleAutoHideObstructionStatusAnimationsFinishNow(MelsaRen.Viewer* v)
    {
        if (v->m_InvisibleAutoHideAnimationsRunning != 0)
        {
            v->m_InvisibleAutoHideAnimationsRunning = 0;
            v->m_RedrawPending = 1;
        }
    }
}
