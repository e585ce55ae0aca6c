using System;
using System.Collections.Generic;
using System.Drawing;
using MelsaRen;
using VelneBex;
using Xunit;
using NativeViewer = MelsaRen.Viewer;

namespace VelneBex.Tests
{
    /// <summary>
    /// The native viewer, camera and renderer stand-in, driven through the engine's own functions
    /// (no managed Viewer can be created here).
    /// </summary>
    public unsafe class NativeViewerTests
    {
        private static float[] Transform(float* m, float x, float y, float z)
        {
            float[] r = new float[4];
            for (int row = 0; row < 4; row++)
            {
                r[row] = m[row] * x + m[4 + row] * y + m[8 + row] * z + m[12 + row];
            }
            return new[] { r[0] / r[3], r[1] / r[3], r[2] / r[3] };
        }

        private static void ZoomToUnitBox(NativeViewer* v)
        {
            float* min = stackalloc float[] { -1f, -1f, -1f };
            float* max = stackalloc float[] { 1f, 1f, 1f };
            Assert.True(Module1.Viewer_ZoomToBox(v, min, max));
        }

        [Fact]
        public void ViewerJob_CreateZoomDrawAndDestroy()
        {
            NativeViewer* v = Module1.Viewer_Create(IntPtr.Zero, 400, 200);
            try
            {
                Assert.Equal(1, MelsaRenNatives.ViewerIsAlive(v, 0));
                Assert.Equal(0, MelsaRenNatives.ViewerIsAlive(v, 1));
                Renderer* r = Module1.Viewer_InitializeRenderer(v, " /renderer_shader_oit /GPGPUSupportEnabled ", (int)RendererAPI.OpenGL4, 4);
                Assert.True(NativeViewerApi.GetRenderer(v) == r);
                Assert.Equal(Renderer.TransparencyRenderMode.OrderIndependent, Module1.Renderer_GetTransparencyMode(r));
                Assert.Equal(4, NativeViewerApi.GetAntiAliasingSampleCount(r));
                Assert.Null(Module1.Renderer_HasShaderSupport(r));
                Assert.Contains("stand-in", MelsaRenNatives.NativeStringToManaged(MelsaRenNatives.GetGraphicsCardInfoOfLastRenderer()));

                ZoomToUnitBox(v);
                // The bounding sphere (radius sqrt 3) fills the window's height.
                Assert.Equal(2 * Math.Sqrt(3), Module1.Viewer_GetViewHeight(v), 4);
                Assert.Equal(4 * Math.Sqrt(3), Module1.Viewer_GetViewWidth(v), 4);

                Module1.Viewer_SetBackgroundColor(v, Color.FromArgb(255, 10, 20, 30));
                using (Bitmap bmp = Module1.Viewer_DrawToImage(v, 30, 20, false, false))
                {
                    Assert.Equal(new Size(30, 20), bmp.Size);
                    Assert.Equal(Color.FromArgb(255, 10, 20, 30).ToArgb(), bmp.GetPixel(29, 19).ToArgb());
                }
                using (Bitmap bmp = Module1.Viewer_DrawToImage(v, 3, 2, true, true))
                {
                    Assert.Equal(0, bmp.GetPixel(1, 1).A);
                }
                Assert.Null(Module1.Viewer_DrawToImage(v, 0, 5, false, false));
                Assert.False(Module1.Viewer_IsDrawingOffscreen(v));
            }
            finally
            {
                Module1.Viewer_Destroy(v);
            }
            Assert.Equal(0, MelsaRenNatives.ViewerIsAlive(v, 0));
        }

        [Fact]
        public void CameraMatricesMapTheSceneIntoTheWindow()
        {
            CameraObject* cam = Module1.CameraObject_Create(400, 200);
            try
            {
                float* eye = stackalloc float[] { 5f, 0f, 0f };
                float* center = stackalloc float[] { 1f, 2f, 3f };
                float* up = stackalloc float[] { 0f, 1f, 1f };
                Assert.True(Module1.CameraObject_SetLookAt(cam, eye, center, up));
                Assert.False(Module1.CameraObject_SetLookAt(cam, eye, eye, up));

                // The render matrix puts the eye at the origin and the centre on -Z.
                float[] c = Transform(Module1.CameraObject_GetRenderMatrix(cam), 1f, 2f, 3f);
                Assert.Equal(0f, c[0], 4);
                Assert.Equal(0f, c[1], 4);
                Assert.Equal(-(float)Module1.CameraObject_GetImagePlaneDistanceToFocalPoint(cam), c[2], 4);

                foreach (CameraObject.ViewMode mode in new[] { CameraObject.ViewMode.Orthographic, CameraObject.ViewMode.Perspective })
                {
                    Module1.CameraObject_SetViewMode(cam, mode, true);
                    float* box0 = stackalloc float[] { 0f, 1f, 2f };
                    float* box1 = stackalloc float[] { 2f, 3f, 4f };
                    Assert.True(Module1.CameraObject_ZoomToBox(cam, box0, box1));
                    Assert.Equal(1.0, Module1.CameraObject_GetOrthographicZoomFactor(cam), 5);
                    // The box centre lands in the middle of the window, every corner inside it.
                    float[] mid = Transform(Module1.CameraObject_GetScreenMatrix(cam), 1f, 2f, 3f);
                    Assert.Equal(200f, mid[0], 2);
                    Assert.Equal(100f, mid[1], 2);
                    for (int i = 0; i < 8; i++)
                    {
                        float[] p = Transform(Module1.CameraObject_GetScreenMatrix(cam), (i & 1) * 2f, 1f + (i >> 1 & 1) * 2f, 2f + (i >> 2) * 2f);
                        Assert.InRange(p[0], 0f, 400f);
                        Assert.InRange(p[1], 0f, 200f);
                        Assert.InRange(p[2], 0f, 1f);
                    }
                }
                float* min = stackalloc float[] { 1f, 0f, 0f };
                float* max = stackalloc float[] { 0f, 1f, 1f };
                Assert.False(Module1.CameraObject_ZoomToBox(cam, min, max));
            }
            finally
            {
                Module1.CameraObject_Destroy(cam);
            }
        }

        [Fact]
        public void ViewModeSwitchKeepsSizesAndHonoursTheUserLock()
        {
            CameraObject* cam = Module1.CameraObject_Create(300, 300);
            var modes = new List<int>();
            var locks = new List<bool>();
            var callbacks = Module1.CameraObjectCallbacks_Create(modes.Add, (p, fov) => Assert.Equal(Module1.DefaultCameraFieldOfViewDegrees, fov), locks.Add);
            Module1.CameraObject_SetCallbacks(cam, callbacks);
            try
            {
                Module1.CameraObject_SetOrthographicViewWidth(cam, 8f);
                Module1.CameraObject_SetViewMode(cam, CameraObject.ViewMode.Perspective, true);
                Assert.True(Module1.CameraObject_GetPerspectiveViewMode(cam));
                Assert.Equal(8.0, Module1.CameraObject_GetViewHeight(cam), 4);

                Module1.CameraObject_SetViewWidth(cam, 4f);
                Module1.CameraObject_SetViewMode(cam, CameraObject.ViewMode.Orthographic, true);
                Assert.Equal(4.0, Module1.CameraObject_GetOrthographicViewHeight(cam), 4);
                Assert.Equal(new[] { 1, 0 }, modes);

                MelsaRen.CameraUtils.ViewModeChangeByUserLock userLock;
                Module1.CameraUtils_ViewModeChangeByUserLock_Init(&userLock, cam);
                Assert.True(Module1.CameraObject_IsViewModeChangeByUserLocked(cam));
                Assert.False(Module1.CameraObject_SetViewModeByUser(cam, CameraObject.ViewMode.Perspective));
                Module1.CameraUtils_ViewModeChangeByUserLock_Deinit(&userLock);
                Module1.CameraUtils_ViewModeChangeByUserLock_Deinit(&userLock);
                Assert.Equal(new[] { true, false }, locks);
                Assert.True(Module1.CameraObject_SetViewModeByUser(cam, CameraObject.ViewMode.PerspectiveImageViewer));
                Module1.CameraObject_ExitImageViewerModeToNextBestPerspectiveView(cam);
                Assert.Equal(CameraObject.ViewMode.Perspective, Module1.CameraObject_GetViewMode(cam));
                Assert.Equal(CameraObject.ViewMode.Perspective, Module1.CameraObject_ViewModeFromInt(7, CameraObject.ViewMode.Perspective));
                Assert.Equal(CameraObject.ViewMode.PerspectiveImageViewer, Module1.CameraObject_ViewModeFromInt(2, CameraObject.ViewMode.Orthographic));

                // The guard puts the view back as it was, mode included; the managed side
                // allocates the lock and the guard with these sizes.
                Assert.True(sizeof(MelsaRen.CameraUtils.ViewModeChangeByUserLock) <= 8 && sizeof(MelsaRen.CameraUtils.TemporaryViewSetupGuard) == 104);
                MelsaRen.CameraUtils.TemporaryViewSetupGuard guard;
                Module1.CameraUtils_TemporaryViewSetupGuard_Init(&guard, cam);
                Module1.CameraObject_SetViewMode(cam, CameraObject.ViewMode.Orthographic, false);
                Module1.CameraObject_SetOrthographicZoomFactor(cam, 3f);
                Module1.CameraUtils_TemporaryViewSetupGuard_Deinit(&guard);
                Assert.Equal(CameraObject.ViewMode.Perspective, Module1.CameraObject_GetViewMode(cam));
                Assert.Equal(4.0, Module1.CameraObject_GetViewWidth(cam), 4);
            }
            finally
            {
                Module1.CameraObject_SetCallbacks(cam, null);
                Module1.CameraObjectCallbacks_Destroy(callbacks);
                Module1.CameraObject_Destroy(cam);
            }
        }

        [Fact]
        public void MouseWheelZoomsWithinTheUserLimits()
        {
            NativeViewer* v = Module1.Viewer_Create(IntPtr.Zero, 200, 100);
            try
            {
                Module1.Viewer_SetViewWidth(v, 10f);
                Module1.Viewer_MouseWheel(v, 2f);
                Assert.Equal(10 / (1.1 * 1.1), Module1.Viewer_GetViewWidth(v), 4);

                Module1.Viewer_SetLimitUserZoom(v, true);
                Module1.Viewer_SetMaximumUserZoomWidth(v, 12f);
                Module1.Viewer_SetMinimumUserZoomHeight(v, 3f);
                Module1.Viewer_MouseWheel(v, -10f);
                Assert.Equal(12.0, Module1.Viewer_GetViewWidth(v), 4);
                Module1.Viewer_MouseWheel(v, 30f);
                Assert.Equal(3.0, Module1.Viewer_GetViewHeight(v), 4);

                Module1.Viewer_DisableUserZoom(v);
                Module1.Viewer_MouseWheel(v, -1f);
                Assert.Equal(3.0, Module1.Viewer_GetViewHeight(v), 4);
                Module1.Viewer_EnableUserZoom(v);
                Assert.False(Module1.Viewer_GetSuppressUserZoom(v));
            }
            finally
            {
                Module1.Viewer_Destroy(v);
            }
        }

        [Fact]
        public void DrawLoopInputFocusAndHibernation()
        {
            NativeViewer* a = Module1.Viewer_Create(IntPtr.Zero, 10, 10);
            NativeViewer* b = Module1.Viewer_Create(IntPtr.Zero, 10, 10);
            try
            {
                Assert.False(Module1.Viewer_Draw(a, 0));
                Module1.Viewer_InitializeRenderer(a, "", 0, -1);
                Assert.True(Module1.Viewer_Draw(a, 0));
                Assert.False(Module1.Viewer_Draw(a, 0));
                Module1.Viewer_InvalidateLastRenderResult(a, true, -1, -1, -1);
                Assert.False(Module1.Viewer_GetIsIdleViewerDrawn(a));
                Module1.SetViewerHibernation(a, true);
                Assert.False(Module1.Viewer_Draw(a, 0));
                Module1.SetViewerHibernation(a, false);
                Assert.True(Module1.Viewer_Draw(a, 0));
                Assert.True(Module1.Viewer_GetIsIdleViewerDrawn(a));

                NativeViewerApi.SetInputFocus(a, true);
                Module1.Viewer_QueryCallback_Got_KeyboardHotkey_DocumentActivation(b);
                Assert.True(NativeViewerApi.GetViewerWithInputFocus() == b);
                NativeViewerApi.SetInputFocus(a, false);
                Assert.True(NativeViewerApi.GetInputFocus(b));
            }
            finally
            {
                Module1.Viewer_Destroy(a);
                Module1.Viewer_Destroy(b);
            }
            Assert.True(NativeViewerApi.GetViewerWithInputFocus() == null);
        }

        [Fact]
        public void ViewClipPlanesAreKeptByID()
        {
            NativeViewer* v = Module1.Viewer_Create(IntPtr.Zero, 10, 10);
            try
            {
                Assert.True(Module1.Viewer_SetViewClipPlane(v, 7, 0f, 0f, 2f, 4f));
                Assert.False(Module1.Viewer_SetViewClipPlane(v, 8, 0f, 0f, 0f, 1f));
                float* plane = stackalloc float[4];
                Assert.True(Module1.Viewer_GetViewClipPlane(v, 7, plane));
                Assert.Equal(1f, plane[2]);
                Assert.Equal(2f, plane[3]);
                Assert.True(Module1.Viewer_GetViewClipPlaneEnabled(v, 7));
                Module1.Viewer_SetViewClipPlaneEnabled(v, 7, false);
                Module1.Viewer_SetViewClipPlaneEnabled(v, 9, true);
                Assert.False(Module1.Viewer_GetViewClipPlaneEnabled(v, 7));
                Assert.False(Module1.Viewer_GetViewClipPlaneEnabled(v, 9));
                Assert.Equal(1f, Module1.Viewer_GetViewClipPlaneIntersectionLineWidth(v, 7));

                for (int id = 100; id < 100 + Module1.MaxViewClipPlanes - 1; id++)
                {
                    Assert.True(Module1.Viewer_SetViewClipPlane(v, id, 1f, 0f, 0f, 0f));
                }
                Assert.False(Module1.Viewer_SetViewClipPlane(v, 1, 1f, 0f, 0f, 0f));
                int* ids = stackalloc int[2];
                Assert.Equal(Module1.MaxViewClipPlanes, Module1.Viewer_GetViewClipPlaneIDs(v, ids, 2));
                Assert.Equal(7, ids[0]);
                Module1.Viewer_RemoveViewClipPlane(v, 7);
                Assert.False(Module1.Viewer_GetViewClipPlane(v, 7, plane));
                Assert.True(Module1.Viewer_SetViewClipPlane(v, 1, 1f, 0f, 0f, 0f));
            }
            finally
            {
                Module1.Viewer_Destroy(v);
            }
        }

        [Fact]
        public void TouchButtonsOverlayAndKioskView()
        {
            NativeViewer* v = Module1.Viewer_Create(IntPtr.Zero, 300, 200);
            try
            {
                int tex = 0;
                // Only the shift button has an image: it is the second square from the left.
                Module1.RenderWindow_TouchScreen_SetButtonByImage(v, null, &tex, null, null);
                Assert.Equal(1, Module1.RenderWindow_TouchScreen_GetButtonIndexBelowMousePos(v, 8 + 64 + 8 + 1, 200 - 8 - 1));
                Assert.Equal(-1, Module1.RenderWindow_TouchScreen_GetButtonIndexBelowMousePos(v, 10, 190));
                Module1.RenderWindow_TouchScreenButtonsAllowedToRender_set(v, false);
                Assert.Equal(-1, Module1.RenderWindow_TouchScreen_GetButtonIndexBelowMousePos(v, 81, 191));
                Assert.True(Module1.RenderWindow_TouchScreen_SetButtonState(v, true, false, false));
                Assert.False(Module1.RenderWindow_TouchScreen_SetButtonState(v, true, false, false));
                Assert.True(Module1.RenderWindow_TouchScreen_SetButtonStateAllOff(v));

                // The overlay keeps a copy of the asked part of the source pixels.
                uint* src = stackalloc uint[] { 1, 2, 3, 4, 5, 6 };
                Module1.Viewer_SetOverlayOrUnderlayImage(v, true, (ColorRGBA*)src, 1, 0, 2, 2, 12, 5, 6);
                uint* copy = (uint*)v->m_Overlay.m_pPixels;
                Assert.Equal(new uint[] { 2, 3, 5, 6 }, new[] { copy[0], copy[1], copy[2], copy[3] });
                src[1] = 99;
                Assert.Equal(2u, copy[0]);
                Module1.DestroyNativeOverlayOrUnderlayImage(v, true);
                Assert.True(v->m_Overlay.m_pPixels == null);

                NativeViewerApi.SetKioskMode(v, 1);
                NativeViewerApi.SetKioskModeAnimationRunning(v, 1);
                Assert.Equal(1, Module1.Viewer_GetIsAnimationRunning(v));
                Module1.Viewer_SetViewWidth(v, 6f);
                NativeViewerApi.SetKioskModeDefaultViewToCurrentView(v);
                Assert.Equal(6f, v->m_KioskDefaultView.OrthoWidth);
                NativeViewerApi.SetKioskMode(v, 0);
                Assert.Equal(0, NativeViewerApi.GetKioskModeAnimationRunning(v));
                // Entering kiosk mode starts from its default view.
                Module1.Viewer_SetViewWidth(v, 9f);
                NativeViewerApi.SetKioskMode(v, 1);
                Assert.Equal(6.0, Module1.Viewer_GetViewWidth(v), 4);

                // The turntable turns the eye around the up axis: a quarter turn in one second.
                NativeViewerApi.SetKioskModeRotationAngleSpeed(v, (float)(Math.PI / 2));
                Module1.Viewer_StepKioskAnimation(v, 1000);
                Module1.Viewer_StepKioskAnimation(v, 1000 + System.Diagnostics.Stopwatch.Frequency);
                float* eye = stackalloc float[3];
                Module1.CameraObject_GetEye(Module1.Viewer_GetCamera(v), eye);
                Assert.Equal(10f, eye[0], 3);
                Assert.Equal(0f, eye[2], 3);
            }
            finally
            {
                Module1.Viewer_Destroy(v);
            }
        }

        [Fact]
        public void PrintfReachesTheViewers()
        {
            NativeViewer* v = Module1.Viewer_Create(IntPtr.Zero, 10, 10);
            var got = new List<string>();
            try
            {
                Module1.Viewer_SetPrintfCallback(v, (msg, level) => got.Add(level + ":" + msg));
                Module1.ViewerDotNet_MyPrintf("hello", 0);
                MelsaRenNatives.Error("bad");
                MelsaRenNatives.Error(3, "worse");
                Assert.Equal(new[] { "0:hello", "1:bad", "3:worse" }, got);
            }
            finally
            {
                Module1.Viewer_Destroy(v);
            }
        }

        [Fact]
        public void NoNativeDebuggerIsReported()
        {
            // The tests run without a native debugger attached.
            Assert.False(Module1.IsDebuggerNativePresent());
        }

        [Fact]
        public void CameraFovFrustumOffsetAndMatrixCopy()
        {
            CameraObject* cam = Module1.CameraObject_Create(200, 100);
            try
            {
                float fovSeen = float.NaN;
                VelneBex.CameraUtils.CameraObjectCallbacks* cb = Module1.CameraObjectCallbacks_Create(null, (on, fov) => fovSeen = fov, null);
                Module1.CameraObject_SetCallbacks(cam, cb);

                // Orthographic: the FOV is kept but nobody hears of it; the range is 1..179.
                Module1.CameraObject_SetPerspectiveViewFOV(cam, 500f, false);
                Assert.Equal(179.0, Module1.CameraObject_GetPerspectiveViewFOV(cam), 4);
                Assert.True(float.IsNaN(fovSeen));

                // Perspective, keeping sizes: the frustum at the centre keeps its height.
                Module1.CameraObject_SetViewMode(cam, CameraObject.ViewMode.Perspective, true);
                double distance = Module1.CameraObject_GetImagePlaneDistanceToFocalPoint(cam);
                double height = 2 * distance * Math.Tan(179.0 * Math.PI / 360.0);
                Module1.CameraObject_SetPerspectiveViewFOV(cam, 60f, true);
                Assert.Equal(60f, fovSeen);
                double distance60 = Module1.CameraObject_GetImagePlaneDistanceToFocalPoint(cam);
                Assert.Equal(height, 2 * distance60 * Math.Tan(Math.PI / 6), 2);

                float* offset = stackalloc float[] { 0.25f, -0.5f, 0f };
                Module1.CameraObject_SetViewFrustumOffset(cam, offset);
                float* back = stackalloc float[3];
                Module1.CameraObject_GetViewFrustumOffset(cam, back);
                Assert.Equal(new[] { 0.25f, -0.5f, 0f }, new[] { back[0], back[1], back[2] });

                // The copy reads the camera's block as it is and leaves it to the camera.
                float* render = Module1.CameraObject_GetRenderMatrix(cam);
                Matrix4 m = Module1.Matrix4FromNative(render);
                for (int i = 0; i < 16; i++)
                {
                    Assert.Equal(render[i], m[i], 6);
                }
                Assert.True(Module1.CameraObject_GetRenderMatrix(cam) == render);

                Module1.CameraObject_SetCallbacks(cam, null);
                Module1.CameraObjectCallbacks_Destroy(cb);
            }
            finally
            {
                Module1.CameraObject_Destroy(cam);
            }
        }


        // A frame drawn on request: whether its view, its screen matrix changed and input came before it.
        private static bool[] DrawnChanges(NativeViewer* v)
        {
            Module1.Viewer_InvalidateLastRenderResult(v, true, -1, -1, -1);
            Assert.True(Module1.Viewer_Draw(v, 0L));
            return new[] { Module1.Viewer_GetDrawnViewChanged(v), Module1.Viewer_GetDrawnScreenMatrixChanged(v), Module1.Viewer_GetDrawnAfterInput(v) };
        }

        [Fact]
        public void DrawnFrameTellsWhetherViewScreenMatrixOrInputChanged()
        {
            NativeViewer* v = Module1.Viewer_Create(IntPtr.Zero, 200, 100);
            try
            {
                Module1.Viewer_InitializeRenderer(v, "", (int)RendererAPI.OpenGL4, 0);
                Assert.Equal(new[] { true, true, false }, DrawnChanges(v));
                Assert.Equal(new[] { false, false, false }, DrawnChanges(v));
                Module1.Viewer_MousePan(v, 10, 0);
                Assert.Equal(new[] { true, true, false }, DrawnChanges(v));
                Module1.Viewer_SetMousePosition(v, 5, 5);
                Assert.Equal(new[] { false, false, true }, DrawnChanges(v));
                Assert.Equal(new[] { false, false, false }, DrawnChanges(v));
                // Twice the window at the same aspect: the same view, another screen matrix.
                Module1.Viewer_SetViewportSize(v, 400, 200);
                Assert.Equal(new[] { false, true, false }, DrawnChanges(v));
            }
            finally
            {
                Module1.Viewer_Destroy(v);
            }
        }
    }
}
