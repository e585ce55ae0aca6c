using System;

namespace VelneBex
{
    /// <summary>
    /// A stored camera view, as Viewer.ViewDefinition reads and applies it. An orthographic view
    /// keeps zoom and extents and has no PerspectiveSettings; a perspective view keeps its
    /// PerspectiveSettings instead. Extents and zoom start as NaN, and the centre as Vec3.NaN,
    /// which the viewer reads as "not set".
    /// </summary>
    public class ViewDefinition
    {
        /// <summary>
        /// The view mode, horizontal field of view in degrees and frustum offset of a perspective
        /// view. The defaults, 90 degrees and no offset, are what the viewer applies to a
        /// perspective view that has no settings.
        /// </summary>
        public class PerspectiveProjectionSettings
        {
            public ViewerCamera.ViewMode ViewMode { get; set; } = ViewerCamera.ViewMode.Perspective;
            public double HorizontalFov { get; set; } = 90.0;
            public Vec3 ViewFrustumOffset { get; set; } = Vec3.Zero;
        }

        public Matrix4 ViewMatrix { get; set; } = Matrix4.Identity;
        public Vec3 ViewCenter { get; set; } = Vec3.NaN;
        public double ZoomFactor { get; set; } = double.NaN;
        public double ViewWidth { get; set; } = double.NaN;
        public double ViewHeight { get; set; } = double.NaN;
        public PerspectiveProjectionSettings PerspectiveSettings { get; set; }
    }
}
