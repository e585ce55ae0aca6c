using System;
using System.Collections.Generic;
using MelsaRen;
using VelneBex;
using Xunit;

namespace VelneBex.Tests
{
    public unsafe class PrimitiveMeshTests
    {
        // Closed and consistently oriented: every directed edge once, its reverse once; returns
        // the enclosed volume (positive for outward normals).
        internal static double AssertClosed(IMesh* m)
        {
            var edges = new HashSet<(int, int)>();
            double volume = 0;
            for (int t = 0; t < m->GetTriangleCount(); t++)
            {
                CTriangle* tri = m->GetTriangle(t);
                for (int k = 0; k < 3; k++)
                    Assert.True(edges.Add((tri->GetVertex(k)->GetIndex(), tri->GetVertex((k + 1) % 3)->GetIndex())));
                Vec3 a = tri->GetVertex(0)->GetPosition(), b = tri->GetVertex(1)->GetPosition(), c = tri->GetVertex(2)->GetPosition();
                volume += a.Dot(b.Cross(c)) / 6.0;
            }
            foreach (var e in edges)
                Assert.Contains((e.Item2, e.Item1), edges);
            Assert.True(Module1.MeshFactory_test_manifold_topology(m, null));
            return volume;
        }

        [Fact]
        public void SphereCountsAndClosed()
        {
            IMesh* m = Module1.CreateMesh();
            Module1.Mesh_InitSphere(m, 2f, 2);
            Assert.Equal(320, m->GetTriangleCount());
            Assert.Equal(162, m->GetVertexCount());
            double v = AssertClosed(m);
            Assert.InRange(v, 0.9 * 4 / 3.0 * Math.PI * 8, 4 / 3.0 * Math.PI * 8);
            IMesh.Delete(m);
        }

        [Fact]
        public void CuboidExtentAlongAxes()
        {
            IMesh* m = Module1.CreateMesh();
            Module1.Mesh_InitCuboid(m, 2f, 3f, 4f, 2, 1, 3);
            AssertClosed(m);
            Assert.Equal(3f, Module1.MeshFactory_GetMeshExtent(m, new Vec3(0, 5, 0), null), 5);
            float* scale = stackalloc float[16];
            for (int i = 0; i < 16; i++) scale[i] = i % 5 == 0 ? 1f : 0f;
            scale[10] = 0.5f; // z halved
            Assert.Equal(2f, Module1.MeshFactory_GetMeshExtent(m, new Vec3(0, 0, -1), scale), 5);
            Assert.Equal(0f, Module1.MeshFactory_GetMeshExtent(m, Vec3.Zero, null));
            IMesh.Delete(m);
        }

        [Fact]
        public void ArrowShaftIsClosedUnitArrow()
        {
            IMesh* m = Module1.CreateMesh();
            Module1.Mesh_InitArrowShaft(m, 0.25f, false);
            Assert.True(AssertClosed(m) > 0);
            Assert.Equal(1f, Module1.MeshFactory_GetMeshExtent(m, new Vec3(0, 0, 1), null), 5);
            Assert.Equal(0.1f, Module1.MeshFactory_GetMeshExtent(m, new Vec3(1, 0, 0), null), 5); // head radius 0.05
            int tips = 0;
            for (int i = 0; i < m->GetVertexCount(); i++)
                tips += m->GetVertex(i)->GetPosition() == new Vec3(0, 0, 1) ? 1 : 0;
            Assert.Equal(1, tips);
            // Bidirectional: heads at both ends, a tip longer than half is clamped.
            Module1.Mesh_InitArrowShaft(m, 0.9f, true);
            Assert.True(AssertClosed(m) > 0);
            Assert.Equal(2 + 3 * Module1.ArrowSlices, m->GetVertexCount());
            IMesh.Delete(m);
        }

        [Fact]
        public void ArrowAndCylinderFollowTheirAxis()
        {
            IMesh* m = Module1.CreateMesh();
            Module1.Mesh_InitArrow(m, new Vec3(1, 1, 1), new Vec3(1, 1, 11), 0.02, 2.5, 0.8);
            Assert.True(AssertClosed(m) > 0);
            Assert.Equal(10f, Module1.MeshFactory_GetMeshExtent(m, new Vec3(0, 0, 1), null), 4);
            Assert.Equal(1f, Module1.MeshFactory_GetMeshExtent(m, new Vec3(0, 1, 0), null), 4); // head diameter 2 * 10 * 0.02 * 2.5
            Module1.Mesh_InitArrow(m, new Vec3(1, 1, 1), new Vec3(1, 1, 1), 0.02, 2.5, 0.8);
            Assert.Equal(0, m->GetVertexCount());

            Module1.Mesh_InitCylinder(m, new Vec3(0, 0, 0), new Vec3(3, 0, 0), 1.0, 5.0, 32);
            double v = AssertClosed(m);
            Assert.InRange(v, 0.95 * Math.PI * 5, Math.PI * 5);
            Assert.Equal(5f, Module1.MeshFactory_GetMeshExtent(m, new Vec3(1, 0, 0), null), 4);
            Assert.Equal(2 + 2 * 32, m->GetVertexCount());
            IMesh.Delete(m);
        }

        [Fact]
        public void PlanePatchAndTextPlate()
        {
            IMesh* m = Module1.CreateMesh();
            Module1.Mesh_InitPlanePatch(m, 3, 2, true);
            Assert.Equal(12, m->GetVertexCount());
            Assert.Equal(12, m->GetTriangleCount());
            Assert.Equal(new Vec3(-0.5, -0.5, 0), m->GetVertex(0)->GetPosition());
            Vec3 n = (m->GetTriangle(0)->GetVertex(1)->GetPosition() - m->GetTriangle(0)->GetVertex(0)->GetPosition())
                .Cross(m->GetTriangle(0)->GetVertex(2)->GetPosition() - m->GetTriangle(0)->GetVertex(0)->GetPosition());
            Assert.True(n.z > 0);

            Module1.Mesh_InitTextPlate(m, 5, 2.0, 0.5, 1.0);
            Assert.Equal(6f, Module1.MeshFactory_GetMeshExtent(m, new Vec3(1, 0, 0), null), 5);
            Assert.Equal(new Vec3(-3, -2, 0), m->GetVertex(0)->GetPosition());
            Module1.Mesh_InitTextPlate(m, 0, 2.0, 0, 0);
            Assert.Equal(0, m->GetVertexCount());
            IMesh.Delete(m);
        }

        [Fact]
        public void ColorByFeatureLabel()
        {
            IMesh* m = Module1.CreateMesh();
            Module1.Mesh_InitPlanePatch(m, 1, 1, false);
            m->GetVertex(1)->SetFeatureLabel(6);
            Module1.MeshFactory_ColorMeshByFeatureLabel(m, 2, 0xFFFF0000u, 0xFF0000FFu);
            Assert.Equal(0xFF0000FFu, m->GetVertex(1)->GetColor());
            Assert.Equal(0xFFFF0000u, m->GetVertex(0)->GetColor());
            IMesh.Delete(m);
        }

        // Two unit squares side by side; the right one (x >= 1) carries label 4, the shared
        // edge 4 | 8.
        static IMesh* LabelledStrip()
        {
            IMesh* m = Module1.CreateMesh();
            Module1.Mesh_InitPlanePatch(m, 2, 1, false);
            for (int i = 0; i < 6; i++)
            {
                CVertex* v = m->GetVertex(i);
                double x = v->GetPosition().x;
                v->SetFeatureLabel(x > 0.75 ? 4 : x > 0.25 ? 12 : 8);
            }
            return m;
        }

        [Fact]
        public void ExtractKeepsOnlyTheChosenLabel()
        {
            IMesh* m = LabelledStrip();
            m->SetMetaData_Int("IsConfidentialActivated", 1);
            IMesh* part = Module1.CreateMesh();
            Module1.Mesh_ExtractPart(part, m, 0, 4, 0, false, 0, 0);
            Assert.Equal(4, part->GetVertexCount());
            Assert.Equal(2, part->GetTriangleCount());
            for (int i = 0; i < part->GetVertexCount(); i++)
                Assert.True((part->GetVertex(i)->GetFeatureLabel() & 4) != 0);
            Assert.Equal(1, part->GetMetaData_Int("IsConfidentialActivated"));
            Assert.Equal(6, m->GetVertexCount());

            // Ignoring 8 drops the middle column too: the right column alone has no triangle.
            Module1.Mesh_ExtractPart(part, m, 8, 0, 0, false, 0, 0);
            Assert.Equal(2, part->GetVertexCount());
            Assert.Equal(0, part->GetTriangleCount());
            // Triangle labels: only triangles whose corners all carry 4.
            Module1.Mesh_ExtractPart(part, m, 0, 0, 0, true, 4, 0);
            Assert.Equal(6, part->GetVertexCount());
            Assert.Equal(2, part->GetTriangleCount());
            Module1.Mesh_ExtractPart(part, m, 0, 0, 0, true, 0, 16);
            Assert.Equal(0, part->GetTriangleCount());
            IMesh.Delete(part);
            IMesh.Delete(m);
        }

        [Fact]
        public void MergeMovesSourcesAndCarriesConfidentiality()
        {
            IMesh* a = LabelledStrip();
            IMesh* b = Module1.CreateMesh();
            Module1.Mesh_InitCuboid(b, 1, 1, 1, 1, 1, 1);
            b->SetMetaData_Int("Tag", 7);
            NativeModule.EnforceOutputAsForgedMeshOnly(b);
            float* shift = stackalloc float[16];
            for (int i = 0; i < 16; i++) shift[i] = i % 5 == 0 ? 1f : 0f;
            shift[14] = 10f;
            IMesh** sources = stackalloc IMesh*[] { a, b };
            float** matrices = stackalloc float*[] { null, shift };
            Module1.Mesh_Merge(a, sources, matrices, 2, true, false);
            Assert.Equal(6 + 8, a->GetVertexCount());
            Assert.Equal(4 + 12, a->GetTriangleCount());
            Assert.Equal(10.5f, Module1.MeshFactory_GetMeshExtent(a, new Vec3(0, 0, 1), null), 5);
            Assert.Null(a->GetMetaData_Int("Tag"));
            Assert.True(NativeModule.IsOutputAsForgedMeshOnly(a));
            Module1.Mesh_Merge(a, sources + 1, null, 1, true, true);
            Assert.Equal(7, a->GetMetaData_Int("Tag"));
            Assert.Equal(8, a->GetVertexCount());
            IMesh.Delete(a);
            IMesh.Delete(b);
        }
    }
}
