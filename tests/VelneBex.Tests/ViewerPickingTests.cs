using System;
using System.Collections.Generic;
using MelsaRen;
using VelneBex;
using Xunit;

namespace VelneBex.Tests
{
    /// <summary>
    /// What the viewer's picking runs on without a Viewer instance (none can be created here):
    /// the polygon selection clicks it records for mouse rays, the cut along them, and the order
    /// of the objects under the cursor.
    /// </summary>
    public unsafe class ViewerPickingTests
    {
        // The clicks of the mouse over the world points (x, y, 0), as the viewer records them.
        static List<PolygonSelectionClick> Clicks(MelsaRen.Viewer* v, params double[] worldXY)
        {
            CameraObject* cam = Module1.Viewer_GetCamera(v);
            List<PolygonSelectionClick> clicks = new List<PolygonSelectionClick>();
            for (int i = 0; i < worldXY.Length; i += 2)
            {
                Vec3 w = Module1.CameraObject_ProjectToWindow(cam, new Vec3(worldXY[i], worldXY[i + 1], 0));
                clicks.Add(PolygonSelectionClick.FromRay(cam, Module1.Viewer_MouseRay(v, w.x, w.y)).Value);
            }
            return clicks;
        }

        [Fact]
        public void ClickOfTheMouseRayLiesUnderTheMouse()
        {
            MelsaRen.Viewer* v = Module1.Viewer_Create(IntPtr.Zero, 200, 100);
            try
            {
                CameraObject* cam = Module1.Viewer_GetCamera(v);
                Ray ray = Module1.Viewer_MouseRay(v, 37.3, 64.6);
                PolygonSelectionClick click = PolygonSelectionClick.FromRay(cam, ray).Value;
                Assert.Equal(37.3, click.ScreenX, 3);
                Assert.Equal(64.6, click.ScreenY, 3);
                Assert.Equal(37.0, click.MouseX);
                Assert.Equal(65.0, click.MouseY);
                // The view plane faces along the view and holds the ray's origin.
                Assert.Equal(1.0, click.ViewPlane.Normal.Dot(ray.Direction), 6);
                Assert.Equal(click.ViewPlane.Distance, click.ViewPlane.Normal.Dot(ray.Origin), 6);
                Assert.Equal(ray.Origin.x, click.ClickRay.Origin.x);

                // The click keeps the matrices it was made with; the camera moves on.
                Module1.Viewer_MousePan(v, 10, 0);
                Assert.Equal(37.3, click.ScreenMatrix.Mult(ray.Origin).x, 3);
                Assert.Equal(47.3, PolygonSelectionClick.FromRay(cam, ray).Value.ScreenX, 3);

                Assert.Null(PolygonSelectionClick.FromRay(cam, new Ray(Vec3.NaN, Vec3.NaN)));
                Assert.Null(PolygonSelectionClick.FromRay(null, ray));
            }
            finally
            {
                Module1.Viewer_Destroy(v);
            }
        }

        [Fact]
        public void ClickedPolygonCutsThePlateUnderItAfterTheViewMoved()
        {
            MelsaRen.Viewer* v = Module1.Viewer_Create(IntPtr.Zero, 200, 200);
            Object3D* plate = PickingTests.Plate(false);
            IMesh* inside = Module1.CreateMesh();
            IMesh* outside = Module1.CreateMesh();
            try
            {
                List<PolygonSelectionClick> square = Clicks(v, -0.75, -0.75, 0.25, -0.75, 0.25, 0.25, -0.75, 0.25);
                List<PolygonSelectionClick> line = Clicks(v, -0.25, -1, -0.25, 0, -0.25, 1);
                Assert.False(Module1.PolygonSelection_IsHalfPlaneMode(PolygonSelectionClick.WindowPoints(square)));
                Assert.True(Module1.PolygonSelection_IsHalfPlaneMode(PolygonSelectionClick.WindowPoints(line)));

                // The cut uses the matrix the clicks were made with, not the camera's current one.
                Module1.Viewer_MousePan(v, 30, 20);
                Assert.True(Module1.Object3D_PolygonSelectionCut(plate, square[0].ScreenMatrix, PolygonSelectionClick.WindowPoints(square), false, false, inside, outside));
                Assert.Equal(1.0, PickingTests.Area(inside), 5);
                Assert.Equal(3.0, PickingTests.Area(outside), 5);

                // The straight line cuts along its half plane: x > -0.25 is inside.
                inside->Clear();
                outside->Clear();
                Assert.True(Module1.Object3D_PolygonSelectionCut(plate, line[0].ScreenMatrix, PolygonSelectionClick.WindowPoints(line), true, false, inside, outside));
                Assert.Equal(2 * 1.25, PickingTests.Area(inside), 5);
                Assert.Equal(2 * 0.75, PickingTests.Area(outside), 5);
            }
            finally
            {
                IMesh.Delete(inside);
                IMesh.Delete(outside);
                Object3D.Delete(plate);
                Module1.Viewer_Destroy(v);
            }
        }

        [Fact]
        public void ObjectsUnderTheCursorSortNearestFirstWithRenderDepthOffset()
        {
            ViewerObject a = new ViewerObject(null, (Object3D*)null, false);
            ViewerObject b = new ViewerObject(null, (Object3D*)null, false);
            try
            {
                Ray ray = new Ray(Vec3.Zero, new Vec3(0, 0, 1));
                ObjectPartInfo near = new ObjectPartInfo(a) { LocationGlobal = new Vec3(0, 0, 10), RayGlobal = ray };
                ObjectPartInfo far = new ObjectPartInfo(b) { LocationGlobal = new Vec3(0, 0, 12), RayGlobal = ray };
                List<ObjectPartInfo> parts = new List<ObjectPartInfo> { null, far, near };
                parts.Sort(ObjectPartInfo.CompareObjectPartInfoByDistanceToRayOrigin);
                Assert.Equal(new[] { near, far, null }, parts);
                // Drawn 5 units nearer, the far object comes first (7 against 10).
                b.RenderDepthOffsetInWorldUnits = 5;
                parts.Sort(ObjectPartInfo.CompareObjectPartInfoByDistanceToRayOriginWithRenderOffsetWorldUnits);
                Assert.Equal(new[] { far, near, null }, parts);
            }
            finally
            {
                a.Dispose();
                b.Dispose();
            }
        }

        [Fact]
        public void NewObjectIsUnderTheCursorAlsoAfterAPerspectiveWheelZoom()
        {
            MelsaRen.Viewer* v = Module1.Viewer_Create(IntPtr.Zero, 200, 200);
            ViewerObject box = new ViewerObject(null, (Object3D*)null, false);
            try
            {
                Module1.Mesh_InitCuboid(box.GetMesh(), 1, 1, 1, 1, 1, 1);
                Assert.Equal(MouseColliderState.Always, box.IsMouseCollider);
                CameraObject* cam = Module1.Viewer_GetCamera(v);
                Module1.CameraObject_SetViewMode(cam, CameraObject.ViewMode.Perspective, true);
                float* min = stackalloc float[] { -0.5f, -0.5f, -0.5f };
                float* max = stackalloc float[] { 0.5f, 0.5f, 0.5f };
                Module1.Viewer_ZoomToBox(v, min, max);
                Assert.Equal(0.5, box.findMouseRayIntersection(Module1.Viewer_MouseRay(v, 100, 100)).LocationGlobal.z, 4);
                // Ten notches in: the eye at (0, 0, 1.29), the near plane still in front of the box.
                Module1.Viewer_MouseWheel(v, 10f);
                Assert.Equal(0.5, box.findMouseRayIntersection(Module1.Viewer_MouseRay(v, 100, 100)).LocationGlobal.z, 4);
                // The middle of the depth range is the box's centre.
                Module1.CameraObject_LookAtFrustumCenter(cam);
                Assert.Equal(1.29, Module1.CameraObject_GetImagePlaneDistanceToFocalPoint(cam), 2);
            }
            finally
            {
                box.Dispose();
                Module1.Viewer_Destroy(v);
            }
        }

        [Fact]
        public void MousePicksThePointsOfAPointEditObjectAndTheShaftOfAnArrow()
        {
            IMesh* mesh = Module1.CreateMesh();
            for (int i = 0; i < 3; i++)
            {
                mesh->AddVertex(new Vec3(i, 0, 0));
            }
            PointEditObject* native = PointEditObject.Create(mesh, 0.1f);
            ((CanvasObject*)native)->SetPointRadius(0.3f, 1, -1);
            ViewerObject points = new ViewerObject(null, (Object3D*)native, false);
            ViewerObject arrow = new ViewerObject(null, (Object3D*)DirectionEditObject.Create(Vec3.Zero, new Vec3(0, 2, 0), 1f), false);
            ViewerObject box = new ViewerObject(null, (Object3D*)null, false);
            try
            {
                // The points moved to y = 5: point 1 at (1, 5, 0) with its own radius 0.3.
                float* m = stackalloc float[16];
                ((Object3D*)native)->GetMatrixToWorld(m);
                m[13] = 5;
                ((Object3D*)native)->SetMatrixToWorld(m);
                Ray down = new Ray(new Vec3(1.25, 5, 10), new Vec3(0, 0, -1));
                ObjectPartInfo hit = points.findMouseRayIntersection(down);
                Assert.Same(points, hit.ViewerObject);
                Assert.Equal(1, hit.VertexID);
                Assert.Equal(10 - Math.Sqrt(0.3 * 0.3 - 0.25 * 0.25), (hit.LocationGlobal - down.Origin).GetLength(), 6);
                Assert.Null(points.findMouseRayIntersection(new Ray(new Vec3(1.35, 5, 10), new Vec3(0, 0, -1))));
                Assert.Null(points.findRayIntersection(down));
                // Along the row from +x: the nearest point, 2, is taken.
                Assert.Equal(2, points.findMouseRayIntersection(new Ray(new Vec3(5, 5, 0), new Vec3(-1, 0, 0))).VertexID);

                // The arrow's shaft runs from the origin to (0, 1, 0), 0.02 thick.
                hit = arrow.findMouseRayIntersection(new Ray(new Vec3(0.01, 0.5, 10), new Vec3(0, 0, -2)));
                Assert.Equal(new Vec3(0.01, 0.5, 0), hit.LocationGlobal);
                Assert.Equal(-1, hit.VertexID);
                Assert.Null(arrow.findMouseRayIntersection(new Ray(new Vec3(0, 1.05, 10), new Vec3(0, 0, -1))));

                Module1.Mesh_InitCuboid(box.GetMesh(), 1, 1, 1, 1, 1, 1);
                Assert.Equal(new Vec3(0.3, 0.3, 0.5), box.findMouseRayIntersection(new Ray(new Vec3(0.3, 0.3, 10), new Vec3(0, 0, -1))).LocationGlobal);
            }
            finally
            {
                ((CanvasObject*)native)->FreeRadii();
                points.Dispose();
                arrow.Dispose();
                box.Dispose();
            }
        }
    }
}
