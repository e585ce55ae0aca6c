using System.Runtime.InteropServices;

namespace MelsaRen
{
    /// <summary>
    /// The parameter block of MeshFactory_SmoothMeshWithAdvancedSmoothingParameters (68 bytes, the
    /// size the managed VelneBex.AdvancedSmoothingParameters allocates; smoothRadius is its first
    /// float). Module1.AdvancedSmoothingParameters_Construct sets the defaults.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 68)]
    public struct AdvancedSmoothingParameters
    {
        /// <summary>
        /// The radius of the neighbourhood a vertex is averaged over (along the mesh's edges);
        /// 0 or less: its direct neighbours.
        /// </summary>
        internal float m_SmoothRadius;
        /// <summary>
        /// A VelneBex.AdvancedSmoothingParameters.Alg value.
        /// </summary>
        internal int m_Algorithm;
        internal int m_Iterations;
        /// <summary>
        /// The share of the way to its neighbourhood's centre that a Laplacian step moves a vertex.
        /// </summary>
        internal float m_Lambda;
        /// <summary>
        /// The (negative) factor of the inflating step of LaplacianTwiceOneWithReducedShrinking.
        /// </summary>
        internal float m_Mu;
        /// <summary>
        /// The HC step's pull back towards the original positions (alpha) and towards the
        /// previous ones (beta).
        /// </summary>
        internal float m_HCAlpha;
        internal float m_HCBeta;
        /// <summary>
        /// The standard deviation of the noise for the adaptive minimum mean square error filter;
        /// 0 or less: estimated from the mesh.
        /// </summary>
        internal float m_NoiseSigma;
        internal int m_IgnoreTheseFeatureLabels;
        internal int m_RestrictToTheseFeatureLabels;
        internal byte m_KeepBoundariesFixed;
    }
}
