using System;
using MelsaRen;
using VelneBex;
using Xunit;

namespace VelneBex.Tests
{
    public unsafe class EngineMeshTests
    {
        // The unit square as two triangles sharing the diagonal v0-v2.
        static IMesh* Square(out CVertex*[] v)
        {
            IMesh* m = Module1.CreateMesh();
            v = new[] { m->AddVertex(new Vec3(0, 0, 0)), m->AddVertex(new Vec3(1, 0, 0)), m->AddVertex(new Vec3(1, 1, 0)), m->AddVertex(new Vec3(0, 1, 0)) };
            m->AddTriangle(v[0], v[1], v[2]);
            m->AddTriangle(v[0], v[2], v[3]);
            return m;
        }

        static IMesh* Tetrahedron(out CVertex*[] v)
        {
            IMesh* m = Module1.CreateMesh();
            v = new[] { m->AddVertex(new Vec3(0, 0, 0)), m->AddVertex(new Vec3(1, 0, 0)), m->AddVertex(new Vec3(0, 1, 0)), m->AddVertex(new Vec3(0, 0, 1)) };
            m->AddTriangle(v[0], v[2], v[1]);
            m->AddTriangle(v[0], v[1], v[3]);
            m->AddTriangle(v[1], v[2], v[3]);
            m->AddTriangle(v[0], v[3], v[2]);
            return m;
        }

        [Fact]
        public void SquareAdjacencyBoundaryAndAreas()
        {
            IMesh* m = Square(out CVertex*[] v);
            try
            {
                Assert.Equal(2u, v[0]->GetTriangleCount());
                Assert.Equal(3, v[0]->GetNeighborCount());
                Assert.True(v[0]->GetNeighbor(0) == v[1] && v[0]->GetNeighbor(1) == v[2] && v[0]->GetNeighbor(2) == v[3]);
                Assert.True(v[0]->GetNeighbor(3) == null && v[0]->GetNeighbor(-1) == null && v[1]->GetTriangle(1) == null);
                Assert.Equal(2, v[1]->GetNeighborCount());

                CTriangle* tri; int edge; CVertex* opposite;
                Assert.True(v[1]->IsBoundaryEdge(v[2], &tri, &edge, &opposite));
                Assert.True(tri == m->GetTriangle(0) && edge == 1 && opposite == v[0]);
                Assert.False(v[0]->IsBoundaryEdge(v[2], null, null, null)); // shared diagonal
                Assert.False(v[1]->IsBoundaryEdge(v[3], null, null, null)); // no edge
                Assert.False(v[1]->IsBoundaryEdge(v[1], null, null, null));
                for (int i = 0; i < 4; i++)
                    Assert.True(v[i]->IsBoundaryPoint());

                Assert.Equal(1.0, v[0]->GetAreaOfTriangles(), 6);
                double mixed = 0;
                for (int i = 0; i < 4; i++)
                    mixed += v[i]->CalculateAMixed();
                Assert.Equal(1.0, mixed, 6);
                // Right triangles are not obtuse: mixed and Voronoi areas agree.
                Assert.Equal(v[1]->CalculateVoronoiArea(), v[1]->CalculateAMixed(), 9);
                Assert.Equal(1.0, v[0]->GetNeighborDistanceMinimum(), 6);
                Assert.Equal(Math.Sqrt(2), v[0]->GetNeighborDistanceMaximum(), 6);
                Assert.Equal((2 + Math.Sqrt(2)) / 3, v[0]->GetNeighborDistanceAverage(), 6);
            }
            finally { IMesh.Delete(m); }
        }

        [Fact]
        public void ClosedTetrahedronHasNoBoundaryAndMixedAreasSumToSurface()
        {
            IMesh* m = Tetrahedron(out CVertex*[] v);
            try
            {
                double surface = 0, mixed = 0;
                for (int t = 0; t < m->GetTriangleCount(); t++)
                    surface += m->GetTriangle(t)->GetArea();
                for (int i = 0; i < 4; i++)
                {
                    Assert.False(v[i]->IsBoundaryPoint());
                    Assert.Equal(3, v[i]->GetNeighborCount());
                    mixed += v[i]->CalculateAMixed();
                }
                Assert.Equal(1.5 + Math.Sqrt(3) / 2, surface, 6);
                Assert.Equal(surface, mixed, 6);
                // The face opposite v0 is equilateral, the others meet at v0 at right angles.
                Assert.Equal(1.5, v[0]->GetAreaOfTriangles(), 6);
            }
            finally { IMesh.Delete(m); }
        }

        [Fact]
        public void ObtuseTriangleSplitsItsAreaByTheMixedRule()
        {
            IMesh* m = Module1.CreateMesh();
            CVertex* a = m->AddVertex(new Vec3(0, 0, 0)), b = m->AddVertex(new Vec3(4, 0, 0)), c = m->AddVertex(new Vec3(2, 0.5, 0));
            m->AddTriangle(a, b, c);
            Assert.Equal(0.5, c->CalculateAMixed(), 9);   // obtuse corner: half of the area 1
            Assert.Equal(0.25, a->CalculateAMixed(), 9);  // other corners: a quarter
            Assert.True(a->CalculateVoronoiArea() < 0);   // the plain Voronoi formula breaks down here
            IMesh.Delete(m);
        }

        [Fact]
        public void GrowthKeepsVertexAndTrianglePointers()
        {
            IMesh* m = Module1.CreateMesh();
            CVertex* first = m->AddVertex(new Vec3(1, 2, 3));
            CVertex* second = m->AddVertex(new Vec3(0, 0, 0));
            Assert.Equal(88L, (byte*)second - (byte*)first);
            CTriangle* firstTri = m->AddTriangle(first, second, m->AddVertex(new Vec3(1, 0, 0)));
            for (int i = 0; i < 3 * IMesh.ChunkSize; i++)
                m->AddTriangle(first, m->AddVertex(new Vec3(i, 1, 0)), m->AddVertex(new Vec3(i, 2, 0)));
            Assert.True(m->GetVertex(0) == first && m->GetTriangle(0) == firstTri);
            Assert.Equal(new Vec3(1, 2, 3), first->GetPosition());
            Assert.Equal((uint)(3 * IMesh.ChunkSize + 1), first->GetTriangleCount());
            Assert.True(m->GetVertex(m->GetVertexCount() - 1)->GetIndex() == m->GetVertexCount() - 1);
            Assert.True(m->GetVertex(m->GetVertexCount()) == null && m->GetTriangle(-1) == null);
            IMesh.Delete(m);
        }

        [Fact]
        public void InvalidTrianglesAndCornerChangesAreRefused()
        {
            IMesh* m = Square(out CVertex*[] v);
            IMesh* other = Module1.CreateMesh();
            CVertex* foreign = other->AddVertex(new Vec3(5, 5, 5));
            Assert.True(m->AddTriangle(v[0], v[0], v[1]) == null);
            Assert.True(m->AddTriangle(v[0], null, v[1]) == null);
            Assert.True(m->AddTriangle(v[0], v[1], foreign) == null);
            CTriangle* t = m->GetTriangle(0);
            Assert.False(t->SetVertex(1, v[2]));   // already a corner
            Assert.False(t->SetVertex(3, v[3]));
            Assert.False(t->SetVertex(0, foreign));
            Assert.True(t->SetVertex(1, v[3]));    // now a degenerate fold onto the second triangle
            Assert.Equal(0u, v[1]->GetTriangleCount());
            Assert.Equal(2u, v[3]->GetTriangleCount());
            Assert.True(v[1]->IsBoundaryPoint());
            Assert.Equal(2, m->GetTriangleCount());
            IMesh.Delete(m);
            IMesh.Delete(other);
        }

        [Fact]
        public void ChangeNumbersIncreaseAndNeverRepeat()
        {
            IMesh* m = Square(out CVertex*[] v);
            IMesh* n = Module1.CreateMesh();
            int pos = m->GetChangeNumberPositionData(), idx = m->GetChangeNumberIndexData();
            v[2]->SetPosition(new Vec3(2, 2, 0));
            Assert.True(m->GetChangeNumberPositionData() > pos);
            Assert.Equal(idx, m->GetChangeNumberIndexData());
            v[2]->SetColorA(10); v[2]->SetFeatureLabel(4); // attributes are no position data
            pos = m->GetChangeNumberPositionData();
            Assert.Equal(pos, m->GetChangeNumberPositionData());
            m->AddTriangle(v[1], v[3], v[2]);
            Assert.True(m->GetChangeNumberIndexData() > idx);
            Assert.NotEqual(n->GetChangeNumberIndexData(), m->GetChangeNumberIndexData());
            m->Clear();
            Assert.True(m->GetChangeNumberPositionData() > pos && m->GetVertexCount() == 0 && m->GetTriangleCount() == 0);
            IMesh.Delete(m);
            IMesh.Delete(n);
        }

        [Fact]
        public void VertexAttributes()
        {
            IMesh* m = Square(out CVertex*[] v);
            Assert.Equal(255u, v[0]->GetColorA());
            v[0]->SetColorA(300);
            Assert.Equal(255u, v[0]->GetColorA());
            v[0]->SetColorAFloat(0.5f);
            Assert.Equal(128u, v[0]->GetColorA());
            v[0]->SetColorAFloat(-2f);
            Assert.Equal(0f, v[0]->GetColorAFloat());
            Assert.Equal(0x00FFFFFFu, v[0]->GetColor());
            Assert.Equal(3, v[3]->GetNumber());
            Assert.Equal(MelsaRen.SurfaceType.UNDEFINED, v[3]->GetSurfaceType());
            Assert.Equal(1f, v[3]->GetDeformationWeight());
            v[2]->SetFeatureLabel((int)FeatureLabel.GINGIVA);
            Assert.True(Module1.MeshFactory_IsFeatureLabelExists(m, (int)(FeatureLabel.GINGIVA | FeatureLabel.CUSP_1)));
            Assert.False(Module1.MeshFactory_IsFeatureLabelExists(m, (int)FeatureLabel.CUSP_1));
            IMesh.Delete(m);
        }

        [Fact]
        public void MetaDataRoundTrip()
        {
            IMesh* m = Square(out _);
            IMesh* n = Module1.CreateMesh();
            m->SetMetaData_Int("IsConfidentialActivated", 1);
            m->SetMetaData("TextureLightInfluence", MetaData.MetaDataType.Double, 0.75);
            m->SetMetaData("IsTextureMesh", MetaData.MetaDataType.String, "yes");
            m->SetMetaData("IsTextureMeshViewDirection", MetaData.MetaDataType.DirectionNormalized, new Vec3(0, 0, 2));
            int[] arr = { 1, 2 };
            m->SetMetaData("Ids", MetaData.MetaDataType.IntArray, arr);
            arr[0] = 9;
            Assert.Equal(1, m->GetMetaData_Int("IsConfidentialActivated"));
            Assert.Equal(0.75, m->GetMetaData_Double("TextureLightInfluence"));
            Assert.Null(m->GetMetaData_Int("TextureLightInfluence")); // other type
            Assert.Equal("yes", m->GetMetaData_String("IsTextureMesh"));
            Assert.Equal(new Vec3(0, 0, 1), m->GetMetaData_Direction("IsTextureMeshViewDirection", true));
            Assert.Null(m->GetMetaData_Direction("IsTextureMeshViewDirection", false));
            Assert.Equal(new[] { 1, 2 }, (int[])m->GetMetaData("Ids").Value);
            Assert.Throws<ArgumentException>(() => m->SetMetaData("x", MetaData.MetaDataType.Int, 1.5));
            Assert.Throws<ArgumentException>(() => m->SetMetaData("", MetaData.MetaDataType.Int, 1));

            Assert.False(m->RenameMetaData("Ids", "IsTextureMesh"));
            Assert.True(m->RenameMetaData("Ids", "A"));
            Assert.Equal(new[] { "A", "IsConfidentialActivated", "IsTextureMesh", "IsTextureMeshViewDirection", "TextureLightInfluence" }, m->GetMetaDataNames());
            m->SetMetaData_Int("A", null);
            Assert.False(m->HasMetaData("A"));

            m->Clear();
            Assert.Equal(1, m->GetMetaData_Int("IsConfidentialActivated"));
            n->SwapContent(m, true);
            Assert.Equal(1, n->GetMetaData_Int("IsConfidentialActivated"));
            Assert.Empty(m->GetMetaDataNames());
            IMesh.Delete(m);
            IMesh.Delete(n);
        }

        [Fact]
        public void CopySwapAndTakeContent()
        {
            IMesh* m = Square(out CVertex*[] v);
            v[3]->SetFeatureLabel((int)FeatureLabel.GINGIVA);
            v[1]->SetNumber(41);
            m->SetMetaData_Int("n", 7);
            IMesh* c = Module1.CreateMesh();
            c->CopyFrom(m);
            Assert.True(c->GetVertexCount() == 4 && c->GetTriangleCount() == 2 && c->GetVertex(1)->GetNumber() == 41);
            Assert.Equal(7, c->GetMetaData_Int("n"));

            // Column-major translation by (10, 0, 0); the GINGIVA corner and its triangle stay out.
            float* mat = stackalloc float[16];
            for (int i = 0; i < 16; i++) mat[i] = i % 5 == 0 ? 1 : 0;
            mat[12] = 10;
            c->CopyInto(m, mat, false, (int)FeatureLabel.GINGIVA, 0);
            Assert.True(c->GetVertexCount() == 7 && c->GetTriangleCount() == 3);
            Assert.Equal(new Vec3(11, 0, 0), c->GetVertex(5)->GetPosition());
            Assert.Equal(5, c->GetVertex(5)->GetNumber());

            CVertex* kept = v[2];
            c->TakeContentFrom(m);
            Assert.True(m->GetVertexCount() == 0 && c->GetVertex(2) == kept && kept->GetMesh() == c);
            Assert.True(c->GetTriangle(0)->GetMesh() == c && kept->GetNeighborCount() == 3);
            c->CopyFrom(null);
            Assert.True(c->GetVertexCount() == 0 && c->GetMetaData_Int("n") == 7);
            IMesh.Delete(m);
            IMesh.Delete(c);
        }

        [Fact]
        public void ObjectHoldsMeshAndCountsTransformationChanges()
        {
            IMesh* m = Square(out _);
            Object3D* o = Object3D.Create(m);
            float* mat = stackalloc float[16];
            o->GetMatrixToWorld(mat);
            Assert.True(mat[0] == 1 && mat[5] == 1 && mat[15] == 1 && mat[12] == 0);
            int before = o->GetTransformationChangeNumber();
            o->SetMatrixToWorld(mat);                         // same matrix: same number
            Assert.Equal(before, o->GetTransformationChangeNumber());
            mat[12] = 3;
            o->SetMatrixToWorld(mat);
            Assert.True(o->GetTransformationChangeNumber() > before);

            o->SetMesh(m, true, false);                       // a copy of its own; m stays ours
            Assert.True(o->GetMesh() != m && o->GetMesh()->GetTriangleCount() == 2);
            o->SetMesh(m, false, true);                       // the copy is deleted, m taken over
            Assert.True(o->GetMesh() == m);
            Object3D.Delete(o);                               // deletes m with it
        }

        [Fact]
        public void RenderLockIsPerThreadReentrantAndTimesOut()
        {
            IMesh* m = Module1.CreateMesh();
            Assert.Equal(0, m->IsRenderLockActive());
            Assert.True(m->AcquireRenderLock(0) && m->AcquireRenderLock(0));
            Assert.Equal(1, m->IsRenderLockActive());
            int seen = -1; bool got = true, released = true;
            var t = new System.Threading.Thread(() => { seen = m->IsRenderLockActive(); got = m->AcquireRenderLock(20); released = m->ReleaseRenderLock(); });
            t.Start(); t.Join();
            Assert.True(seen == 2 && !got && !released);
            Assert.True(m->ReleaseRenderLock());
            Assert.Equal(1, m->IsRenderLockActive());          // taken twice, released once
            Assert.True(m->ReleaseRenderLock());
            Assert.Equal(0, m->IsRenderLockActive());
            IMesh.Delete(m);
        }

        [Fact]
        public void FeatureLabelBackupRestoresOnlyTheAskedBits()
        {
            IMesh* m = Square(out CVertex*[] v);
            v[0]->SetFeatureLabel(0b0011);
            IMesh.FeatureLabelBackup* b = IMesh.FeatureLabelBackup.Create(m);
            v[0]->SetFeatureLabel(0b1100);
            b->Restore(0b0001);
            Assert.Equal(0b1101, v[0]->GetFeatureLabel());
            b->ActivateFeatureLabelsFromBackupInMesh(0b0010);
            Assert.Equal(0b1111, v[0]->GetFeatureLabel());
            v[0]->SetFeatureLabel(0);
            b->Destroy(true);
            Assert.Equal(0b0011, v[0]->GetFeatureLabel());
            v[0]->SetFeatureLabel(0);
            b->Restore();                                     // destroyed: nothing left to restore
            Assert.Equal(0, v[0]->GetFeatureLabel());
            IMesh.FeatureLabelBackup.Delete(b);

            IMesh.FeatureLabelBackupManual* mb = IMesh.FeatureLabelBackupManual.Create(m);
            v[1]->SetFeatureLabel(8);
            mb->Clear();
            mb->Restore();
            Assert.Equal(8, v[1]->GetFeatureLabel());
            IMesh.FeatureLabelBackupManual.Delete(mb);
            IMesh.Delete(m);
        }

        [Fact]
        public void NeighborhoodStopsAtDistanceAndLabels()
        {
            IMesh* m = Module1.CreateMesh();
            // A strip of 2 x 6 vertices, 1 apart, triangulated.
            CVertex*[] v = new CVertex*[12];
            for (int i = 0; i < 6; i++) { v[2 * i] = m->AddVertex(new Vec3(i, 0, 0)); v[2 * i + 1] = m->AddVertex(new Vec3(i, 1, 0)); }
            for (int i = 0; i < 5; i++) { m->AddTriangle(v[2 * i], v[2 * i + 2], v[2 * i + 3]); m->AddTriangle(v[2 * i], v[2 * i + 3], v[2 * i + 1]); }
            Assert.Equal(5, v[0]->GetNeighborhood(2.0, 0, 0, MelsaRen.SurfaceType.UNDEFINED).Length);   // x <= 2 at y = 0, x <= 1 at y = 1
            Assert.True((CVertex*)v[0]->GetNeighborhood(2.0, 0, 0, MelsaRen.SurfaceType.UNDEFINED)[0] == v[0]);
            v[2]->SetFeatureLabel(1); v[3]->SetFeatureLabel(1);                              // a wall at x = 1
            Assert.Equal(2, v[0]->GetNeighborhood(10.0, 1, 0, MelsaRen.SurfaceType.UNDEFINED).Length);
            Assert.Single(v[0]->GetNeighborhood(10.0, 0, 2, MelsaRen.SurfaceType.UNDEFINED));
            Assert.Single(v[0]->GetNeighborhood(10.0, 0, 0, (MelsaRen.SurfaceType)3));
            IMesh.Delete(m);
        }

        static double SignedVolume(IMesh* m, out bool closed)
        {
            double vol = 0;
            for (int t = 0; t < m->GetTriangleCount(); t++)
            {
                CTriangle* tri = m->GetTriangle(t);
                vol += tri->GetVertex(0)->GetPosition().Dot(tri->GetVertex(1)->GetPosition().Cross(tri->GetVertex(2)->GetPosition())) / 6;
            }
            closed = true;
            for (int i = 0; i < m->GetVertexCount(); i++)
                closed &= !m->GetVertex(i)->IsBoundaryPoint();
            return vol;
        }

        [Fact]
        public void GeneratedCuboidAndSphereAreClosedAndFaceOutward()
        {
            IMesh* m = Module1.CreateMesh();
            m->AddVertex(new Vec3(9, 9, 9));                  // Init replaces the old content
            Module1.Mesh_InitCuboid(m, 2, 3, 4, 2, 3, 4);
            Assert.Equal(54, m->GetVertexCount()); Assert.Equal(104, m->GetTriangleCount());
            Assert.Equal(24.0, SignedVolume(m, out bool closed), 4);
            Assert.True(closed);
            Module1.Mesh_InitCuboid(m, 1, 1, 1, 0, 0, 0);   // at least one subdivision
            Assert.Equal(8, m->GetVertexCount()); Assert.Equal(12, m->GetTriangleCount());

            Module1.Mesh_InitSphere(m, 2, 2);
            Assert.True(m->GetVertexCount() == 162 && m->GetTriangleCount() == 320);
            double vol = SignedVolume(m, out closed);
            Assert.True(closed && vol > 0.9 * 4 / 3.0 * Math.PI * 8 && vol < 4 / 3.0 * Math.PI * 8);
            Assert.Equal(2.0, m->GetVertex(161)->GetPosition().GetLength(), 5);
            IMesh.Delete(m);
        }

        [Fact]
        public void GeneratedDiskAndRing()
        {
            IMesh* m = Module1.CreateMesh();
            Module1.Mesh_InitDisk(m, 1, 6, 2, 0f);
            Assert.True(m->GetVertexCount() == 13 && m->GetTriangleCount() == 6 * 3);
            double area = 0;
            for (int t = 0; t < m->GetTriangleCount(); t++)
            {
                CTriangle* tri = m->GetTriangle(t);
                Vec3 a = tri->GetVertex(0)->GetPosition();
                Vec3 n = (tri->GetVertex(1)->GetPosition() - a).Cross(tri->GetVertex(2)->GetPosition() - a);
                Assert.True(n.z > 0);
                area += tri->GetArea();
            }
            Assert.Equal(3 * Math.Sin(Math.PI / 3), area, 5);  // the regular hexagon
            Assert.True(!m->GetVertex(0)->IsBoundaryPoint() && !m->GetVertex(1)->IsBoundaryPoint() && m->GetVertex(12)->IsBoundaryPoint());
            Module1.Mesh_InitDisk(m, 2, 8, 1, 1f);
            Assert.True(m->GetVertexCount() == 16 && m->GetTriangleCount() == 16 && m->GetVertex(0)->IsBoundaryPoint());
            IMesh.Delete(m);
        }

        [Fact]
        public void ManifoldTopologyFindsFinsAndBowties()
        {
            IMesh* m = Square(out CVertex*[] v);
            Assert.True(Module1.MeshFactory_test_manifold_topology(m, null));
            CVertex* fin = m->AddVertex(new Vec3(0.5, 0.5, 1));
            m->AddTriangle(v[0], v[2], fin);                  // a third triangle on the diagonal
            CVertex* bad = null;
            Assert.False(Module1.MeshFactory_test_manifold_topology(m, &bad));
            Assert.True(bad == v[0]);
            m->Clear();
            CVertex* c = m->AddVertex(new Vec3(0, 0, 0));     // two triangles touching in one corner
            m->AddTriangle(c, m->AddVertex(new Vec3(1, 0, 0)), m->AddVertex(new Vec3(1, 1, 0)));
            m->AddTriangle(c, m->AddVertex(new Vec3(-1, 0, 0)), m->AddVertex(new Vec3(-1, -1, 0)));
            Assert.False(Module1.MeshFactory_test_manifold_topology(m, &bad));
            Assert.True(bad == c);
            IMesh.Delete(m);
        }

        [Fact]
        public void MeshReferenceHandsOverOrFreesItsMeshOnce()
        {
            IMesh* m = IMesh.AddOwner(Square(out _)); // two holders
            var released = new MeshReferenceDotNet(m);
            Assert.True(released.HasRef());
            Assert.True(released.Release() == m);
            Assert.False(released.HasRef());
            released.Dispose();
            Assert.Equal(1, m->m_ExtraOwners);

            var holding = new MeshReferenceDotNet(m);
            holding.Dispose();
            Assert.False(holding.HasRef());
            holding.Dispose();
            Assert.Equal(0, m->m_ExtraOwners); // one holder dropped, not two
            Assert.Equal(4, m->GetVertexCount());
            IMesh.Delete(m);
        }
    }
}
