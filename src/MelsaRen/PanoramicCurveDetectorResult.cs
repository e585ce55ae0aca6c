using System.Runtime.InteropServices;

namespace MelsaRen
{
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode, Pack=8, Size=48)]
    internal partial struct PanoramicCurveDetectorResult
    {
        private long data;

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
    }
}
