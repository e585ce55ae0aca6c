using System;
using MelsaRen;
using VelneBex;
using Xunit;
using Alg = VelneBex.AdvancedSmoothingParameters.Alg;

namespace VelneBex.Tests
{
    public unsafe class MeshProcessingTests
    {
        const int AllButSelfIntersecting = 0x7F & ~16;

        static IMesh* Mesh(double[] xyz, int[] tris)
        {
            IMesh* m = Module1.CreateMesh();
            for (int i = 0; i < xyz.Length; i += 3)
                m->AddVertex(new Vec3(xyz[i], xyz[i + 1], xyz[i + 2]));
            for (int t = 0; t < tris.Length; t += 3)
                m->AddTriangle(m->GetVertex(tris[t]), m->GetVertex(tris[t + 1]), m->GetVertex(tris[t + 2]));
            return m;
        }

        // The unit square as two triangles sharing the diagonal 0-2.
        static IMesh* Square() => Mesh(new double[] { 0, 0, 0, 1, 0, 0, 1, 1, 0, 0, 1, 0 }, new[] { 0, 1, 2, 0, 2, 3 });

        // An n x n grid of unit cells in z = 0; z noise of +-0.2 on the inner points.
        static IMesh* NoisyPlane(int n)
        {
            IMesh* m = Module1.CreateMesh();
            uint seed = 12345;
            for (int j = 0; j <= n; j++)
                for (int i = 0; i <= n; i++)
                {
                    seed = seed * 1664525u + 1013904223u;
                    bool inner = i > 0 && j > 0 && i < n && j < n;
                    m->AddVertex(new Vec3(i, j, inner ? (seed >> 8) / (double)(1 << 24) * 0.4 - 0.2 : 0));
                }
            for (int j = 0; j < n; j++)
                for (int i = 0; i < n; i++)
                {
                    int a = j * (n + 1) + i;
                    m->AddTriangle(m->GetVertex(a), m->GetVertex(a + 1), m->GetVertex(a + n + 2));
                    m->AddTriangle(m->GetVertex(a), m->GetVertex(a + n + 2), m->GetVertex(a + n + 1));
                }
            return m;
        }

        static double RmsZ(IMesh* m)
        {
            double sum = 0;
            for (int i = 0; i < m->GetVertexCount(); i++)
                sum += Math.Pow(m->GetVertex(i)->GetPosition().z, 2);
            return Math.Sqrt(sum / m->GetVertexCount());
        }

        static double Volume(IMesh* m)
        {
            double v = 0;
            for (int t = 0; t < m->GetTriangleCount(); t++)
            {
                CTriangle* tri = m->GetTriangle(t);
                v += tri->GetVertex(0)->GetPosition().Dot(tri->GetVertex(1)->GetPosition().Cross(tri->GetVertex(2)->GetPosition())) / 6;
            }
            return v;
        }

        [Fact]
        public void WeldJoinsDuplicatedEdgeIntoOneSharedEdge()
        {
            // Triangles 0 1 2 and 3 4 5, where 4 and 3 repeat 0 and 1.
            double[] xyz = { 0, 0, 0, 1, 0, 0, 0.5, 1, 0, 1, 0, 0, 0, 0, 0, 0.5, -1, 0 };
            IMesh* m = Mesh(xyz, new[] { 0, 1, 2, 3, 4, 5 });
            IMesh* kept = Mesh(xyz, new[] { 0, 1, 2, 3, 4, 5 });
            try
            {
                Assert.Equal(2, Module1.MeshFactory_Weld(m, true, 0.01f, 0, 0, 0, 0, null, true));
                Assert.Equal(4, m->GetVertexCount());
                Assert.Equal(2, m->GetTriangleCount());
                Assert.False(m->GetVertex(0)->IsBoundaryEdge(m->GetVertex(1), null, null, null));
                Assert.Equal(0, Module1.MeshFactory_check_validity(m, AllButSelfIntersecting & ~32));

                // Protected later vertices: the earlier ones go instead; kept as unused vertices.
                kept->GetVertex(3)->SetFeatureLabel(4);
                kept->GetVertex(4)->SetFeatureLabel(4);
                Assert.Equal(2, Module1.MeshFactory_Weld(kept, false, 0.01f, 0, 0, 4, 0, null, false));
                Assert.Equal(6, kept->GetVertexCount());
                Assert.Equal(0u, kept->GetVertex(0)->GetTriangleCount());
                Assert.Equal(2u, kept->GetVertex(3)->GetTriangleCount());
                Assert.Equal(2, Module1.MeshFactory_check_validity(kept, 2));
                // Vertices joined by an edge never weld.
                Assert.Equal(0, Module1.MeshFactory_Weld(m, false, 1.2f, 0, 0, 0, 0, null, true));
            }
            finally { IMesh.Delete(m); IMesh.Delete(kept); }
        }

        [Fact]
        public void SubdivisionSplitsLongEdgesConsistently()
        {
            IMesh* m = Square();
            try
            {
                Assert.Equal(1, Module1.MeshFactory_MidPointSubdivisionConsistent(m, 1.2f, 0, 0, null));
                Assert.Equal(5, m->GetVertexCount());
                Assert.Equal(4, m->GetTriangleCount());
                Assert.Equal(new Vec3(0.5, 0.5, 0), m->GetVertex(4)->GetPosition());
                Assert.Equal(4, m->GetVertex(4)->GetNeighborCount());
                Assert.Equal(0, Module1.MeshFactory_check_validity(m, AllButSelfIntersecting & ~32));
                // Further splits until every edge is at most 0.3; the filters can hold edges back.
                Assert.Equal(0, Module1.MeshFactory_MidPointSubdivisionConsistent(m, 0.3f, 0, 8, null));
                Assert.True(Module1.MeshFactory_MidPointSubdivisionConsistent(m, 0.3f, 0, 0, null) > 10);
                for (int t = 0; t < m->GetTriangleCount(); t++)
                    for (int k = 0; k < 3; k++)
                        Assert.True((m->GetTriangle(t)->GetVertex(k)->GetPosition() - m->GetTriangle(t)->GetVertex((k + 1) % 3)->GetPosition()).GetLength() <= 0.3);
                Assert.True(Module1.MeshFactory_test_manifold_topology(m, null));
            }
            finally { IMesh.Delete(m); }
        }

        [Fact]
        public void EdgeCollapseRemovesShortEdgesButKeepsTheShape()
        {
            IMesh* m = Module1.CreateMesh();
            try
            {
                Module1.Mesh_InitCuboid(m, 1, 1, 1, 1, 1, 1);
                Module1.MeshFactory_MidPointSubdivisionConsistent(m, 0.6f, 0, 0, null);
                int before = m->GetVertexCount();
                int removed = Module1.MeshFactory_EdgeCollapseConsistent(m, 0.4f, 1e-5f, 0, 0, true);
                Assert.True(removed > 0);
                Assert.Equal(before - removed, m->GetVertexCount());
                Assert.Equal(0, Module1.MeshFactory_check_validity(m, 0x7F));
                Assert.Equal(1.0, Volume(m), 5);
                int corners = 0;
                for (int i = 0; i < m->GetVertexCount(); i++)
                {
                    Vec3 p = m->GetVertex(i)->GetPosition();
                    corners += Math.Abs(p.x) == 0.5 && Math.Abs(p.y) == 0.5 && Math.Abs(p.z) == 0.5 ? 1 : 0;
                }
                Assert.Equal(8, corners);
                Assert.Equal(0, Module1.MeshFactory_EdgeCollapseConsistent(m, 0.0f, 1e-5f, 0, 0, true));
            }
            finally { IMesh.Delete(m); }
        }

        [Fact]
        public void RegularizeFlipsTheLongDiagonalOfAPlanarQuadOnly()
        {
            int[] tris = { 0, 1, 2, 0, 2, 3 };
            IMesh* flat = Mesh(new double[] { 0, 0, 0, 1, -0.2, 0, 2, 0, 0, 1, 0.2, 0 }, tris);
            IMesh* bent = Mesh(new double[] { 0, 0, 0, 1, -0.2, 0, 2, 0, 0, 1, 0.2, 0.5 }, tris);
            try
            {
                Module1.MeshFactory_RegularizePlanarAreas(flat, 0.01f);
                Module1.MeshFactory_RegularizePlanarAreas(bent, 0.01f);
                Assert.True(flat->GetVertex(1)->IsBoundaryEdge(flat->GetVertex(0), null, null, null));
                Assert.Equal(3, flat->GetVertex(1)->GetNeighborCount());
                Assert.Equal(2, flat->GetVertex(0)->GetNeighborCount());
                Assert.Equal(0, Module1.MeshFactory_check_validity(flat, AllButSelfIntersecting & ~32));
                Assert.Equal(3, bent->GetVertex(0)->GetNeighborCount());
            }
            finally { IMesh.Delete(flat); IMesh.Delete(bent); }
        }

        [Fact]
        public void CleanupCollapsesOverlappingVertices()
        {
            IMesh* m = Square();
            try
            {
                Module1.MeshFactory_MidPointSubdivisionConsistent(m, 1.2f, 0, 0, null);
                CVertex* mid = m->GetVertex(4);
                mid->SetPosition(new Vec3(1, 1e-9, 0));
                Assert.Equal(4, Module1.MeshFactory_check_validity(m, 4));
                // The overlapping inner vertex is protected, and the boundary point stays.
                mid->SetFeatureLabel(2);
                Assert.Equal(0, Module1.MeshFactory_CleanupVertexOverlaps(m, true, 2, 0, 1e-5f, 1000, Module1.get_dummyCancelToken()));
                Assert.Equal(1, Module1.MeshFactory_CleanupVertexOverlaps(m, true, 0, 0, 1e-5f, 1000, Module1.get_dummyCancelToken()));
                Assert.Equal(4, m->GetVertexCount());
                Assert.Equal(2, m->GetTriangleCount());
                Assert.Equal(0, Module1.MeshFactory_check_validity(m, AllButSelfIntersecting & ~32));
            }
            finally { IMesh.Delete(m); }
        }

        [Fact]
        public void CheckValidityFlagsEachFault()
        {
            IMesh* tetra = Mesh(new double[] { 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 1 }, new[] { 0, 2, 1, 0, 1, 3, 1, 2, 3, 0, 3, 2 });
            IMesh* inverted = Mesh(new double[] { 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 1 }, new[] { 0, 1, 2, 0, 3, 1, 1, 3, 2, 0, 2, 3 });
            IMesh* degenerate = Mesh(new double[] { 0, 0, 0, 1, 0, 0, 2, 0, 0, 5, 5, 5 }, new[] { 0, 1, 2 });
            IMesh* crossing = Mesh(new double[] { 0, 0, 0, 2, 0, 0, 0, 2, 0, 0.5, 0.5, -1, 0.5, 0.5, 1, 3, 3, 0 }, new[] { 0, 1, 2, 3, 4, 5 });
            IMesh* flipped = Mesh(new double[] { 0, 0, 0, 1, 0, 0, 1, 1, 0, 0, 1, 0 }, new[] { 0, 1, 2, 0, 3, 2 });
            try
            {
                Assert.Equal(0, Module1.MeshFactory_check_validity(tetra, int.MaxValue));
                Assert.Equal(64, Module1.MeshFactory_check_validity(inverted, int.MaxValue));
                Assert.Equal(2 | 4 | 32, Module1.MeshFactory_check_validity(degenerate, int.MaxValue));
                Assert.Equal(4, Module1.MeshFactory_check_validity(degenerate, 4));
                Assert.Equal(16 | 32, Module1.MeshFactory_check_validity(crossing, int.MaxValue));
                Assert.Equal(8 | 32, Module1.MeshFactory_check_validity(flipped, int.MaxValue));
            }
            finally { IMesh.Delete(tetra); IMesh.Delete(inverted); IMesh.Delete(degenerate); IMesh.Delete(crossing); IMesh.Delete(flipped); }
        }

        [Fact]
        public void HoleInCubeIsClosedByAFan()
        {
            IMesh* m = Module1.CreateMesh();
            try
            {
                Module1.Mesh_InitCuboid(m, 2, 2, 2, 1, 1, 1);
                m->DetachTriangle(m->GetTriangle(0));
                m->DetachTriangle(m->GetTriangle(1));
                m->RemoveDetachedTriangles();
                Assert.Equal(32, Module1.MeshFactory_check_validity(m, int.MaxValue));
                int newVertices, newTriangles, open;
                Assert.Equal(0, Module1.MeshFactory_closeHolesByFans(m, 3, 0, &newVertices, &newTriangles, 0, 0, &open, null));
                Assert.Equal(1, open);
                Assert.Equal(0, Module1.MeshFactory_closeHolesByFans(m, 4, 7.9f, null, null, 0, 0, null, Module1.get_dummyProgressTracker()));
                Assert.Equal(1, Module1.MeshFactory_closeHolesByFans(m, 4, 0, &newVertices, &newTriangles, 0, 0, &open, Module1.get_dummyProgressTracker()));
                Assert.Equal((1, 4, 0), (newVertices, newTriangles, open));
                Assert.Equal(0, Module1.MeshFactory_check_validity(m, int.MaxValue));
                Assert.Equal(8.0, Volume(m), 6);
            }
            finally { IMesh.Delete(m); }
        }

        [Theory]
        [InlineData(Alg.Laplacian)]
        [InlineData(Alg.LaplacianTwiceOneWithReducedShrinking)]
        [InlineData(Alg.LaplacianWithReducedWeightsButDuplicateIterations)]
        [InlineData(Alg.LaplacianWithHCStep)]
        [InlineData(Alg.AdaptiveMinimumMeanSquareError)]
        [InlineData(Alg.Bilaplacian)]
        [InlineData(Alg.LaplacianAndAdaptiveMinimumMeanSquareError)]
        [InlineData(Alg.LaplacianAlmostShrinkProof)]
        public void SmoothingFlattensANoisyPlane(Alg algorithm)
        {
            IMesh* m = NoisyPlane(10);
            using (AdvancedSmoothingParameters p = new AdvancedSmoothingParameters())
            {
                try
                {
                    p.algorithm = algorithm;
                    double noise = RmsZ(m);
                    double moved;
                    int iterations;
                    Assert.Equal((int)RetVal.Success, Module1.MeshFactory_SmoothMeshWithAdvancedSmoothingParameters(m, p.getNative(), null, &moved, &iterations, null));
                    Assert.True(RmsZ(m) < noise / 2, $"{RmsZ(m)} of {noise}");
                    Assert.Equal(10, iterations);
                    Assert.True(moved > 0);
                    Assert.Equal(new Vec3(10, 10, 0), m->GetVertex(120)->GetPosition());
                }
                finally { IMesh.Delete(m); }
            }
        }

        [Fact]
        public void SmoothingRefusesBadInputAndHonoursWeightsAndRadius()
        {
            IMesh* m = NoisyPlane(6);
            using (AdvancedSmoothingParameters p = new AdvancedSmoothingParameters())
            {
                try
                {
                    Assert.Equal((int)RetVal.NullPointerError, Module1.MeshFactory_SmoothMeshWithAdvancedSmoothingParameters(m, null, null, null, null, null));
                    p.algorithm = (Alg)8;
                    Assert.Equal((int)RetVal.InvalidInputData, Module1.MeshFactory_SmoothMeshWithAdvancedSmoothingParameters(m, p.getNative(), null, null, null, null));
                    p.algorithm = Alg.Laplacian;
                    p.smoothRadius = 2.5f;
                    float[] weights = new float[m->GetVertexCount()];
                    weights[8] = 1;
                    Vec3 other = m->GetVertex(9)->GetPosition();
                    fixed (float* w = weights)
                        Assert.Equal(0, Module1.MeshFactory_SmoothMeshWithAdvancedSmoothingParameters(m, p.getNative(), w, null, null, null));
                    Assert.Equal(other, m->GetVertex(9)->GetPosition());
                    Assert.True(Math.Abs(m->GetVertex(8)->GetPosition().z) < 0.1);
                }
                finally { IMesh.Delete(m); }
            }
        }

        [Fact]
        public void WatchdogReportsProgressAndStopsASmoothingRun()
        {
            IMesh* m = NoisyPlane(6);
            using (AdvancedSmoothingParameters p = new AdvancedSmoothingParameters())
            using (AsyncOperationWatchDog wd = new AsyncOperationWatchDog())
            using (AsyncOperationWatchDog timed = new AsyncOperationWatchDog())
            {
                try
                {
                    solveren.threading.IProgressTracker* tracker = Module1.AsyncOperationWatchDog_createProgressTracker(wd.getNative());
                    Assert.Equal(0, Module1.MeshFactory_SmoothMeshWithAdvancedSmoothingParameters(m, p.getNative(), null, null, null, tracker));
                    Assert.Equal((10, 10), (wd.ProgressSubStep, wd.SubStepCount));

                    double rms = RmsZ(m);
                    int done;
                    wd.CancelAsync();
                    Assert.True(wd.CancellationPending);
                    Assert.Equal((int)RetVal.UserBreak, Module1.MeshFactory_SmoothMeshWithAdvancedSmoothingParameters(m, p.getNative(), null, null, &done, tracker));
                    Assert.Equal((0, 0), (done, wd.ProgressSubStep));
                    Assert.Equal(rms, RmsZ(m));

                    timed.SetMaximumExecutionTimeFromNowOn(0);
                    Assert.Equal((int)RetVal.TimeoutOccured, Module1.MeshFactory_SmoothMeshWithAdvancedSmoothingParameters(m, p.getNative(), null, null, null,
                        Module1.AsyncOperationWatchDog_createProgressTracker(timed.getNative())));
                    Assert.True(timed.CancellationPending);
                    Assert.True(timed.GetOrCreateCancellationTokenSource().IsCancellationRequested);
                }
                finally { IMesh.Delete(m); }
            }
        }

        [Fact]
        public void WatchdogCountsStepsAndFollowsItsToken()
        {
            System.Threading.CancellationTokenSource source = new System.Threading.CancellationTokenSource();
            AsyncOperationWatchDog wd = new AsyncOperationWatchDog(source.Token);
            wd.ResetProgress(2, 5);
            for (int i = 0; i < 3; i++)
                wd.ProgressMainStepDone();
            wd.ProgressSubStepDone();
            Assert.Equal((2, 2, 1, 5), (wd.ProgressMainStep, wd.MainStepCount, wd.ProgressSubStep, wd.SubStepCount));
            wd.ResetProgress();
            Assert.Equal((0, 2, 0, 5), (wd.ProgressMainStep, wd.MainStepCount, wd.ProgressSubStep, wd.SubStepCount));
            Assert.False(wd.CancellationPending);
            source.Cancel();
            Assert.True(wd.CancellationPending);
            wd.Dispose();
            Assert.False(wd.CancellationPending);
            Assert.Equal(0, wd.SubStepCount);
        }

        [Fact]
        public void WatchdogLabelScopesRestoreTheLabelsOnlyWhenTheOuterScopeEnds()
        {
            using (AsyncOperationWatchDog wd = new AsyncOperationWatchDog())
            {
                var outer = new AsyncOperationWatchDog.TemporarySetLabel(wd, "Export", "Writing");
                new AsyncOperationWatchDog.TemporarySetLabel(wd, "Inner", "Step").Dispose();
                Assert.Equal(("Export", "Writing"), (wd.MainStepLabel, wd.SubStepLabel));
                outer.Dispose();
                Assert.Equal(("", ""), (wd.MainStepLabel, wd.SubStepLabel));
            }
        }

        [Fact]
        public void WatchdogIsCancelledOnceItsTimeLimitHasPassed()
        {
            using (AsyncOperationWatchDog wd = new AsyncOperationWatchDog())
            {
                wd.SetMaximumExecutionTimeFromNowOn(100);
                Assert.False(wd.CancellationPending);
                System.Threading.Thread.Sleep(200);
                // No job has polled the watchdog's state yet.
                Assert.True(wd.CancellationPending);
                Assert.True(wd.GetOrCreateCancellationTokenSource().IsCancellationRequested);
            }
        }
    }
}
