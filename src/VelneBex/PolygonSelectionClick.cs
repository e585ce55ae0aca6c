using System;

namespace VelneBex
{
    /// <summary>
    /// Used to track Mouse/Click events AFTER the camera gets transformed (to make absolutly sure our used virtual click is exactly the same than the original one)
    /// </summary>
    [Serializable]
    public struct PolygonSelectionClick
    {
        /// <summary>
        /// MouseX and MouseY are ScreenX and ScreenY rounded to whole pixels; the Screen fields
        /// keep the unrounded values.
        /// </summary>
        public double MouseX;
        public double MouseY;
        public double ScreenX;
        public double ScreenY;
        public VelneBex.Ray ClickRay;
        public VelneBex.Matrix4 ViewMatrix;
        public VelneBex.Matrix4 RenderMatrix;
        public VelneBex.Matrix4 ScreenMatrix;
        public VelneBex.CPlane ViewPlane;
        public bool is_drag_point;


        /// <summary>
        /// 
        /// </summary>
        /// <param name="viewMatrixNew">
        /// The new view matrix (transformed camera) that you want to have this click converted to.
        /// For creating this, you might want to use the 
        /// ViewerCamera.GetViewMatrix to get a backup (for later restoration) 
        /// and
        /// myviewerCamera.GetViewMatrix().ToIdentity() 
        /// to create a new view matrix, that creates the screen views.
        /// </param>
        /// <param name="renderMatrixNew">
        /// Just use ViewerCamera.GetRenderMatrix to retrieve this.
        /// </param>
        /// <param name="screenMatrixNew">
        /// Just use ViewerCamera.GetScreenMatrix to retrieve this.
        /// </param>
        public void Transform(Matrix4 viewMatrixNew, Matrix4 renderMatrixNew, Matrix4 screenMatrixNew)
        {
            // yes, we need it... and no, we cant take the old mouse location or ray origin,
            // because the virtual click might never exist on screen. And if it does, it might
            // still be a different point... all those precision errors destroy things -
            // especially on zoom-out with old/low resolution samples (point clouds, range images with low depth/resolution)

            Matrix4 ScreenMatrixChange = this.ScreenMatrix.Inverse() * screenMatrixNew;
            // A degenerate or near-identity screen change returns before anything is written, so
            // ViewMatrix, RenderMatrix and ScreenMatrix also keep their old values.
            if (ScreenMatrixChange.isNaN_Or_Infinity || ScreenMatrixChange.isZero )
            {
                return;
            }
           
            Matrix4 IdentityMatrix = Matrix4.Identity;
            if (ScreenMatrixChange.isAlmostEqual(IdentityMatrix))
            {
                return;
            }

            Matrix4 value = viewMatrixNew.Inverse();
            // Old view times the inverse of the new view maps view-space data from the old camera
            // frame into the new one.
            Matrix4 ViewMatrixChange = this.ViewMatrix * value;

            VelneBex.Vec3 pInView = this.ClickRay.Origin;
            // Only the ray origin is projected with the new screen matrix; ClickRay itself is left
            // unchanged.
            VelneBex.Vec3 p2d = screenMatrixNew.Mult(pInView);
            double v = p2d.x;
            double v2 = p2d.y;
            this.ScreenX = v;
            this.ScreenY = v2;
            double num2 = v;
            double num3 = Math.Ceiling(num2);
            double num4 = System.Math.Floor(num2);

            double v3;
            // Rounds to the nearest integer, with ties going up: 10.4 gives 10, 10.5 gives 11,
            // -2.5 gives -2.
            if (num3 - num2 > num2 - num4) 
            {
               v3 = num4;
            }
            else
            {
                v3 = num3;
            }

            this.MouseX = v3;
            double num5 = v2;
            double num6 = Math.Ceiling(num5);

            double v4;
            double num7 = Math.Floor(num5);
            if (num6 - num5 > num5 - num7)
            {
                v4 = num7;
            }
            else
            {
                v4 = num6;
            }
            
            this.MouseY = v4;
            // This must run before ViewMatrix is overwritten, because ViewMatrixChange was built
            // from the old value.
            this.ViewPlane = this.ViewPlane.GetTransformed(ViewMatrixChange);
            this.ScreenMatrix = screenMatrixNew;
            this.RenderMatrix = renderMatrixNew;
            this.ViewMatrix = viewMatrixNew;
        }

        /// <summary>
        /// The click of a ray under camera (what the viewer records for a mouse click): the window
        /// position of the ray's origin (MouseX/MouseY rounded, ties up, as in Transform), the
        /// camera's render matrix as view and render matrix, its screen matrix, and the view plane
        /// through the origin. Null without a camera or for an invalid ray.
        /// </summary>
        internal static unsafe PolygonSelectionClick? FromRay(MelsaRen.CameraObject* camera, Ray ray)
        {
            if (camera == null || !ray.isValid)
            {
                return null;
            }
            float* d = stackalloc float[3];
            Module1.CameraObject_GetViewDirection(camera, d);
            Vec3 viewDir = new Vec3(d[0], d[1], d[2]).GetNormalized();
            Vec3 window = Module1.CameraObject_ProjectToWindow(camera, ray.Origin);
            PolygonSelectionClick click = new PolygonSelectionClick();
            click.ScreenX = window.x;
            click.ScreenY = window.y;
            click.MouseX = Math.Floor(window.x + 0.5);
            click.MouseY = Math.Floor(window.y + 0.5);
            click.ClickRay = ray;
            click.RenderMatrix = Module1.Matrix4FromNative(Module1.CameraObject_GetRenderMatrix(camera));
            click.ViewMatrix = click.RenderMatrix;
            click.ScreenMatrix = Module1.Matrix4FromNative(Module1.CameraObject_GetScreenMatrix(camera));
            click.ViewPlane = new CPlane(viewDir, viewDir.Dot(ray.Origin));
            return click;
        }

        /// <summary>The clicks' window points x0, y0, x1, y1, ... (ScreenX, ScreenY).</summary>
        internal static double[] WindowPoints(System.Collections.Generic.List<PolygonSelectionClick> clicks)
        {
            double[] xy = new double[2 * clicks.Count];
            for (int i = 0; i < clicks.Count; i++)
            {
                xy[2 * i] = clicks[i].ScreenX;
                xy[2 * i + 1] = clicks[i].ScreenY;
            }
            return xy;
        }

        public double GetScreenDistanceTo(PolygonSelectionClick pc)
        {
            double num = pc.ScreenX - this.ScreenX;
            double num2 = pc.ScreenY - this.ScreenY;
            // Uses the unrounded screen coordinates; for example, (0,0) to (3,4) gives 5.
            return Math.Sqrt(num2 * num2 + num * num);
        }
    }
}
