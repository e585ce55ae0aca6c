/*
 * Camera keyframe holding a view matrix, an orthographic zoom, a view mode, a field of view in
 * degrees and a frustum offset, plus the cotangent of half the FOV derived from it. Interpolation
 * blends these between keyframes, choosing per view mode whether the matrix is blended directly or
 * in inverted form and whether the frustum offset is biased. ApplyViewToViewer pushes a frame's
 * settings onto a viewer and its camera, and PremultiplyViewMatrix lets a track reframe all its
 * keyframes at once.
 */
namespace VelneBex.Animation;

using System;
using System.Runtime.CompilerServices;

public class ViewerFrame : Frame
{
    public Matrix4 viewMatrix;

    public double zoom;

    /// <summary>
    /// View mode, FOV, frustum offset and cotangent keep their default values with this constructor
    /// and the next.
    /// </summary>
    public ViewerFrame(int time, Matrix4 viewMatrix, double zoom)
        : base(time)
    {
        this.viewMatrix = viewMatrix;
        this.zoom = zoom;
    }

    public ViewerFrame(Matrix4 viewMatrix, double zoom)
        : base(0)
    {
        this.viewMatrix = viewMatrix;
        this.zoom = zoom;
    }

    public override Frame Interpolate(int time, float t, Frame f0, Frame f1, Frame f2, Frame f3)
    {
        // Matrix and zoom both use the four-frame form of interpolate, with t taken as the position
        // between f1 and f2; view mode, FOV and frustum offset come from the two-frame blend of f1
        // and f2.
        var matrix = Interpolator.interpolate(t, ((ViewerFrame)f0).viewMatrix, ((ViewerFrame)f1).viewMatrix, ((ViewerFrame)f2).viewMatrix, ((ViewerFrame)f3).viewMatrix);
        var zoomValue = Interpolator.interpolate((double)t, ((ViewerFrame)f0).zoom, ((ViewerFrame)f1).zoom, ((ViewerFrame)f2).zoom, ((ViewerFrame)f3).zoom);
        ViewerFrame frame = (ViewerFrame)Interpolate(time, t, f1, f2);
        frame.viewMatrix = matrix;
        frame.zoom = zoomValue;
        GC.KeepAlive(this);
        return frame;
    }

    public override Frame Interpolate(int time, float t, Frame f0, Frame f1)
    {
        ViewerFrame viewerFrame = (ViewerFrame)f0;
        ViewerFrame viewerFrame2 = (ViewerFrame)f1;
        ViewerCamera.ViewMode viewMode = Interpolator.getObliqueProjectionMode(t, (ViewerFrame)f0, (ViewerFrame)f1);
        Matrix4 a;
        if (viewMode == ViewerCamera.ViewMode.PerspectiveImageViewer)
        {
            // Blending the inverses and inverting back interpolates the camera's placement instead
            // of the raw view matrix.
            Matrix4 a2 = viewerFrame.viewMatrix.Inverse();
            Matrix4 b = viewerFrame2.viewMatrix.Inverse();
            Matrix4 a3 = Interpolator.interpolate(t, a2, b);
            a = a3.Inverse();
        }
        else
        {
            Matrix4 matrix = viewerFrame.viewMatrix;
            Matrix4 matrix2 = viewerFrame2.viewMatrix;
            a = Interpolator.interpolate(t, matrix, matrix2);
        }
        double t2 = t;
        double cotangent = viewerFrame.cotangent;
        double cotangent2 = viewerFrame2.cotangent;
        // The cotangent is blended instead of the angle; the constructor below turns it back into
        // a FOV.
        double a4 = Module1.LerpDouble(t2, cotangent, cotangent2);
        Vec3 frustumOffset = viewerFrame.frustumOffset;
        Vec3 b2 = viewerFrame2.frustumOffset;
        Vec3 vec3 = Module1.LerpVec3(t, frustumOffset, b2);

        if (viewMode == ViewerCamera.ViewMode.Perspective)
        {
            // Only the plain perspective mode biases the offset; the image-viewer mode keeps the
            // linear blend.
            vec3 = ViewerFrame.BiasFrustumOffset(viewerFrame, viewerFrame2, vec3, a4);
        }

        // FOV = 2·atan(1/cotangent) in degrees, e.g. a cotangent of 1 gives 90.
        ViewerFrame result = new ViewerFrame(time, a, Module1.LerpDouble(t2, viewerFrame.zoom, viewerFrame2.zoom), viewMode, Math.Atan(1 / a4) * 180.0 / Math.PI * 2.0, vec3);

        GC.KeepAlive(this);
        return result;
    }

    public override object Clone()
    {
        // The cotangent is not copied but recomputed by the constructor from FOV.
        return new ViewerFrame(this.time, this.viewMatrix, this.zoom, this.viewMode, this.FOV, this.frustumOffset);
    }

    /// <summary>
    /// Viewer frames always accept the matrix, so each one counts as changed; the new matrix is
    /// multiplied on the left.
    /// </summary>
    public override bool PremultiplyViewMatrix(Matrix4 viewMatToPremultiply)
    {
        var product = viewMatToPremultiply * viewMatrix;
        viewMatrix = product;
        return true;
    }

    public void ApplyViewToViewer(Viewer viewer)
    {
        // Orthographic sets the zoom and a zero frustum offset, both perspective modes set FOV and
        // offset, and any other mode stops after the matrix and mode.
        viewer.ViewMatrix = this.viewMatrix;
        viewer.Camera.SetViewMode(this.viewMode, false);
        ViewerCamera.ViewMode viewMode = this.viewMode;
        if (viewMode != ViewerCamera.ViewMode.Orthographic)
        {
            if (viewMode != ViewerCamera.ViewMode.Perspective)
            {
                if (viewMode != ViewerCamera.ViewMode.PerspectiveImageViewer)
                {
                    return;
                }
            }
            viewer.Camera.SetPerspectiveViewFOV(this.FOV, null);
            viewer.Camera.SetViewFrustumOffset(this.frustumOffset);
            return;
        }
        viewer.Camera.SetOrthographicZoomFactor(this.zoom);
        viewer.Camera.SetViewFrustumOffset(default(Vec3));
    }

    public double Zoom
    {
        get { return this.zoom; }
    }

    public Matrix4 ViewMatrix
    {
        get { return this.viewMatrix; }
    }

    public ViewerCamera.ViewMode ViewMode
    {
        get { return this.viewMode; }
    }

    public ViewerFrame(int time, Matrix4 viewMatrix, double zoom, ViewerCamera.ViewMode viewMode, double FOV, Vec3 frustumOffset) : base(time)
    {
        this.viewMatrix = viewMatrix;
        this.zoom = zoom;
        this.viewMode = viewMode;
        this.FOV = FOV;
        // E.g. a FOV of 90 gives 1 / tan(45°) = 1.
        this.cotangent = 1 / Math.Tan(FOV * 0.5 / 180.0 * Math.PI);
        this.frustumOffset = frustumOffset;
    }

    public ViewerFrame(Matrix4 viewMatrix, double zoom, ViewerCamera.ViewMode viewMode, double FOV, Vec3 frustumOffset) : this(0, viewMatrix, zoom, viewMode, FOV, frustumOffset)
    {
    }

    public static ViewerFrame CreateSphereAnimationFrame(Matrix4 viewMatrix, double zoom)
    {
        // Time 0, orthographic, a 45-degree FOV and a zero offset.
        return new ViewerFrame(viewMatrix, zoom, ViewerCamera.ViewMode.Orthographic, 45.0, Vec3.Zero);
    }

    private static Vec3 BiasFrustumOffset(ViewerFrame f0, ViewerFrame f1, Vec3 interpolatedOffset, double interpolatedCotangent)
    {
        ViewerFrame viewerFrame = f0;
        ViewerFrame viewerFrame2 = f1;
        if (f0.cotangent < f1.cotangent)
        {
            viewerFrame = f1;
            viewerFrame2 = f0;
        }
        // viewerFrame holds the larger cotangent, so num is (smaller / interpolated)^3, e.g.
        // cotangents 1 and 3 blended to 2 give 0.125, and the result takes 87.5% of its offset
        // from the frame with cotangent 3.
        double num = Math.Pow(viewerFrame2.cotangent / interpolatedCotangent, 3.0);
        Vec3 rhs = interpolatedOffset * num;
        return viewerFrame.frustumOffset * (1.0 - num) + rhs;
    }


    private ViewerCamera.ViewMode viewMode;

    private double FOV;

    private double cotangent;

    private Vec3 frustumOffset;
}
