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
    }
}
