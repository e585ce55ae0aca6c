using System.Runtime.InteropServices;
using VelneBex;

namespace MelsaRen
{
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode, Pack=8, Size=48)]
    internal unsafe partial struct PanoramicCurveDetectorResult
    {
        /// <summary>
        /// The curve points, owned by this result (engine heap); the managed twin is
        /// VelneBex.PanoramicCurveDetectorResult.
        /// </summary>
        private Vec3* curve;
        private long curveCount;
        private byte isValid;
        private float length;
        private float angleSumClockwise;
        private float angleSumAnticlockwise;
        private int usedBoneThreshold;

        /// <summary>
        /// A null target does nothing; the source is passed through unchecked.
        /// </summary>
        public static unsafe void CopyFrom(PanoramicCurveDetectorResult* target,
                                           PanoramicCurveDetectorResult* source)
        {
            if (target != null) {
                CopyConstruct(target, source);
            }
        }

        /// <summary>
        /// Destroys the contents in place; the memory holding the struct is not freed here.
        /// </summary>
        public static unsafe void Release(PanoramicCurveDetectorResult* result)
        {
            DestroyContents(result);
        }

        /// <summary>
        /// Makes target a deep copy of source: its own copy of the curve points and the same
        /// values. Whatever target held before is not freed, as for a constructor.
        /// </summary>
        private static unsafe void CopyConstruct(PanoramicCurveDetectorResult* target, PanoramicCurveDetectorResult* source)
        {
            *target = *source;
            target->curve = null;
            if (source->curveCount > 0)
            {
                ulong bytes = (ulong)source->curveCount * (ulong)sizeof(Vec3);
                target->curve = (Vec3*)Module1.my_malloc(bytes);
                System.Buffer.MemoryCopy(source->curve, target->curve, bytes, bytes);
            }
        }

        /// <summary>
        /// Frees the curve points and leaves an empty, invalid result; a second call does nothing.
        /// </summary>
        private static unsafe void DestroyContents(PanoramicCurveDetectorResult* result)
        {
            if (result->curve != null)
            {
                Module1.my_free(result->curve);
            }
            *result = default(PanoramicCurveDetectorResult);
        }
    }
}
