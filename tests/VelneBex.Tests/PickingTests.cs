using System;
using System.Collections.Generic;
using MelsaRen;
using VelneBex;
using Xunit;

namespace VelneBex.Tests
{
    public unsafe class PickingTests
    {
        static Object3D* Sphere(double radius, int subdivisions)
        {
            IMesh* m = Module1.CreateMesh();
            Module1.Mesh_InitSphere(m, (float)radius, subdivisions);
            return Object3D.Create(m);
        }

        static Object3D* Cuboid(float w, float l, float h)
        {
            IMesh* m = Module1.CreateMesh();
            Module1.Mesh_InitCuboid(m, w, l, h, 1, 1, 1);
            return Object3D.Create(m);
        }

        static void Translate(Object3D* obj, double x, double y, double z)
        {
            float* m = stackalloc float[16];
            obj->GetMatrixToWorld(m);
            m[12] = (float)x; m[13] = (float)y; m[14] = (float)z;
            obj->SetMatrixToWorld(m);
        }

        static Vec3 Centroid(CTriangle* t)
        {
            return (t->GetVertex(0)->GetPosition() + t->GetVertex(1)->GetPosition() + t->GetVertex(2)->GetPosition()) / 3.0;
        }

        static void Near(Vec3 expected, Vec3 actual, double eps = 1e-5)
        {
            Assert.True((expected - actual).GetLength() < eps, $"expected {expected}, got {actual}");
        }

        [Fact]
        public void RayHitsKnownSphereTriangleAndMissesBesideIt()
        {
            Object3D* obj = Sphere(2.0, 2);
            try
            {
                Translate(obj, 10, 0, 0);
                CTriangle* target = obj->GetMesh()->GetTriangle(37);
                Vec3 c = Centroid(target);
                // From outside, straight through the triangle's centre towards the sphere's centre.
                Vec3 shift = new Vec3(10, 0, 0);
                Ray ray = new Ray(shift + c * 3.0, c * -0.5);
                foreach (bool accelerated in new[] { false, true })
                {
                    Module1.Object3D_InitMeshAccelerators(obj, accelerated, accelerated);
                    Assert.Equal(accelerated, Module1.Object3D_HasMeshAcceleratorForRays(obj));
                    MeshHit hit;
                    Assert.True(Module1.Object3D_FindRayIntersection(obj, ray, 0, double.MaxValue, 0, 0, &hit));
                    Assert.True(hit.Triangle == target);
                    Near(shift + c, hit.Location);
                    Near(c, hit.LocationLocal);
                    Assert.Equal(c.GetLength() * 2.0, hit.Distance, 5);
                    Assert.True(hit.Normal.Dot(c) > 0.9 * c.GetLength());
                    Assert.True(target->HasVertex(hit.Vertex));

                    // Through the whole sphere: entry and exit, nearest first.
                    MeshHit[] all = Module1.Object3D_FindRayIntersections(obj, ray, 0, double.MaxValue, 0, 0);
                    Assert.Equal(2, all.Length);
                    Assert.True(all[0].Distance < all[1].Distance && all[0].Triangle == target);
                    // A distance window that ends before the surface finds nothing.
                    Assert.False(Module1.Object3D_FindRayIntersection(obj, ray, 0, c.GetLength(), 0, 0, &hit));

                    // Beside it: the same direction moved past the radius, and the untransformed spot.
                    Ray beside = new Ray(ray.Origin + c.GetOrthogonalVector().GetNormalized() * 2.5, ray.Direction);
                    Assert.False(Module1.Object3D_FindRayIntersection(obj, beside, 0, double.MaxValue, 0, 0, &hit));
                    Assert.Empty(Module1.Object3D_FindRayIntersections(obj, new Ray(c * 3.0, c * -1.0), 0, double.MaxValue, 0, 0));
                }
            }
            finally
            {
                Object3D.Delete(obj);
            }
        }

        [Fact]
        public void RayRespectsVertexLabelsAndInvalidRays()
        {
            Object3D* obj = Sphere(1.0, 1);
            try
            {
                Ray down = new Ray(new Vec3(0.05, 0.02, 5), new Vec3(0, 0, -1));
                MeshHit hit;
                Assert.True(Module1.Object3D_FindRayIntersection(obj, down, 0, double.MaxValue, 0, 0, &hit));
                for (int i = 0; i < 3; i++)
                    hit.Triangle->GetVertex(i)->SetFeatureLabel((int)FeatureLabel.GINGIVA);
                MeshHit other;
                // Ignoring the labelled corners drops the top triangle: the next hit is the bottom.
                Assert.True(Module1.Object3D_FindRayIntersection(obj, down, 0, double.MaxValue, (int)FeatureLabel.GINGIVA, 0, &other));
                Assert.True(other.Location.z < 0);
                Assert.True(Module1.Object3D_FindRayIntersection(obj, down, 0, double.MaxValue, 0, (int)FeatureLabel.GINGIVA, &other));
                Assert.True(other.Triangle == hit.Triangle);
                Assert.False(Module1.Object3D_FindRayIntersection(obj, new Ray(Vec3.Zero, Vec3.Zero), 0, double.MaxValue, 0, 0, &other));
            }
            finally
            {
                Object3D.Delete(obj);
            }
        }

        [Fact]
        public void NearestPointOfCuboidToOutsidePoint()
        {
            Object3D* obj = Cuboid(2, 2, 2);
            try
            {
                Vec3 p = new Vec3(3, 0.5, 0.25);
                foreach (bool accelerated in new[] { false, true })
                {
                    Module1.Object3D_InitMeshAccelerators(obj, accelerated, false);
                    Assert.Equal(accelerated, Module1.Object3D_HasMeshAcceleratorForPointSearch(obj));
                    MeshHit hit;
                    Assert.True(Module1.Object3D_FindNearestPoint(obj, p, double.MaxValue, 0, 0, Vec3.Zero, null, &hit));
                    Near(new Vec3(1, 0.5, 0.25), hit.Location);
                    Assert.Equal(2.0, hit.Distance, 6);
                    Near(new Vec3(1, 0, 0), hit.Normal);
                    // Towards an edge of the box.
                    Assert.True(Module1.Object3D_FindNearestPoint(obj, new Vec3(3, 3, 0), double.MaxValue, 0, 0, Vec3.Zero, null, &hit));
                    Near(new Vec3(1, 1, 0), hit.Location);
                    Assert.False(Module1.Object3D_FindNearestPoint(obj, p, 1.5, 0, 0, Vec3.Zero, null, &hit));
                    // Only points with x <= 0.5: the nearest sits on the y = 1 side.
                    Assert.True(Module1.Object3D_FindNearestPoint(obj, p, double.MaxValue, 0, 0, Vec3.Zero, new[] { new CPlane(new Vec3(1, 0, 0), 0.5) }, &hit));
                    Near(new Vec3(0.5, 1, 0.25), hit.Location);
                    // Culling towards -x leaves out the +x side; the y = 1 side (normal orthogonal) stays.
                    Assert.True(Module1.Object3D_FindNearestPoint(obj, p, double.MaxValue, 0, 0, new Vec3(-1, 0, 0), null, &hit));
                    Near(new Vec3(1, 1, 0.25), hit.Location);
                }
                // The object's matrix moves the box.
                Translate(obj, 0, 0, 10);
                MeshHit moved;
                Assert.True(Module1.Object3D_FindNearestPoint(obj, p + new Vec3(0, 0, 10), double.MaxValue, 0, 0, Vec3.Zero, null, &moved));
                Near(new Vec3(1, 0.5, 10.25), moved.Location);
                Near(new Vec3(1, 0.5, 0.25), moved.LocationLocal);
            }
            finally
            {
                Object3D.Delete(obj);
            }
        }

        [Fact]
        public void NearestPairOfTwoObjects()
        {
            Object3D* a = Cuboid(2, 2, 2);
            Object3D* b = Sphere(1.0, 2);
            try
            {
                Translate(b, 4, 0, 0);
                MeshHit onA, onB;
                Assert.True(Module1.Object3D_FindNearestPointToObject(a, b, null, double.MaxValue, &onA, &onB));
                Assert.Equal(2.0, onA.Distance, 5);
                Near(new Vec3(1, 0, 0), onA.Location);
                Near(new Vec3(3, 0, 0), onB.Location);
                Assert.False(Module1.Object3D_FindNearestPointToObject(a, b, null, 1.0, &onA, &onB));
            }
            finally
            {
                Object3D.Delete(a);
                Object3D.Delete(b);
            }
        }

        [Fact]
        public void AcceleratorFollowsMeshChanges()
        {
            Object3D* obj = Cuboid(2, 2, 2);
            try
            {
                IMesh* mesh = obj->GetMesh();
                Module1.Object3D_InitMeshAccelerators(obj, true, true);
                MeshAccelerator* first = mesh->GetAccelerator();
                Assert.True(first->IsCurrent(mesh));
                for (int i = 0; i < mesh->GetVertexCount(); i++)
                    mesh->GetVertex(i)->SetPosition(mesh->GetVertex(i)->GetPosition() * 2.0);
                MeshHit hit;
                Assert.True(Module1.Object3D_FindRayIntersection(obj, new Ray(new Vec3(0.1, 0.2, 9), new Vec3(0, 0, -1)), 0, double.MaxValue, 0, 0, &hit));
                Assert.Equal(2.0, hit.Location.z, 6);
                Assert.True(mesh->GetAccelerator()->IsCurrent(mesh));
                Module1.Object3D_InitMeshAccelerators(obj, false, false);
                Assert.True(mesh->m_pAccelerator == null && !Module1.Object3D_HasMeshAcceleratorForRays(obj));
            }
            finally
            {
                Object3D.Delete(obj);
            }
        }

        // A flat plate in z = 0 facing +z from -1 to 1: 4 x 4 cells of 0.5, each split along
        // the diagonal (x0, y0)-(x1, y1): 32 triangles.
        internal static Object3D* Plate(bool flipped)
        {
            IMesh* m = Module1.CreateMesh();
            CVertex*[,] v = new CVertex*[5, 5];
            for (int i = 0; i < 5; i++)
                for (int j = 0; j < 5; j++)
                    v[i, j] = m->AddVertex(new Vec3(-1 + 0.5 * i, -1 + 0.5 * j, 0));
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    if (flipped)
                    {
                        m->AddTriangle(v[i, j], v[i + 1, j + 1], v[i + 1, j]);
                        m->AddTriangle(v[i, j], v[i, j + 1], v[i + 1, j + 1]);
                    }
                    else
                    {
                        m->AddTriangle(v[i, j], v[i + 1, j], v[i + 1, j + 1]);
                        m->AddTriangle(v[i, j], v[i + 1, j + 1], v[i, j + 1]);
                    }
                }
            return Object3D.Create(m);
        }

        internal static double Area(IMesh* m)
        {
            double a = 0;
            for (int t = 0; t < m->GetTriangleCount(); t++)
                a += m->GetTriangle(t)->GetArea();
            return a;
        }

        // The window points of world points (x, y, 0) through the camera, as x0, y0, x1, y1, ...
        static double[] Window(CameraObject* cam, params double[] worldXY)
        {
            double[] xy = new double[worldXY.Length];
            for (int i = 0; i < worldXY.Length; i += 2)
            {
                Vec3 w = Module1.CameraObject_ProjectToWindow(cam, new Vec3(worldXY[i], worldXY[i + 1], 0));
                xy[i] = w.x;
                xy[i + 1] = w.y;
            }
            return xy;
        }

        [Fact]
        public void HalfPlaneModeFromClickedPoints()
        {
            Assert.Null(Module1.PolygonSelection_IsHalfPlaneMode(null));
            Assert.Null(Module1.PolygonSelection_IsHalfPlaneMode(new double[] { 5, 5 }));
            Assert.Null(Module1.PolygonSelection_IsHalfPlaneMode(new double[] { 5, 5, 5, 5 }));
            Assert.True(Module1.PolygonSelection_IsHalfPlaneMode(new double[] { 0, 0, 100, 0 }));
            // A wobble of 2 pixels over 100 is still a line; 30 pixels make a polygon.
            Assert.True(Module1.PolygonSelection_IsHalfPlaneMode(new double[] { 0, 0, 50, 2, 100, 0 }));
            Assert.False(Module1.PolygonSelection_IsHalfPlaneMode(new double[] { 0, 0, 50, 30, 100, 0 }));
        }

        [Fact]
        public void PolygonCutSplitsPlateIntoInsideAndOutside()
        {
            CameraObject* cam = Module1.CameraObject_Create(200, 200);
            Object3D* plate = Plate(false);
            IMesh* inside = Module1.CreateMesh();
            IMesh* outside = Module1.CreateMesh();
            try
            {
                Matrix4 screen = Module1.Matrix4FromNative(Module1.CameraObject_GetScreenMatrix(cam));
                // Half plane along x = -0.25, drawn upwards: the right side (x > -0.25) is inside.
                // Each of the 4 crossed cells gives 3 triangles to either side.
                Assert.True(Module1.Object3D_PolygonSelectionCut(plate, screen, Window(cam, -0.25, -1, -0.25, 1), true, false, inside, outside));
                Assert.Equal(16 + 12, inside->GetTriangleCount());
                Assert.Equal(8 + 12, outside->GetTriangleCount());
                Assert.Equal(2 * 1.25, Area(inside), 5);
                Assert.Equal(2 * 0.75, Area(outside), 5);
                for (int i = 0; i < inside->GetVertexCount(); i++)
                    Assert.True(inside->GetVertex(i)->GetPosition().x >= -0.25 - 1e-6);
                Assert.True(Module1.MeshFactory_test_manifold_topology(inside, null));

                // A square polygon around [-0.75, 0.25]^2 cuts out an area of 1.
                inside->Clear();
                outside->Clear();
                double[] square = Window(cam, -0.75, -0.75, 0.25, -0.75, 0.25, 0.25, -0.75, 0.25);
                Assert.True(Module1.Object3D_PolygonSelectionCut(plate, screen, square, false, false, inside, outside));
                Assert.Equal(1.0, Area(inside), 5);
                Assert.Equal(3.0, Area(outside), 5);
                // Whole cells inside: [-0.5, 0]^2 gives 2 triangles; the rest are cut pieces.
                Assert.True(inside->GetTriangleCount() > 2 && outside->GetTriangleCount() > 32 - 2);
                Assert.True(Module1.MeshFactory_test_manifold_topology(inside, null));

                // A concave L (the square less its upper right quarter), corners off the grid.
                inside->Clear();
                outside->Clear();
                double[] ell = Window(cam, -0.7, -0.7, 0.3, -0.7, 0.3, -0.2, -0.2, -0.2, -0.2, 0.3, -0.7, 0.3);
                Assert.True(Module1.Object3D_PolygonSelectionCut(plate, screen, ell, false, false, inside, outside));
                Assert.Equal(0.75, Area(inside), 5);
                Assert.Equal(3.25, Area(outside), 5);

                // A polygon beside the plate leaves it outside; too few points give no cut.
                inside->Clear();
                outside->Clear();
                Assert.True(Module1.Object3D_PolygonSelectionCut(plate, screen, Window(cam, 2, 2, 3, 2, 3, 3), false, false, inside, outside));
                Assert.Equal(0, inside->GetTriangleCount());
                Assert.Equal(32, outside->GetTriangleCount());
                Assert.False(Module1.Object3D_PolygonSelectionCut(plate, screen, Window(cam, 0, 0, 1, 1), false, false, inside, outside));
            }
            finally
            {
                IMesh.Delete(inside);
                IMesh.Delete(outside);
                Object3D.Delete(plate);
                Module1.CameraObject_Destroy(cam);
            }
        }

        [Fact]
        public void PolygonCutFrontFacingOnlyKeepsBackFacesOutside()
        {
            CameraObject* cam = Module1.CameraObject_Create(200, 200);
            Object3D* front = Plate(false);
            Object3D* back = Plate(true);
            IMesh* inside = Module1.CreateMesh();
            try
            {
                Matrix4 screen = Module1.Matrix4FromNative(Module1.CameraObject_GetScreenMatrix(cam));
                double[] all = Window(cam, -2, -2, 2, -2, 2, 2, -2, 2);
                Assert.True(Module1.Object3D_PolygonSelectionCut(front, screen, all, false, true, inside, null));
                Assert.Equal(32, inside->GetTriangleCount());
                inside->Clear();
                Assert.True(Module1.Object3D_PolygonSelectionCut(back, screen, all, false, true, inside, null));
                Assert.Equal(0, inside->GetTriangleCount());
            }
            finally
            {
                IMesh.Delete(inside);
                Object3D.Delete(front);
                Object3D.Delete(back);
                Module1.CameraObject_Destroy(cam);
            }
        }

        [Fact]
        public void DistancesFromPlateToDisplacedCopyAreColoured()
        {
            Object3D* plate = Plate(false);
            Object3D* copy = Plate(false);
            try
            {
                Translate(copy, 0, 0, 0.3);
                double[] d = Module1.Object3D_ComputeVertexDistances(plate, new[] { copy }, 1.0, false, Module1.DistanceToNearestSurfacePoint);
                Assert.Equal(25, d.Length);
                Assert.All(d, x => Assert.Equal(0.3, x, 5));
                // The copy faces +z and the plate lies behind it; along the normal it is ahead.
                Assert.All(Module1.Object3D_ComputeVertexDistances(plate, new[] { copy }, 1.0, true, Module1.DistanceToNearestSurfacePoint), x => Assert.Equal(-0.3, x, 5));
                Assert.All(Module1.Object3D_ComputeVertexDistances(plate, new[] { copy }, 1.0, true, Module1.DistanceAlongVertexNormal), x => Assert.Equal(0.3, x, 5));
                Assert.All(Module1.Object3D_ComputeVertexDistances(plate, new[] { copy }, 1.0, false, Module1.DistanceToNearestVertex), x => Assert.Equal(0.3, x, 5));
                Assert.All(Module1.Object3D_ComputeVertexDistances(plate, new[] { copy }, 0.2, false, 0), x => Assert.True(double.IsNaN(x)));

                float[] u = new float[25];
                Assert.Equal(0.3, Module1.Object3D_DistancesToTextureCoordinates(plate, new[] { copy }, 1.0, false, 0, 0, double.NaN, double.NaN, u), 5);
                Assert.All(u, x => Assert.Equal(0.3, x, 5));
                Module1.Object3D_DistancesToTextureCoordinates(plate, new[] { copy }, 1.0, true, 0, 0, double.NaN, double.NaN, u);
                Assert.All(u, x => Assert.Equal(0.7, x, 5));
                // Signed on the scale -1..1; nothing within 0.2 gives the far end and NaN.
                Module1.Object3D_DistancesToTextureCoordinates(plate, new[] { copy }, 1.0, false, 1, -1.0, double.NaN, double.NaN, u);
                Assert.All(u, x => Assert.Equal(0.35, x, 5));
                Assert.True(double.IsNaN(Module1.Object3D_DistancesToTextureCoordinates(plate, new[] { copy }, 0.2, false, 0, 0, double.NaN, double.NaN, u)));
                Assert.All(u, x => Assert.Equal(1.0, x, 5));

                List<double> perVertex = new List<double>(), weights = new List<double>();
                double signedMean, max, min;
                double mean = Module1.Object3D_AverageDistances(plate, copy, 0, true, out signedMean, out max, out min, perVertex, weights);
                Assert.Equal(0.3, mean, 5);
                Assert.Equal(-0.3, signedMean, 5);
                Assert.Equal(-0.3, max, 5);
                Assert.Equal(25, perVertex.Count);
                // A vertex weighs a third of its triangles' area: (-1, -1) has two, 0.25 in all.
                Assert.Equal(0.25 / 3.0, weights[0], 6);

                Module1.Mesh_WriteFalseColors(plate->GetMesh(), perVertex.ToArray(), -0.3, 0.0, false);
                Assert.Equal(0xFF00FF00u, plate->GetMesh()->GetVertex(12)->GetColor());
                Module1.Mesh_WriteFalseColors(plate->GetMesh(), perVertex.ToArray(), 0.0, 0.6, false);
                Assert.Equal(0xFF00FFFFu, plate->GetMesh()->GetVertex(12)->GetColor());
            }
            finally
            {
                Object3D.Delete(plate);
                Object3D.Delete(copy);
            }
        }

        [Fact]
        public void FalseColorRampAndTexture()
        {
            Assert.Equal(0xFF0000FFu, Module1.FalseColor(0));
            Assert.Equal(0xFF00FF00u, Module1.FalseColor(0.5));
            Assert.Equal(0xFFFF0000u, Module1.FalseColor(1));
            Assert.Equal(0xFFFF0000u, Module1.FalseColor(double.NaN));
            uint[] tex = Module1.FalseColorTexture1D(10, 0, 1, 0.5, 0.1, false, false);
            Assert.Equal(Module1.FalseColor(0.05), tex[0]);
            Assert.Equal(0xFF00FF00u, tex[4]);
            Assert.Equal(0xFF00FF00u, tex[5]);
            Assert.Equal(Module1.FalseColor(0.95), tex[9]);
            Assert.Equal(0x0000FF00u, Module1.FalseColorTexture1D(10, 0, 1, 0.5, 0.1, false, true)[5]);
            // Inverted coordinates (1 - u) meet an inverted texture: the value 0.15 sits at texel 8.
            Assert.Equal(0xFF00FF00u, Module1.FalseColorTexture1D(10, 0, 1, 0.15, 0.01, false, false)[1]);
            Assert.Equal(0xFF00FF00u, Module1.FalseColorTexture1D(10, 0, 1, 0.15, 0.01, true, false)[8]);
            Assert.Equal(Module1.FalseColor(0.15), Module1.FalseColorTexture1D(10, 0, 1, 0.15, 0.01, true, false)[1]);
        }

        [Fact]
        public void MouseDragPansAndTurnsTheView()
        {
            MelsaRen.Viewer* v = Module1.Viewer_Create(IntPtr.Zero, 200, 100);
            try
            {
                CameraObject* cam = Module1.Viewer_GetCamera(v);
                foreach (CameraObject.ViewMode mode in new[] { CameraObject.ViewMode.Orthographic, CameraObject.ViewMode.Perspective })
                {
                    Module1.CameraObject_SetViewMode(cam, mode, false);
                    // A point of the focal plane follows the drag.
                    Vec3 point = new Vec3(0.3, 0.2, 0);
                    Vec3 before = Module1.CameraObject_ProjectToWindow(cam, point);
                    Module1.Viewer_MousePan(v, 20, 10);
                    Vec3 after = Module1.CameraObject_ProjectToWindow(cam, point);
                    Assert.Equal(before.x + 20, after.x, 2);
                    Assert.Equal(before.y + 10, after.y, 2);
                    Module1.Viewer_MousePan(v, -20, -10);
                }
                // Half the viewport height sideways is a quarter turn: the front turns right.
                Module1.Viewer_MouseRotate(v, 50, 0);
                float* eye = stackalloc float[3];
                Module1.CameraObject_GetEye(cam, eye);
                Assert.True(eye[0] < 0);
                Assert.Equal(0.0, eye[2], 3);
                Assert.True(Module1.CameraObject_ProjectToWindow(cam, new Vec3(0, 0, 1)).x > 100);
                Ray ray = Module1.Viewer_MouseRay(v, 100, 50);
                Near(new Vec3(1, 0, 0), ray.Direction);
                Module1.Viewer_DisableUserInput(v);
                Module1.Viewer_MouseRotate(v, 50, 0);
                Module1.Viewer_MousePan(v, 5, 5);
                Near(new Vec3(1, 0, 0), Module1.Viewer_MouseRay(v, 100, 50).Direction);
            }
            finally
            {
                Module1.Viewer_Destroy(v);
            }
        }

        [Fact]
        public void AcceleratedQueriesAgreeWithPlainOnesUnderSkewedMatrix()
        {
            Object3D* obj = Sphere(1.0, 3);
            try
            {
                // Turned about z, stretched along x, moved.
                float* m = stackalloc float[16];
                m[0] = 0f; m[1] = 2f; m[4] = -0.5f; m[5] = 0f; m[10] = 1f; m[12] = 1f; m[13] = -2f; m[14] = 3f; m[15] = 1f;
                obj->SetMatrixToWorld(m);
                Random random = new Random(7);
                for (int i = 0; i < 20; i++)
                {
                    Vec3 p = new Vec3(random.NextDouble() * 8 - 3, random.NextDouble() * 8 - 6, random.NextDouble() * 8 - 1);
                    Ray ray = new Ray(p, new Vec3(1, -2, 3) - p);
                    MeshHit plain = default, fast = default, plainRay = default, fastRay = default;
                    Module1.Object3D_InitMeshAccelerators(obj, false, false);
                    bool found = Module1.Object3D_FindNearestPoint(obj, p, double.MaxValue, 0, 0, Vec3.Zero, null, &plain);
                    bool hitPlain = Module1.Object3D_FindRayIntersection(obj, ray, 0, double.MaxValue, 0, 0, &plainRay);
                    Module1.Object3D_InitMeshAccelerators(obj, true, true);
                    Assert.True(found && Module1.Object3D_FindNearestPoint(obj, p, double.MaxValue, 0, 0, Vec3.Zero, null, &fast));
                    Assert.Equal(plain.Distance, fast.Distance, 9);
                    // Rays towards the centre always hit.
                    Assert.True(hitPlain && Module1.Object3D_FindRayIntersection(obj, ray, 0, double.MaxValue, 0, 0, &fastRay));
                    Assert.Equal(plainRay.Distance, fastRay.Distance, 9);
                    Module1.Object3D_InitMeshAccelerators(obj, false, false);
                    Assert.True(Module1.Object3D_FindRayIntersection(obj, ray, 0, double.MaxValue, 0, 0, &fastRay, 3));
                    Assert.True(fastRay.Triangle == plainRay.Triangle);
                }
            }
            finally
            {
                Object3D.Delete(obj);
            }
        }

        [Fact]
        public void UnprojectedWindowPointProjectsBack()
        {
            CameraObject* cam = Module1.CameraObject_Create(200, 100);
            try
            {
                foreach (CameraObject.ViewMode mode in new[] { CameraObject.ViewMode.Orthographic, CameraObject.ViewMode.Perspective })
                {
                    Module1.CameraObject_SetViewMode(cam, mode, false);
                    Ray centre = Module1.CameraObject_UnprojectWindowPoint(cam, 100, 50);
                    Near(new Vec3(0, 0, -1), centre.Direction);
                    Assert.Equal(0.0, centre.Origin.x, 4);
                    Ray corner = Module1.CameraObject_UnprojectWindowPoint(cam, 30, 80);
                    Vec3 back = Module1.CameraObject_ProjectToWindow(cam, corner.Origin + corner.Direction * 7.0);
                    Assert.Equal(30.0, back.x, 2);
                    Assert.Equal(80.0, back.y, 2);
                    // Below the centre on screen is below it in the world (y up).
                    Assert.True(corner.Origin.y + corner.Direction.y * 10 < 0);
                }
            }
            finally
            {
                Module1.CameraObject_Destroy(cam);
            }
        }

        // Whether every boundary vertex of the piece lies on the clicked border (window points xy).
        static bool OpenOnlyAlongBorder(IMesh* m, Matrix4 screen, double[] xy)
        {
            for (int i = 0; i < m->GetVertexCount(); i++)
            {
                Vec3 p = screen.Mult(m->GetVertex(i)->GetPosition());
                double nearest = double.MaxValue;
                for (int k = 0, n = xy.Length / 2; k < n; k++)
                {
                    double ax = xy[2 * k], ay = xy[2 * k + 1], dx = xy[(2 * k + 2) % xy.Length] - ax, dy = xy[(2 * k + 3) % xy.Length] - ay;
                    double along = Math.Max(0, Math.Min(1, ((p.x - ax) * dx + (p.y - ay) * dy) / (dx * dx + dy * dy)));
                    nearest = Math.Min(nearest, Math.Sqrt(Math.Pow(ax + along * dx - p.x, 2) + Math.Pow(ay + along * dy - p.y, 2)));
                }
                if (m->GetVertex(i)->IsBoundaryPoint() && nearest > 1e-3)
                    return false;
            }
            return true;
        }

        [Fact]
        public void PolygonCutPiecesAreCleanMeshes()
        {
            CameraObject* cam = Module1.CameraObject_Create(200, 200);
            Object3D* plate = Plate(false);
            Object3D* sphere = Sphere(1.0, 2);
            Object3D* box = Cuboid(1.2f, 1.0f, 0.8f);
            IMesh* inside = Module1.CreateMesh();
            IMesh* outside = Module1.CreateMesh();
            try
            {
                Matrix4 screen = Module1.Matrix4FromNative(Module1.CameraObject_GetScreenMatrix(cam));
                // On the plate: a square along the grid lines, a quadrilateral off the grid, a
                // triangle within one plate triangle (with the area inside). Across the closed
                // sphere, and the box with corners on its outline, where its sides are seen edge-on.
                var cuts = new List<(IntPtr, double[], double)> {
                    ((IntPtr)plate, Window(cam, -0.5, -0.5, 0.5, -0.5, 0.5, 0.5, -0.5, 0.5), 1.0),
                    ((IntPtr)plate, Window(cam, -0.8, -0.6, 0.55, -0.9, 0.7, 0.4, -0.3, 0.8), 1.7),
                    ((IntPtr)plate, Window(cam, 0.05, 0.3, 0.2, 0.35, 0.1, 0.45), 0.01),
                    ((IntPtr)sphere, Window(cam, -0.5, -0.4, 0.6, -0.5, 0.4, 0.6, -0.45, 0.5), double.NaN),
                    ((IntPtr)box, Window(cam, -0.6, -0.2, 0.6, -0.2, 0.6, 0.2), double.NaN) };
                foreach ((IntPtr obj, double[] xy, double insideArea) in cuts)
                {
                    inside->Clear();
                    outside->Clear();
                    Assert.True(Module1.Object3D_PolygonSelectionCut((Object3D*)obj, screen, xy, false, false, inside, outside));
                    // Valid but for the open border (32): shared vertices, no zero-area triangle, manifold.
                    Assert.Equal(0, Module1.MeshFactory_check_validity(inside, int.MaxValue & ~32));
                    Assert.Equal(0, Module1.MeshFactory_check_validity(outside, int.MaxValue & ~32));
                    Assert.Equal(Area(((Object3D*)obj)->GetMesh()), Area(inside) + Area(outside), 5);
                    if (!double.IsNaN(insideArea))
                        Assert.Equal(insideArea, Area(inside), 5);
                    // The pieces of a closed mesh are open only along the cut.
                    else
                        Assert.True(OpenOnlyAlongBorder(inside, screen, xy) && OpenOnlyAlongBorder(outside, screen, xy));
                }
            }
            finally
            {
                IMesh.Delete(inside);
                IMesh.Delete(outside);
                Object3D.Delete(plate);
                Object3D.Delete(sphere);
                Object3D.Delete(box);
                Module1.CameraObject_Destroy(cam);
            }
        }
    }
}
