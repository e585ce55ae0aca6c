using System;
using System.Runtime.InteropServices;
using MelsaRen;
using CameraObjectCallbacks = VelneBex.CameraUtils.CameraObjectCallbacks;
using TemporaryViewSetupGuard = MelsaRen.CameraUtils.TemporaryViewSetupGuard;
using ViewModeChangeByUserLock = MelsaRen.CameraUtils.ViewModeChangeByUserLock;

/// <summary>
/// The native camera: view and projection math in floats over MelsaRen.CameraObject, the view
/// mode with its user lock, the temporary view guard and the callbacks to ViewerCamera.
/// </summary>
internal partial class Module1
{
    internal const float DefaultCameraFieldOfViewDegrees = 30f;

    internal static unsafe CameraObject* CameraObject_Create(int viewportWidth, int viewportHeight)
    {
        CameraObject* cam = (CameraObject*)NewCleared((ulong)sizeof(CameraObject));
        CameraViewState* v = &cam->m_View;
        // Looks down -Z at the origin with +Y up, showing a 2 x 2 square around the origin.
        v->Eye[2] = 10f;
        v->Up[1] = 1f;
        v->FieldOfViewDegrees = DefaultCameraFieldOfViewDegrees;
        v->Near = 0.01f;
        v->Far = 1000f;
        v->ViewMode = (int)CameraObject.ViewMode.Orthographic;
        CameraObject_SetViewportSize(cam, viewportWidth, viewportHeight);
        CameraObject_SetOrthographicViewHeight(cam, 2f);
        v->ZoomReferenceWidth = v->OrthoWidth;
        return cam;
    }

    internal static unsafe void CameraObject_Destroy(CameraObject* cam)
    {
        if (cam != null)
        {
            delete(cam, (ulong)sizeof(CameraObject));
        }
    }

    /// <summary>
    /// The window size in pixels (at least 1 x 1). The orthographic width stays, the height
    /// follows the new aspect ratio.
    /// </summary>
    internal static unsafe void CameraObject_SetViewportSize(CameraObject* cam, int width, int height)
    {
        cam->m_View.ViewportWidth = Math.Max(1, width);
        cam->m_View.ViewportHeight = Math.Max(1, height);
        if (cam->m_View.OrthoWidth > 0f)
        {
            CameraObject_SetOrthographicViewWidth(cam, cam->m_View.OrthoWidth);
        }
    }

    internal static unsafe float CameraObject_GetAspectRatio(CameraObject* cam)
    {
        return cam->m_View.ViewportWidth / (float)cam->m_View.ViewportHeight;
    }

    // ---------------------------------------------------------------- eye, centre, up

    internal static unsafe void CameraObject_GetEye(CameraObject* cam, float* xyz) { Copy3(cam->m_View.Eye, xyz); }
    internal static unsafe void CameraObject_GetCenter(CameraObject* cam, float* xyz) { Copy3(cam->m_View.Center, xyz); }
    internal static unsafe void CameraObject_GetUp(CameraObject* cam, float* xyz) { Copy3(cam->m_View.Up, xyz); }

    /// <summary>
    /// Sets eye, centre and up together. Refused (false) when the eye equals the centre or the up
    /// vector is parallel to the view direction; the up vector is stored orthogonal to the view
    /// direction and of length 1.
    /// </summary>
    internal static unsafe bool CameraObject_SetLookAt(CameraObject* cam, float* eye, float* center, float* up)
    {
        float* dir = stackalloc float[3];
        float* side = stackalloc float[3];
        float* trueUp = stackalloc float[3];
        Sub3(center, eye, dir);
        if (!Normalize3(dir))
        {
            return false;
        }
        Cross3(dir, up, side);
        if (!Normalize3(side))
        {
            return false;
        }
        Cross3(side, dir, trueUp);
        Copy3(eye, cam->m_View.Eye);
        Copy3(center, cam->m_View.Center);
        Copy3(trueUp, cam->m_View.Up);
        return true;
    }

    /// <summary>Unit vector from the eye to the centre.</summary>
    internal static unsafe void CameraObject_GetViewDirection(CameraObject* cam, float* xyz)
    {
        Sub3(cam->m_View.Center, cam->m_View.Eye, xyz);
        Normalize3(xyz);
    }

    /// <summary>
    /// Distance from the eye (the image plane) to the focal point, the centre the camera looks at
    /// and rotates around.
    /// </summary>
    internal static unsafe double CameraObject_GetImagePlaneDistanceToFocalPoint(CameraObject* cam)
    {
        float* d = stackalloc float[3];
        Sub3(cam->m_View.Center, cam->m_View.Eye, d);
        return Math.Sqrt(Dot3(d, d));
    }

    // ---------------------------------------------------------------- orthographic size and zoom

    internal static unsafe double CameraObject_GetOrthographicViewWidth(CameraObject* cam) => cam->m_View.OrthoWidth;
    internal static unsafe double CameraObject_GetOrthographicViewHeight(CameraObject* cam) => cam->m_View.OrthoHeight;

    /// <summary>
    /// Width of the orthographic view in world units; the height follows with the viewport's
    /// aspect ratio. Values that are not positive and finite are ignored.
    /// </summary>
    internal static unsafe void CameraObject_SetOrthographicViewWidth(CameraObject* cam, float w)
    {
        if (!(w > 0f) || float.IsInfinity(w))
        {
            return;
        }
        cam->m_View.OrthoWidth = w;
        cam->m_View.OrthoHeight = w / CameraObject_GetAspectRatio(cam);
    }

    internal static unsafe void CameraObject_SetOrthographicViewHeight(CameraObject* cam, float h)
    {
        if (!(h > 0f) || float.IsInfinity(h))
        {
            return;
        }
        cam->m_View.OrthoHeight = h;
        cam->m_View.OrthoWidth = h * CameraObject_GetAspectRatio(cam);
    }

    /// <summary>
    /// 1 at the width of the last zoom to a box, 2 when the view is half as wide (twice as close).
    /// </summary>
    internal static unsafe double CameraObject_GetOrthographicZoomFactor(CameraObject* cam)
    {
        return cam->m_View.ZoomReferenceWidth / cam->m_View.OrthoWidth;
    }

    internal static unsafe void CameraObject_SetOrthographicZoomFactor(CameraObject* cam, float zf)
    {
        if (zf > 0f)
        {
            CameraObject_SetOrthographicViewWidth(cam, cam->m_View.ZoomReferenceWidth / zf);
        }
    }

    /// <summary>Pixels per world unit of the orthographic view.</summary>
    internal static unsafe double CameraObject_GetOrthographicZoomFactorRelativeToPixelSize(CameraObject* cam)
    {
        return cam->m_View.ViewportWidth / (double)cam->m_View.OrthoWidth;
    }

    /// <summary>
    /// Width of the view at the focal point: the orthographic width, or in perspective the width
    /// of the frustum at the centre's distance.
    /// </summary>
    internal static unsafe double CameraObject_GetViewWidth(CameraObject* cam)
    {
        if (!CameraObject_GetPerspectiveViewMode(cam))
        {
            return cam->m_View.OrthoWidth;
        }
        return PerspectiveHeightAt(cam, CameraObject_GetImagePlaneDistanceToFocalPoint(cam)) * CameraObject_GetAspectRatio(cam);
    }

    internal static unsafe double CameraObject_GetViewHeight(CameraObject* cam)
    {
        if (!CameraObject_GetPerspectiveViewMode(cam))
        {
            return cam->m_View.OrthoHeight;
        }
        return PerspectiveHeightAt(cam, CameraObject_GetImagePlaneDistanceToFocalPoint(cam));
    }

    /// <summary>
    /// Sets the view width at the focal point: in orthographic mode the view size, in
    /// perspective the eye moves along the view axis until the frustum has that width at the
    /// centre.
    /// </summary>
    internal static unsafe void CameraObject_SetViewWidth(CameraObject* cam, float w)
    {
        if (!(w > 0f) || float.IsInfinity(w))
        {
            return;
        }
        CameraObject_SetOrthographicViewWidth(cam, w);
        if (CameraObject_GetPerspectiveViewMode(cam))
        {
            MoveEyeToFocalDistance(cam, DistanceForPerspectiveHeight(cam, w / CameraObject_GetAspectRatio(cam)));
        }
    }

    internal static unsafe void CameraObject_SetViewHeight(CameraObject* cam, float h)
    {
        if (!(h > 0f) || float.IsInfinity(h))
        {
            return;
        }
        CameraObject_SetOrthographicViewHeight(cam, h);
        if (CameraObject_GetPerspectiveViewMode(cam))
        {
            MoveEyeToFocalDistance(cam, DistanceForPerspectiveHeight(cam, h));
        }
    }

    /// <summary>
    /// Looks at the box from the current direction and fits it into the view: the centre goes to
    /// the box centre, the bounding sphere fills the smaller side of the window (in perspective it
    /// touches the frustum's sides), the depth range
    /// encloses the sphere, and the zoom factor becomes 1. An empty box (min above max) is
    /// refused.
    /// </summary>
    internal static unsafe bool CameraObject_ZoomToBox(CameraObject* cam, float* boxMin, float* boxMax)
    {
        if (boxMin[0] > boxMax[0] || boxMin[1] > boxMax[1] || boxMin[2] > boxMax[2])
        {
            return false;
        }
        float* center = stackalloc float[3];
        float* half = stackalloc float[3];
        for (int i = 0; i < 3; i++)
        {
            center[i] = 0.5f * (boxMin[i] + boxMax[i]);
            half[i] = 0.5f * (boxMax[i] - boxMin[i]);
        }
        float radius = (float)Math.Sqrt(Dot3(half, half));
        if (radius <= 0f)
        {
            // A single point: show a unit-sized neighbourhood around it.
            radius = 0.5f;
        }
        float aspect = CameraObject_GetAspectRatio(cam);
        float height = aspect >= 1f ? 2f * radius : 2f * radius / aspect;
        CameraObject_SetOrthographicViewHeight(cam, height);
        cam->m_View.ZoomReferenceWidth = cam->m_View.OrthoWidth;

        // In perspective the sphere must fit the narrower opening angle of the frustum.
        double halfAngle = Math.Atan(Math.Tan(cam->m_View.FieldOfViewDegrees * Math.PI / 360.0) * Math.Min(1f, aspect));
        float distance = CameraObject_GetPerspectiveViewMode(cam)
            ? (float)(radius / Math.Sin(halfAngle))
            : 2f * radius;
        float* dir = stackalloc float[3];
        CameraObject_GetViewDirection(cam, dir);
        Copy3(center, cam->m_View.Center);
        for (int i = 0; i < 3; i++)
        {
            cam->m_View.Eye[i] = center[i] - dir[i] * distance;
        }
        cam->m_View.Near = Math.Max(distance - radius, distance * 0.001f);
        cam->m_View.Far = distance + radius;
        return true;
    }

    /// <summary>
    /// Moves the focal point to the middle of the depth range, on the view axis; the eye and the
    /// direction stay.
    /// </summary>
    internal static unsafe void CameraObject_LookAtFrustumCenter(CameraObject* cam)
    {
        float* dir = stackalloc float[3];
        CameraObject_GetViewDirection(cam, dir);
        float d = 0.5f * (cam->m_View.Near + cam->m_View.Far);
        for (int i = 0; i < 3; i++)
        {
            cam->m_View.Center[i] = cam->m_View.Eye[i] + dir[i] * d;
        }
    }

    /// <summary>
    /// Turns the eye and the up vector by angle radians around the axis through the focal point
    /// (right-handed); the focal point stays. A zero axis leaves the camera as it is.
    /// </summary>
    internal static unsafe void CameraObject_RotateAroundCenter(CameraObject* cam, float* axis, float angle)
    {
        float* k = stackalloc float[3];
        float* offset = stackalloc float[3];
        Copy3(axis, k);
        if (!Normalize3(k))
        {
            return;
        }
        Sub3(cam->m_View.Eye, cam->m_View.Center, offset);
        RotateRodrigues(offset, k, angle);
        RotateRodrigues(cam->m_View.Up, k, angle);
        for (int i = 0; i < 3; i++)
        {
            cam->m_View.Eye[i] = cam->m_View.Center[i] + offset[i];
        }
    }

    /// <summary>v turned by angle around the unit axis k (Rodrigues' formula).</summary>
    private static unsafe void RotateRodrigues(float* v, float* k, float angle)
    {
        float* kxv = stackalloc float[3];
        Cross3(k, v, kxv);
        float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle), kv = Dot3(k, v);
        for (int i = 0; i < 3; i++)
        {
            v[i] = v[i] * c + kxv[i] * s + k[i] * kv * (1f - c);
        }
    }

    // ---------------------------------------------------------------- view mode

    /// <summary>The mode with number i, or the fallback when i names none.</summary>
    internal static CameraObject.ViewMode CameraObject_ViewModeFromInt(int i, CameraObject.ViewMode fallback)
    {
        return Enum.IsDefined(typeof(CameraObject.ViewMode), i) ? (CameraObject.ViewMode)i : fallback;
    }

    internal static unsafe CameraObject.ViewMode CameraObject_GetViewMode(CameraObject* cam) => (CameraObject.ViewMode)cam->m_View.ViewMode;

    /// <summary>True for both perspective modes.</summary>
    internal static unsafe bool CameraObject_GetPerspectiveViewMode(CameraObject* cam)
    {
        return cam->m_View.ViewMode != (int)CameraObject.ViewMode.Orthographic;
    }

    internal static unsafe double CameraObject_GetPerspectiveViewFOV(CameraObject* cam) => cam->m_View.FieldOfViewDegrees;

    /// <summary>
    /// Switches the projection. With tryKeepingObjectSizesOnScreenFixed, things at the focal
    /// point keep their size on screen: going to perspective, the eye moves to the distance at
    /// which the frustum is as high as the orthographic view; going to orthographic, the view
    /// becomes as high as the frustum at the centre. The camera's handlers hear of the change.
    /// </summary>
    internal static unsafe void CameraObject_SetViewMode(CameraObject* cam, CameraObject.ViewMode mode, bool tryKeepingObjectSizesOnScreenFixed)
    {
        if (!Enum.IsDefined(typeof(CameraObject.ViewMode), mode) || (int)mode == cam->m_View.ViewMode)
        {
            return;
        }
        bool wasPerspective = CameraObject_GetPerspectiveViewMode(cam);
        bool toPerspective = mode != CameraObject.ViewMode.Orthographic;
        if (tryKeepingObjectSizesOnScreenFixed && wasPerspective != toPerspective)
        {
            if (toPerspective)
            {
                MoveEyeToFocalDistance(cam, DistanceForPerspectiveHeight(cam, cam->m_View.OrthoHeight));
            }
            else
            {
                CameraObject_SetOrthographicViewHeight(cam, (float)PerspectiveHeightAt(cam, CameraObject_GetImagePlaneDistanceToFocalPoint(cam)));
            }
        }
        cam->m_View.ViewMode = (int)mode;
        CameraObjectCallbacks* cb = cam->m_pCallbacks;
        if (cb != null)
        {
            (cb->m_OnViewModeChanged.Target as Action<int>)?.Invoke((int)mode);
            if (wasPerspective != toPerspective)
            {
                (cb->m_OnPerspectiveChanged.Target as Action<bool, float>)?.Invoke(toPerspective, cam->m_View.FieldOfViewDegrees);
            }
        }
    }

    /// <summary>
    /// A view mode change asked for by the user: refused (false) while a ViewModeChangeByUserLock
    /// holds the camera, otherwise done as SetViewMode with sizes kept (true).
    /// </summary>
    internal static unsafe bool CameraObject_SetViewModeByUser(CameraObject* cam, CameraObject.ViewMode mode)
    {
        if (CameraObject_IsViewModeChangeByUserLocked(cam) || !Enum.IsDefined(typeof(CameraObject.ViewMode), mode))
        {
            return false;
        }
        CameraObject_SetViewMode(cam, mode, true);
        return true;
    }

    /// <summary>Leaves the image viewer mode for plain perspective; other modes stay.</summary>
    internal static unsafe void CameraObject_ExitImageViewerModeToNextBestPerspectiveView(CameraObject* cam)
    {
        if (cam->m_View.ViewMode == (int)CameraObject.ViewMode.PerspectiveImageViewer)
        {
            CameraObject_SetViewMode(cam, CameraObject.ViewMode.Perspective, false);
        }
    }

    internal static unsafe bool CameraObject_IsViewModeChangeByUserLocked(CameraObject* cam) => cam->m_ViewModeChangeByUserLocks > 0;

    /// <summary>
    /// Sets the perspective field of view (degrees, kept within 1..179). With
    /// tryKeepingObjectSizesOnScreenFixed the eye moves so that the frustum at the centre keeps
    /// its height. Listeners of the perspective state hear of it while perspective is on.
    /// </summary>
    internal static unsafe void CameraObject_SetPerspectiveViewFOV(CameraObject* cam, float fovDegrees, bool tryKeepingObjectSizesOnScreenFixed)
    {
        if (float.IsNaN(fovDegrees))
        {
            return;
        }
        float fov = Math.Max(1f, Math.Min(179f, fovDegrees));
        double height = PerspectiveHeightAt(cam, CameraObject_GetImagePlaneDistanceToFocalPoint(cam));
        cam->m_View.FieldOfViewDegrees = fov;
        if (tryKeepingObjectSizesOnScreenFixed)
        {
            MoveEyeToFocalDistance(cam, DistanceForPerspectiveHeight(cam, height));
        }
        CameraObjectCallbacks* cb = cam->m_pCallbacks;
        if (cb != null && CameraObject_GetPerspectiveViewMode(cam))
        {
            (cb->m_OnPerspectiveChanged.Target as Action<bool, float>)?.Invoke(true, fov);
        }
    }

    /// <summary>The shift of the view frustum off the view axis (x, y; z unused).</summary>
    internal static unsafe void CameraObject_GetViewFrustumOffset(CameraObject* cam, float* xyz) { Copy3(cam->m_FrustumOffset, xyz); }

    internal static unsafe void CameraObject_SetViewFrustumOffset(CameraObject* cam, float* xyz) { Copy3(xyz, cam->m_FrustumOffset); }

    /// <summary>
    /// A native 16-float matrix (the camera's blocks) as a Matrix4; the block stays the camera's.
    /// </summary>
    internal static unsafe VelneBex.Matrix4 Matrix4FromNative(float* matrix16) => new VelneBex.Matrix4((IntPtr)matrix16, false);

    // ---------------------------------------------------------------- matrices

    /// <summary>
    /// World to camera (look-at) matrix: the eye at the origin looking down -Z with the up vector
    /// on +Y. 16 floats, column-major, valid until the next call on this camera.
    /// </summary>
    internal static unsafe float* CameraObject_GetRenderMatrix(CameraObject* cam)
    {
        float* m = cam->m_RenderMatrix;
        float* f = stackalloc float[3];
        float* s = stackalloc float[3];
        float* u = stackalloc float[3];
        CameraObject_GetViewDirection(cam, f);
        Cross3(f, cam->m_View.Up, s);
        Normalize3(s);
        Cross3(s, f, u);
        float* e = cam->m_View.Eye;
        SetIdentity(m);
        for (int c = 0; c < 3; c++)
        {
            m[c * 4 + 0] = s[c];
            m[c * 4 + 1] = u[c];
            m[c * 4 + 2] = -f[c];
        }
        m[12] = -Dot3(s, e);
        m[13] = -Dot3(u, e);
        m[14] = Dot3(f, e);
        return m;
    }

    /// <summary>
    /// Camera to clip space: glOrtho over the orthographic view or gluPerspective over the field
    /// of view, with the camera's depth range mapped to -1..1.
    /// </summary>
    internal static unsafe float* CameraObject_GetProjectionMatrix(CameraObject* cam)
    {
        float* m = cam->m_ProjectionMatrix;
        float n = cam->m_View.Near, f = cam->m_View.Far;
        for (int i = 0; i < 16; i++)
        {
            m[i] = 0f;
        }
        if (CameraObject_GetPerspectiveViewMode(cam))
        {
            float cot = 1f / (float)Math.Tan(cam->m_View.FieldOfViewDegrees * Math.PI / 360.0);
            m[0] = cot / CameraObject_GetAspectRatio(cam);
            m[5] = cot;
            m[10] = (f + n) / (n - f);
            m[11] = -1f;
            m[14] = 2f * f * n / (n - f);
        }
        else
        {
            m[0] = 2f / cam->m_View.OrthoWidth;
            m[5] = 2f / cam->m_View.OrthoHeight;
            m[10] = -2f / (f - n);
            m[14] = -(f + n) / (f - n);
            m[15] = 1f;
        }
        return m;
    }

    /// <summary>
    /// World to window: projection and render matrix followed by the viewport mapping to pixels
    /// (x to the right, y down from the top-left corner, depth 0..1). Apply to (x, y, z, 1) and
    /// divide by w.
    /// </summary>
    internal static unsafe float* CameraObject_GetScreenMatrix(CameraObject* cam)
    {
        float* viewport = stackalloc float[16];
        float* pv = stackalloc float[16];
        SetIdentity(viewport);
        float w = cam->m_View.ViewportWidth, h = cam->m_View.ViewportHeight;
        viewport[0] = w / 2f;
        viewport[12] = w / 2f;
        viewport[5] = -h / 2f;
        viewport[13] = h / 2f;
        viewport[10] = 0.5f;
        viewport[14] = 0.5f;
        Multiply4(CameraObject_GetProjectionMatrix(cam), CameraObject_GetRenderMatrix(cam), pv);
        Multiply4(viewport, pv, cam->m_ScreenMatrix);
        return cam->m_ScreenMatrix;
    }

    // ---------------------------------------------------------------- view state, lock, guard, callbacks

    internal static unsafe void CameraObject_GetViewState(CameraObject* cam, CameraViewState* state) { *state = cam->m_View; }

    /// <summary>
    /// Puts a saved view back; the viewport stays the window's. A change of view mode reaches the
    /// handlers as with SetViewMode.
    /// </summary>
    internal static unsafe void CameraObject_SetViewState(CameraObject* cam, CameraViewState* state)
    {
        CameraObject.ViewMode mode = (CameraObject.ViewMode)state->ViewMode;
        int vw = cam->m_View.ViewportWidth, vh = cam->m_View.ViewportHeight;
        int oldMode = cam->m_View.ViewMode;
        cam->m_View = *state;
        cam->m_View.ViewMode = oldMode;
        cam->m_View.ViewportWidth = vw;
        cam->m_View.ViewportHeight = vh;
        CameraObject_SetOrthographicViewWidth(cam, state->OrthoWidth);
        CameraObject_SetViewMode(cam, mode, false);
    }

    internal static unsafe ViewModeChangeByUserLock* CameraUtils_ViewModeChangeByUserLock_Init(ViewModeChangeByUserLock* self, CameraObject* cam)
    {
        self->m_pCamera = cam;
        if (++cam->m_ViewModeChangeByUserLocks == 1)
        {
            RaiseViewModeChangeByUserLockChanged(cam, true);
        }
        return self;
    }

    internal static unsafe void CameraUtils_ViewModeChangeByUserLock_Deinit(ViewModeChangeByUserLock* self)
    {
        CameraObject* cam = self->m_pCamera;
        self->m_pCamera = null;
        if (cam != null && cam->m_ViewModeChangeByUserLocks > 0 && --cam->m_ViewModeChangeByUserLocks == 0)
        {
            RaiseViewModeChangeByUserLockChanged(cam, false);
        }
    }

    internal static unsafe TemporaryViewSetupGuard* CameraUtils_TemporaryViewSetupGuard_Init(TemporaryViewSetupGuard* self, CameraObject* cam)
    {
        self->m_pCamera = cam;
        self->m_Saved = cam->m_View;
        return self;
    }

    internal static unsafe void CameraUtils_TemporaryViewSetupGuard_Deinit(TemporaryViewSetupGuard* self)
    {
        CameraObject* cam = self->m_pCamera;
        self->m_pCamera = null;
        if (cam != null)
        {
            CameraObject_SetViewState(cam, &self->m_Saved);
        }
    }

    /// <summary>
    /// Handlers for the camera's changes: view mode (the new mode's number), projection
    /// (perspective on, field of view) and user lock (locked). Any may be null.
    /// </summary>
    internal static unsafe CameraObjectCallbacks* CameraObjectCallbacks_Create(Action<int> onViewModeChanged, Action<bool, float> onPerspectiveChanged, Action<bool> onViewModeChangeByUserLockChanged)
    {
        CameraObjectCallbacks* cb = (CameraObjectCallbacks*)NewCleared((ulong)sizeof(CameraObjectCallbacks));
        cb->m_OnViewModeChanged = GCHandle.Alloc(onViewModeChanged);
        cb->m_OnPerspectiveChanged = GCHandle.Alloc(onPerspectiveChanged);
        cb->m_OnViewModeChangeByUserLockChanged = GCHandle.Alloc(onViewModeChangeByUserLockChanged);
        return cb;
    }

    internal static unsafe void CameraObjectCallbacks_Destroy(CameraObjectCallbacks* cb)
    {
        if (cb == null)
        {
            return;
        }
        cb->m_OnViewModeChanged.Free();
        cb->m_OnPerspectiveChanged.Free();
        cb->m_OnViewModeChangeByUserLockChanged.Free();
        delete(cb, (ulong)sizeof(CameraObjectCallbacks));
    }

    /// <summary>Attaches the handlers (null detaches them); the caller keeps ownership.</summary>
    internal static unsafe void CameraObject_SetCallbacks(CameraObject* cam, CameraObjectCallbacks* cb)
    {
        cam->m_pCallbacks = cb;
    }

    private static unsafe void RaiseViewModeChangeByUserLockChanged(CameraObject* cam, bool locked)
    {
        CameraObjectCallbacks* cb = cam->m_pCallbacks;
        if (cb != null)
        {
            (cb->m_OnViewModeChangeByUserLockChanged.Target as Action<bool>)?.Invoke(locked);
        }
    }

    // ---------------------------------------------------------------- helpers

    /// <summary>A block from @new with every byte 0, so a new engine object starts zeroed.</summary>
    internal static unsafe void* NewCleared(ulong size)
    {
        byte* p = (byte*)@new(size);
        for (ulong i = 0; i < size; i++)
        {
            p[i] = 0;
        }
        return p;
    }

    private static unsafe double PerspectiveHeightAt(CameraObject* cam, double distance)
    {
        return 2.0 * distance * Math.Tan(cam->m_View.FieldOfViewDegrees * Math.PI / 360.0);
    }

    private static unsafe double DistanceForPerspectiveHeight(CameraObject* cam, double height)
    {
        return height / (2.0 * Math.Tan(cam->m_View.FieldOfViewDegrees * Math.PI / 360.0));
    }

    /// <summary>
    /// Moves the eye along the view axis to the given distance from the centre; the near and far
    /// distances move with it, so the depth range stays where it was in the scene (the near
    /// distance kept above 0 as ZoomToBox keeps it).
    /// </summary>
    private static unsafe void MoveEyeToFocalDistance(CameraObject* cam, double distance)
    {
        float* dir = stackalloc float[3];
        CameraObject_GetViewDirection(cam, dir);
        float shift = (float)(distance - CameraObject_GetImagePlaneDistanceToFocalPoint(cam));
        cam->m_View.Near = Math.Max(cam->m_View.Near + shift, (float)distance * 0.001f);
        cam->m_View.Far += shift;
        for (int i = 0; i < 3; i++)
        {
            cam->m_View.Eye[i] = cam->m_View.Center[i] - dir[i] * (float)distance;
        }
    }

    private static unsafe void Copy3(float* src, float* dst) { dst[0] = src[0]; dst[1] = src[1]; dst[2] = src[2]; }
    private static unsafe void Sub3(float* a, float* b, float* r) { r[0] = a[0] - b[0]; r[1] = a[1] - b[1]; r[2] = a[2] - b[2]; }
    private static unsafe float Dot3(float* a, float* b) => a[0] * b[0] + a[1] * b[1] + a[2] * b[2];

    private static unsafe void Cross3(float* a, float* b, float* r)
    {
        float x = a[1] * b[2] - a[2] * b[1];
        float y = a[2] * b[0] - a[0] * b[2];
        float z = a[0] * b[1] - a[1] * b[0];
        r[0] = x; r[1] = y; r[2] = z;
    }

    /// <summary>False (and v unchanged) for a zero vector.</summary>
    private static unsafe bool Normalize3(float* v)
    {
        float len = (float)Math.Sqrt(Dot3(v, v));
        if (!(len > 1e-12f))
        {
            return false;
        }
        v[0] /= len; v[1] /= len; v[2] /= len;
        return true;
    }

    private static unsafe void SetIdentity(float* m)
    {
        for (int i = 0; i < 16; i++)
        {
            m[i] = (i % 5 == 0) ? 1f : 0f;
        }
    }

    /// <summary>r = a * b, column-major; r must differ from a and b.</summary>
    private static unsafe void Multiply4(float* a, float* b, float* r)
    {
        for (int c = 0; c < 4; c++)
        {
            for (int row = 0; row < 4; row++)
            {
                float sum = 0f;
                for (int k = 0; k < 4; k++)
                {
                    sum += a[k * 4 + row] * b[c * 4 + k];
                }
                r[c * 4 + row] = sum;
            }
        }
    }
}
