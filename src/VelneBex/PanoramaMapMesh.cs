/*
 * Declares an empty class with only a parameterless constructor and no state.
 */
using MelsaRen;
using VelneBex.Caliper;
using VelneBex.FeatureLineRecognition.Clustering;
using VelneBex.Helpers; 
using System.Runtime.CompilerServices;

using static VelneBex.PreparationMarginDetector;

namespace VelneBex
{ 
    public class PanoramaMapMesh
    {
        public PanoramaMapMesh()
        {
        }
    }
}
