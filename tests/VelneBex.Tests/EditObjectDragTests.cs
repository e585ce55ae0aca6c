using System;
using MelsaRen;
using VelneBex;
using Xunit;

namespace VelneBex.Tests
{
    /// <summary>
    /// The drags of the point, direction and angle edit objects on the camera of an engine viewer
    /// (400 x 200 pixels, looking down -Z), read back as the edit interfaces read them.
    /// </summary>
    public unsafe class EditObjectDragTests
    {
        // Puts the viewer's mouse over the world point, as the viewer does on a mouse move.
        static void MouseAt(MelsaRen.Viewer* v, Vec3 world)
        {
            Vec3 w = Module1.CameraObject_ProjectToWindow(Module1.Viewer_GetCamera(v), world);
            Module1.Viewer_SetMousePosition(v, (int)Math.Round(w.x), (int)Math.Round(w.y));
        }

        static void AssertNear(Vec3 expected, Vec3 actual, int precision)
        {
            Assert.Equal(expected.x, actual.x, precision);
            Assert.Equal(expected.y, actual.y, precision);
            Assert.Equal(expected.z, actual.z, precision);
        }

        [Fact]
        public void APointFollowsTheMouseInItsViewPlaneOrOntoAMesh()
        {
            MelsaRen.Viewer* v = Module1.Viewer_Create(IntPtr.Zero, 400, 200);
            CameraObject* cam = Module1.Viewer_GetCamera(v);
            Module1.CameraObject_SetViewMode(cam, CameraObject.ViewMode.Perspective, false);
            IMesh* mesh = Module1.CreateMesh();
            mesh->AddVertex(new Vec3(0.5, 0.2, 1));
            mesh->AddVertex(new Vec3(-1, 0, 0));
            PointEditObject* points = PointEditObject.Create(mesh, 0.1f);
            Object3D* plate = PickingTests.Plate(false);
            try
            {
                // The points sit one unit along x in the world; grabbed a little off the centre.
                float* m = stackalloc float[16];
                ((Object3D*)points)->GetMatrixToWorld(m);
                m[12] = 1;
                ((Object3D*)points)->SetMatrixToWorld(m);
                Vec3 before = Module1.CameraObject_ProjectToWindow(cam, new Vec3(1.5, 0.2, 1));
                Module1.Viewer_SetMousePosition(v, (int)before.x + 2, (int)before.y - 1);
                EditObjectDrag.BeginPointDrag(points, v, 0);
                Module1.Viewer_SetMousePosition(v, (int)before.x + 32, (int)before.y - 21);
                EditObjectDrag.PointDragStep(points, v, new Object3D*[0]);
                Vec3 after = Module1.CameraObject_ProjectToWindow(cam, mesh->GetVertex(0)->GetPosition() + new Vec3(1, 0, 0));
                AssertNear(before + new Vec3(30, -20, 0), after, 3);
                Assert.Equal(new Vec3(-1, 0, 0), mesh->GetVertex(1)->GetPosition());

                // On the mesh only: onto the plate under the mouse; where the ray misses, it stays.
                Module1.CameraObject_SetViewMode(cam, CameraObject.ViewMode.Orthographic, false);
                Module1.SetDragOnMeshOnly(points, true);
                MouseAt(v, new Vec3(0.5, -0.25, 0));
                EditObjectDrag.PointDragStep(points, v, new Object3D*[] { null, plate });
                AssertNear(new Vec3(-0.5, -0.25, 0), mesh->GetVertex(0)->GetPosition(), 2);
                Vec3 onPlate = mesh->GetVertex(0)->GetPosition();
                MouseAt(v, new Vec3(-1.5, 0, 0));
                EditObjectDrag.PointDragStep(points, v, new Object3D*[] { plate });
                Assert.Equal(onPlate, mesh->GetVertex(0)->GetPosition());
            }
            finally
            {
                ((CanvasObject*)points)->FreeRadii();
                Object3D.Delete((Object3D*)points);
                Object3D.Delete(plate);
                Module1.Viewer_Destroy(v);
            }
        }

        [Fact]
        public void AnArrowTurnsTowardTheMouseAndAnAngleFollowsItAboutTheAxis()
        {
            MelsaRen.Viewer* v = Module1.Viewer_Create(IntPtr.Zero, 400, 200);
            DirectionEditObject* arrow = DirectionEditObject.Create(new Vec3(0.1, 0, 0), new Vec3(0, 0, 2), 0.8f);
            AngleEditObject* angle = AngleEditObject.Create(new Vec3(0.2, -0.1, 0.5), new Vec3(0, 0, 3), 0.3f);
            try
            {
                // The tip (0.1, 0, 0.8) turns in the plane z = 0.8 toward the mouse.
                MouseAt(v, new Vec3(0.4, 0.4, 0));
                EditObjectDrag.DirectionDragStep(arrow, v);
                AssertNear(new Vec3(0.3, 0.4, 0.8).GetNormalized(), Module1.Direction(arrow), 5);

                // A quarter round the axis (towards the camera) from the press: a quarter turn more.
                MouseAt(v, new Vec3(0.7, -0.1, 0));
                EditObjectDrag.BeginAngleDrag(angle, v);
                MouseAt(v, new Vec3(0.2, 0.4, 0));
                EditObjectDrag.AngleDragStep(angle, v);
                Assert.Equal(0.3 + Math.PI / 2, angle->m_Angle, 5);
                MouseAt(v, new Vec3(0.2, -0.6, 0));
                EditObjectDrag.AngleDragStep(angle, v);
                Assert.Equal(0.3 - Math.PI / 2, angle->m_Angle, 5);
            }
            finally
            {
                Object3D.Delete((Object3D*)arrow);
                Object3D.Delete((Object3D*)angle);
                Module1.Viewer_Destroy(v);
            }
        }
    }
}
