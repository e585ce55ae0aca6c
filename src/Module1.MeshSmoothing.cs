using System;
using System.Collections.Generic;
using MelsaRen;
using solveren.threading;
using Vec3 = VelneBex.Vec3;
using Alg = VelneBex.AdvancedSmoothingParameters.Alg;

/// <summary>
/// MeshFactoryDotNet.SmoothMeshWithAdvancedSmoothingParameters: the eight smoothing algorithms
/// of AdvancedSmoothingParameters.Alg over the native parameter block.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Constructs the parameter block in place with its defaults: direct neighbours, Laplacian,
    /// 10 iterations, lambda 0.5, mu -0.53, HC alpha 0.1 and beta 0.6, estimated noise, no feature
    /// label filters, boundaries kept fixed. Returns self.
    /// </summary>
    internal static unsafe MelsaRen.AdvancedSmoothingParameters* AdvancedSmoothingParameters_Construct(MelsaRen.AdvancedSmoothingParameters* self)
    {
        *self = default(MelsaRen.AdvancedSmoothingParameters);
        self->m_Algorithm = (int)Alg.Laplacian;
        self->m_Iterations = 10;
        self->m_Lambda = 0.5f;
        self->m_Mu = -0.53f;
        self->m_HCAlpha = 0.1f;
        self->m_HCBeta = 0.6f;
        self->m_KeepBoundariesFixed = 1;
        return self;
    }

    /// <summary>
    /// Smooths the mesh with the algorithm of the parameter block, m_Iterations times; each
    /// averages a vertex over its neighbourhood (see m_SmoothRadius) with equal weights:
    /// Laplacian moves it lambda of the way to the centre; LaplacianTwiceOneWithReducedShrinking
    /// follows each such step by one with mu (negative: it inflates again, so the mesh shrinks
    /// less); LaplacianWithReducedWeightsButDuplicateIterations takes twice the steps with half
    /// lambda; LaplacianWithHCStep moves to the centre and then pushes back by the HC correction
    /// (alpha towards the original, beta towards the previous positions, with the mean of the
    /// neighbours' corrections); AdaptiveMinimumMeanSquareError moves a vertex along its normal
    /// towards the mean height of its neighbourhood, the less the more that height varies beyond
    /// the noise (Wiener filter: features stay); Bilaplacian steps against the Laplacian of the
    /// Laplacian (lambda / 4, stable for any lambda up to 1); LaplacianAndAdaptiveMinimumMeanSquareError
    /// takes a Laplacian and an adaptive step each iteration; LaplacianAlmostShrinkProof scales
    /// the moved vertices after each Laplacian step about their centre so that their mean
    /// distance from it stays. Only vertices that pass the parameter block's feature label filters
    /// move, boundary points not with m_KeepBoundariesFixed, and a vertex without neighbours
    /// never. vertexWeights (may be null) scales each vertex's moves by its index; pMaxDisplacement
    /// and pIterationsDone (each may be null) receive the longest distance a vertex moved and the
    /// iterations run. progress (may be null) counts the iterations; when it is cancelled, the job
    /// stops with its stop reason (UserBreak, or TimeoutOccured when its time ran out) and the mesh
    /// stays as it was: the positions are written only at the end. Returns a VelneBex.RetVal:
    /// Success, NullPointerError for a null mesh or block, InvalidInputData for an unknown
    /// algorithm.
    /// </summary>
    internal static unsafe int MeshFactory_SmoothMeshWithAdvancedSmoothingParameters(IMesh* mesh, MelsaRen.AdvancedSmoothingParameters* parameters,
        float* vertexWeights, double* pMaxDisplacement, int* pIterationsDone, IProgressTracker* progress)
    {
        if (mesh == null || parameters == null)
        {
            return (int)VelneBex.RetVal.NullPointerError;
        }
        Alg algorithm = (Alg)parameters->m_Algorithm;
        if (algorithm < Alg.Laplacian || algorithm > Alg.LaplacianAlmostShrinkProof)
        {
            return (int)VelneBex.RetVal.InvalidInputData;
        }
        int n = mesh->GetVertexCount();
        int iterations = Math.Max(0, parameters->m_Iterations);
        double lambda = parameters->m_Lambda;
        Vec3[] original = new Vec3[n];
        int[][] neighbourhood = new int[n][];
        double[] weight = new double[n];
        for (int i = 0; i < n; i++)
        {
            CVertex* v = mesh->GetVertex(i);
            original[i] = v->GetPosition();
            neighbourhood[i] = SmoothingNeighbourhood(v, parameters->m_SmoothRadius);
            bool moves = neighbourhood[i].Length > 0
                && PassesFeatureLabels(v, parameters->m_IgnoreTheseFeatureLabels, parameters->m_RestrictToTheseFeatureLabels)
                && !(parameters->m_KeepBoundariesFixed != 0 && v->IsBoundaryPoint());
            weight[i] = !moves ? 0.0 : vertexWeights != null ? vertexWeights[i] : 1.0;
        }
        int[] corners = new int[3 * mesh->GetTriangleCount()];
        for (int t = 0; t < mesh->GetTriangleCount(); t++)
        {
            for (int k = 0; k < 3; k++)
            {
                corners[3 * t + k] = mesh->GetTriangle(t)->GetVertex(k)->GetIndex();
            }
        }
        double noiseVariance = parameters->m_NoiseSigma > 0.0f ? (double)parameters->m_NoiseSigma * parameters->m_NoiseSigma
            : MeanHeightVariance(original, neighbourhood, weight, corners);
        Vec3[] p = (Vec3[])original.Clone();
        if (progress != null)
        {
            progress->Start((uint)iterations);
        }
        int done = 0;
        for (; done < iterations; done++)
        {
            if (progress != null && progress->IsCancellationRequested())
            {
                if (pIterationsDone != null)
                {
                    *pIterationsDone = done;
                }
                return (int)progress->GetStopReason();
            }
            switch (algorithm)
            {
                case Alg.Laplacian:
                    p = LaplacianStep(p, neighbourhood, weight, lambda);
                    break;
                case Alg.LaplacianTwiceOneWithReducedShrinking:
                    p = LaplacianStep(LaplacianStep(p, neighbourhood, weight, lambda), neighbourhood, weight, parameters->m_Mu);
                    break;
                case Alg.LaplacianWithReducedWeightsButDuplicateIterations:
                    p = LaplacianStep(LaplacianStep(p, neighbourhood, weight, lambda / 2.0), neighbourhood, weight, lambda / 2.0);
                    break;
                case Alg.LaplacianWithHCStep:
                    p = HCStep(p, original, neighbourhood, weight, parameters->m_HCAlpha, parameters->m_HCBeta);
                    break;
                case Alg.AdaptiveMinimumMeanSquareError:
                    p = AdaptiveMMSEStep(p, neighbourhood, weight, corners, noiseVariance);
                    break;
                case Alg.Bilaplacian:
                    p = BilaplacianStep(p, neighbourhood, weight, lambda);
                    break;
                case Alg.LaplacianAndAdaptiveMinimumMeanSquareError:
                    p = AdaptiveMMSEStep(LaplacianStep(p, neighbourhood, weight, lambda), neighbourhood, weight, corners, noiseVariance);
                    break;
                default:
                    p = KeepSpread(p, LaplacianStep(p, neighbourhood, weight, lambda), weight);
                    break;
            }
            if (progress != null)
            {
                progress->StepDone();
            }
        }
        double longest = 0.0;
        for (int i = 0; i < n; i++)
        {
            if (p[i] != original[i])
            {
                mesh->GetVertex(i)->SetPosition(p[i]);
                longest = Math.Max(longest, (p[i] - original[i]).GetLength());
            }
        }
        if (pMaxDisplacement != null)
        {
            *pMaxDisplacement = longest;
        }
        if (pIterationsDone != null)
        {
            *pIterationsDone = done;
        }
        return (int)VelneBex.RetVal.Success;
    }

    /// <summary>
    /// The indices of the vertices within radius of v along the mesh's edges (v left out), or of
    /// its direct neighbours when radius is 0 or less or reaches none of them.
    /// </summary>
    private static unsafe int[] SmoothingNeighbourhood(CVertex* v, float radius)
    {
        List<int> result = new List<int>();
        if (radius > 0.0f)
        {
            foreach (IntPtr w in v->GetNeighborhood(radius, 0, 0, SurfaceType.UNDEFINED))
            {
                if ((CVertex*)w != v)
                {
                    result.Add(((CVertex*)w)->GetIndex());
                }
            }
        }
        if (result.Count == 0)
        {
            for (int k = 0; k < v->GetNeighborCount(); k++)
            {
                result.Add(v->GetNeighbor(k)->GetIndex());
            }
        }
        return result.ToArray();
    }

    private static Vec3 NeighbourhoodCentre(Vec3[] p, int[] neighbours)
    {
        Vec3 sum = Vec3.Zero;
        foreach (int j in neighbours)
        {
            sum = sum + p[j];
        }
        return sum / neighbours.Length;
    }

    /// <summary>
    /// The umbrella vectors: from each vertex to the centre of its neighbourhood (zero without
    /// neighbours).
    /// </summary>
    private static Vec3[] Umbrella(Vec3[] p, int[][] neighbourhood)
    {
        Vec3[] u = new Vec3[p.Length];
        for (int i = 0; i < p.Length; i++)
        {
            u[i] = neighbourhood[i].Length == 0 ? Vec3.Zero : NeighbourhoodCentre(p, neighbourhood[i]) - p[i];
        }
        return u;
    }

    private static Vec3[] LaplacianStep(Vec3[] p, int[][] neighbourhood, double[] weight, double factor)
    {
        Vec3[] u = Umbrella(p, neighbourhood);
        Vec3[] result = new Vec3[p.Length];
        for (int i = 0; i < p.Length; i++)
        {
            result[i] = p[i] + u[i] * (factor * weight[i]);
        }
        return result;
    }

    private static Vec3[] BilaplacianStep(Vec3[] p, int[][] neighbourhood, double[] weight, double lambda)
    {
        Vec3[] uu = Umbrella(Umbrella(p, neighbourhood), neighbourhood);
        Vec3[] result = new Vec3[p.Length];
        for (int i = 0; i < p.Length; i++)
        {
            result[i] = p[i] - uu[i] * (lambda / 4.0 * weight[i]);
        }
        return result;
    }

    /// <summary>
    /// Laplacian to the centre, then each vertex goes back by beta of its correction b plus
    /// (1 - beta) of the mean correction of its neighbours, b being its distance from alpha of the
    /// original and (1 - alpha) of the previous position.
    /// </summary>
    private static Vec3[] HCStep(Vec3[] q, Vec3[] original, int[][] neighbourhood, double[] weight, double alpha, double beta)
    {
        Vec3[] p = LaplacianStep(q, neighbourhood, weight, 1.0);
        Vec3[] b = new Vec3[p.Length];
        for (int i = 0; i < p.Length; i++)
        {
            b[i] = p[i] - (original[i] * alpha + q[i] * (1.0 - alpha));
        }
        Vec3[] result = new Vec3[p.Length];
        for (int i = 0; i < p.Length; i++)
        {
            Vec3 correction = neighbourhood[i].Length == 0 ? Vec3.Zero : b[i] * beta + NeighbourhoodCentre(b, neighbourhood[i]) * (1.0 - beta);
            result[i] = p[i] - correction * weight[i];
        }
        return result;
    }

    /// <summary>
    /// The vertex normals (area-weighted, unit length; zero where the triangles cancel).
    /// </summary>
    private static Vec3[] VertexNormals(Vec3[] p, int[] corners)
    {
        Vec3[] normals = new Vec3[p.Length];
        for (int t = 0; t < corners.Length; t += 3)
        {
            Vec3 a = p[corners[t]];
            Vec3 normal = (p[corners[t + 1]] - a).Cross(p[corners[t + 2]] - a);
            for (int k = 0; k < 3; k++)
            {
                normals[corners[t + k]] = normals[corners[t + k]] + normal;
            }
        }
        for (int i = 0; i < p.Length; i++)
        {
            normals[i] = normals[i].GetLength() == 0.0 ? Vec3.Zero : normals[i].GetNormalized();
        }
        return normals;
    }

    /// <summary>
    /// The heights of a vertex's neighbourhood above its tangent plane: their mean and variance.
    /// </summary>
    private static void HeightStatistics(Vec3[] p, int i, int[] neighbours, Vec3 normal, out double mean, out double variance)
    {
        double sum = 0.0, sumSqr = 0.0;
        foreach (int j in neighbours)
        {
            double h = (p[j] - p[i]).Dot(normal);
            sum += h;
            sumSqr += h * h;
        }
        mean = sum / neighbours.Length;
        variance = Math.Max(0.0, sumSqr / neighbours.Length - mean * mean);
    }

    /// <summary>
    /// The mean of the height variances of the moving vertices: the noise estimate of the
    /// adaptive filter.
    /// </summary>
    private static double MeanHeightVariance(Vec3[] p, int[][] neighbourhood, double[] weight, int[] corners)
    {
        Vec3[] normals = VertexNormals(p, corners);
        double sum = 0.0;
        int count = 0;
        for (int i = 0; i < p.Length; i++)
        {
            if (weight[i] != 0.0)
            {
                HeightStatistics(p, i, neighbourhood[i], normals[i], out _, out double variance);
                sum += variance;
                count++;
            }
        }
        return count == 0 ? 0.0 : sum / count;
    }

    /// <summary>
    /// Wiener filter of the height: the vertex keeps k = max(0, 1 - noise / local variance) of
    /// its height over the neighbourhood's mean, so it moves (1 - k) of the mean height along its
    /// normal.
    /// </summary>
    private static Vec3[] AdaptiveMMSEStep(Vec3[] p, int[][] neighbourhood, double[] weight, int[] corners, double noiseVariance)
    {
        Vec3[] normals = VertexNormals(p, corners);
        Vec3[] result = (Vec3[])p.Clone();
        for (int i = 0; i < p.Length; i++)
        {
            if (weight[i] == 0.0)
            {
                continue;
            }
            HeightStatistics(p, i, neighbourhood[i], normals[i], out double mean, out double variance);
            double keep = variance > noiseVariance ? 1.0 - noiseVariance / variance : 0.0;
            result[i] = p[i] + normals[i] * ((1.0 - keep) * mean * weight[i]);
        }
        return result;
    }

    /// <summary>
    /// Scales the moving vertices of smoothed about their centre so that their mean distance from
    /// it is that of before.
    /// </summary>
    private static Vec3[] KeepSpread(Vec3[] before, Vec3[] smoothed, double[] weight)
    {
        Vec3 centreBefore = Vec3.Zero, centreAfter = Vec3.Zero;
        int count = 0;
        for (int i = 0; i < before.Length; i++)
        {
            if (weight[i] != 0.0)
            {
                centreBefore = centreBefore + before[i];
                centreAfter = centreAfter + smoothed[i];
                count++;
            }
        }
        if (count == 0)
        {
            return smoothed;
        }
        centreBefore = centreBefore / count;
        centreAfter = centreAfter / count;
        double spreadBefore = 0.0, spreadAfter = 0.0;
        for (int i = 0; i < before.Length; i++)
        {
            if (weight[i] != 0.0)
            {
                spreadBefore += (before[i] - centreBefore).GetLength();
                spreadAfter += (smoothed[i] - centreAfter).GetLength();
            }
        }
        double scale = spreadAfter == 0.0 ? 1.0 : spreadBefore / spreadAfter;
        for (int i = 0; i < before.Length; i++)
        {
            if (weight[i] != 0.0)
            {
                smoothed[i] = centreAfter + (smoothed[i] - centreAfter) * scale;
            }
        }
        return smoothed;
    }
}
