using System;
using MelsaRen;
using VelneBex;

/// <summary>
/// The camera moves of the native viewer's mouse handling (the wheel zoom is Viewer_MouseWheel):
/// dragging turns the view around the focal point or pans it, so that the scene follows the
/// mouse. Both are ignored while user input is disabled.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Turns the camera around its focal point for a drag of dx, dy pixels: a drag over the
    /// viewport's height turns by half a turn; sideways around the camera's up axis, up and down
    /// around its right axis.
    /// </summary>
    internal static unsafe void Viewer_MouseRotate(MelsaRen.Viewer* v, int dx, int dy)
    {
        if (v == null || v->m_UserInputDisabled > 0 || (dx == 0 && dy == 0))
        {
            return;
        }
        CameraObject* cam = v->m_pCamera;
        float* up = stackalloc float[3];
        float* right = stackalloc float[3];
        CameraAxes(cam, up, right);
        float perPixel = (float)(Math.PI / cam->m_View.ViewportHeight);
        if (dx != 0)
        {
            CameraObject_RotateAroundCenter(cam, up, -dx * perPixel);
        }
        if (dy != 0)
        {
            CameraAxes(cam, up, right);
            CameraObject_RotateAroundCenter(cam, right, -dy * perPixel);
        }
        v->m_RedrawPending = 1;
    }

    /// <summary>
    /// Moves eye and focal point sideways so that the points of the focal plane follow a drag
    /// of dx, dy pixels.
    /// </summary>
    internal static unsafe void Viewer_MousePan(MelsaRen.Viewer* v, int dx, int dy)
    {
        if (v == null || v->m_UserInputDisabled > 0 || (dx == 0 && dy == 0))
        {
            return;
        }
        CameraObject* cam = v->m_pCamera;
        float* up = stackalloc float[3];
        float* right = stackalloc float[3];
        CameraAxes(cam, up, right);
        float perPixel = (float)(CameraObject_GetViewWidth(cam) / cam->m_View.ViewportWidth);
        for (int i = 0; i < 3; i++)
        {
            float shift = (-dx * right[i] + dy * up[i]) * perPixel;
            cam->m_View.Eye[i] += shift;
            cam->m_View.Center[i] += shift;
        }
        v->m_RedrawPending = 1;
    }

    /// <summary>
    /// The world ray under the viewer's window point (x, y) (see CameraObject_UnprojectWindowPoint).
    /// </summary>
    internal static unsafe Ray Viewer_MouseRay(MelsaRen.Viewer* v, double x, double y)
    {
        if (v == null || v->m_pCamera == null)
        {
            return new Ray(Vec3.NaN, Vec3.NaN);
        }
        return CameraObject_UnprojectWindowPoint(v->m_pCamera, x, y);
    }

    /// <summary>The camera's unit up and right axes as seen on screen.</summary>
    static unsafe void CameraAxes(CameraObject* cam, float* up, float* right)
    {
        float* f = stackalloc float[3];
        CameraObject_GetViewDirection(cam, f);
        Cross3(f, cam->m_View.Up, right);
        Normalize3(right);
        Cross3(right, f, up);
    }
}
