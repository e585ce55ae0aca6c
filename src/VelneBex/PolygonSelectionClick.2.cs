/*
 * Records one mouse click in a 3D view, together with the view, render and screen matrices and the
 * view plane that were current when it was taken, and can re-express it after those matrices
 * change. Transform recomputes the screen coordinates, the rounded mouse coordinates and the view
 * plane, then stores the new matrices; GetScreenDistanceTo compares two clicks in screen space.
 */
using System;
using System.Drawing.Imaging;

namespace VelneBex {
  [Serializable]
  public struct PolygonSelectionClick {
    public double MouseX;
    public double MouseY;
    public double ScreenX;
    public double ScreenY;
    public Ray ClickRay;
    public Matrix4 ViewMatrix;
    public Matrix4 RenderMatrix;
    public Matrix4 ScreenMatrix;
    public CPlane ViewPlane;

    public bool is_drag_point;

    /// <summary>
    /// Does nothing when the screen-matrix change is NaN, infinite, zero or almost identity; in
    /// those cases even the view and render matrices keep their old values. Because this is a
    /// struct, calling it on a copy, such as a value read from a list, changes only that copy.
    /// </summary>
    public void Transform(Matrix4 viewMatrixNew, Matrix4 renderMatrixNew, Matrix4 screenMatrixNew) {
      Matrix4 screenMatrixChange = new Matrix4();
      Matrix4 current = new Matrix4();
      Matrix4 viewMatrixChange = new Matrix4();
      // The change is the inverted old screen matrix times the new one, so identical old and new
      // matrices give about identity.
      screenMatrixChange = ScreenMatrix.Inverse() * screenMatrixNew;
      if (!screenMatrixChange.isNaN_Or_Infinity && !screenMatrixChange.isZero) {
          current = new Matrix4();
          current = Matrix4.Identity;
          if (!screenMatrixChange.isAlmostEqual(current)) {
            viewMatrixChange = viewMatrixNew.Inverse();
            viewMatrixChange = ViewMatrix * viewMatrixChange;
            // Projects through the new screen matrix; the stored matrices are reassigned only
            // at the end.
            Vec3 screenPos = ClickRay.Origin;
            Matrix4 temp1 = new Matrix4();
            temp1 = screenMatrixNew;
            screenPos = temp1.Mult(screenPos);
            double sp_x = screenPos.x;
            ScreenX = sp_x;
            double sp_y = screenPos.y;
            ScreenY = sp_y;
            // Rounds to the nearest integer, with halves going up: 3.2 gives 3, 3.5 gives 4 and
            // -2.5 gives -2; an exact integer stays unchanged because its floor and ceiling match.
            double s = sp_x;
            double end = Math.Ceiling(s);
            double start = Math.Floor(s);
            double rs;
            if (end - s > s - start) {
              rs = start;
            } else {
              rs = end;
            }
            MouseX = rs;
            double s1 = sp_y;
            double end1 = Math.Ceiling(s1);
            double start1 = Math.Floor(s1);
            double rs1;
            if (end1 - s1 > s1 - start1) {
              rs1 = start1;
            } else {
              rs1 = end1;
            }
            MouseY = rs1;
            CPlane viewPlaneT = new CPlane();
            // The plane is moved by the old view matrix times the inverse of the new one; ClickRay
            // itself is not transformed.
            viewPlaneT = ViewPlane.GetTransformed(viewMatrixChange);
            ViewPlane = viewPlaneT;
            ScreenMatrix = screenMatrixNew;
            RenderMatrix = renderMatrixNew;
            ViewMatrix = viewMatrixNew;
          }
      }
    }

    /// <summary>
    /// Distance between two points on screen.
    /// </summary>
    public double GetScreenDistanceTo(PolygonSelectionClick pc) {
      // Uses the unrounded ScreenX and ScreenY rather than MouseX and MouseY; for points (0,0) and
      // (3,4) the result is 5.
      double dx = pc.ScreenX - ScreenX;
      double dy = pc.ScreenY - ScreenY;
      return Math.Sqrt(dx * dx + dy * dy);
    }
  }
}
