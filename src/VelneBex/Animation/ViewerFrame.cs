namespace VelneBex.Animation;

using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Keyframe holding a camera view matrix and a zoom.
/// </summary>
public class ViewerFrame : Frame
{
    public Matrix4 viewMatrix;

    public double zoom;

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
        // Matrix and zoom both use the four-frame form of afxq, with t taken as the position
        // between f1 and f2.
        var matrix = Module1.afxq(t, ((ViewerFrame)f0).viewMatrix, ((ViewerFrame)f1).viewMatrix, ((ViewerFrame)f2).viewMatrix, ((ViewerFrame)f3).viewMatrix);
        var zoomValue = Module1.afxq((double)t, ((ViewerFrame)f0).zoom, ((ViewerFrame)f1).zoom, ((ViewerFrame)f2).zoom, ((ViewerFrame)f3).zoom);
        ViewerFrame frame = new ViewerFrame(time, matrix, zoomValue);
        GC.KeepAlive(this);
        return frame;
    }

    public override Frame Interpolate(int time, float t, Frame f0, Frame f1)
    {
        var matrix = Module1.afxq(t, ((ViewerFrame)f0).viewMatrix, ((ViewerFrame)f1).viewMatrix);
        // Zoom is blended linearly while the matrix uses the two-frame afxq.
        var zoomValue = Module1.LerpDouble(t, ((ViewerFrame)f0).zoom, ((ViewerFrame)f1).zoom);
        ViewerFrame frame = new ViewerFrame(time, matrix, zoomValue);
        GC.KeepAlive(this);
        return frame;
    }

    public override object Clone()
    {
        var frame = new ViewerFrame(time, viewMatrix, zoom);
        return frame;
    }

    /// <summary>
    /// Left-multiplies, so the given matrix applies after this frame's view; always returns true.
    /// </summary>
    public override bool PremultiplyViewMatrix(Matrix4 viewMatToPremultiply)
    {
        var product = viewMatToPremultiply * viewMatrix;
        viewMatrix = product;
        return true;
    }
}
