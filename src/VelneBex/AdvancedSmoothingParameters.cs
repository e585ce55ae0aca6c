/*
 * Managed wrapper that owns one native smoothing-parameter block, allocated with Module1.@new and
 * built in place by AdvancedSmoothingParameters_Construct. The properties read and write that
 * block directly through the held pointer. getNative hands the raw pointer to native routines such
 * as MeshFactoryDotNet.SmoothMeshWithAdvancedSmoothingParameters. Dispose frees the block and
 * nulls the pointer, so getNative returns null afterwards and callers that check it report an
 * error.
 */
using System;

namespace VelneBex
{
    public class AdvancedSmoothingParameters : IDisposable
    {

        /// <summary>
        /// The numeric values are what the algorithm property writes into m_Algorithm through an
        /// int cast, so renumbering a member changes what the native block receives.
        /// </summary>
        public enum Alg
        {
            Laplacian = 0,
            LaplacianTwiceOneWithReducedShrinking = 1,
            LaplacianWithReducedWeightsButDuplicateIterations = 2,
            LaplacianWithHCStep = 3,
            AdaptiveMinimumMeanSquareError = 4,
            Bilaplacian = 5,
            LaplacianAndAdaptiveMinimumMeanSquareError = 6,
            LaplacianAlmostShrinkProof = 7
        };


        private unsafe MelsaRen.AdvancedSmoothingParameters* mAdvancedSmoothingParameters;

        public unsafe AdvancedSmoothingParameters()
        {
            // Raw memory only; the native constructor runs on it below, and the same size value 68
            // is passed to delete when the block is freed.
            MelsaRen.AdvancedSmoothingParameters* newObj = (MelsaRen.AdvancedSmoothingParameters*)Module1.@new(68ul);

            bool initSuccessfull = false;
            try
            {
              if (newObj != null)
                {
                    mAdvancedSmoothingParameters = Module1.AdvancedSmoothingParameters_Construct(newObj);
                    initSuccessfull = true;
                }
                else
                    mAdvancedSmoothingParameters = null;

                initSuccessfull = true;
            }
            finally
            {
              // Reached with the flag false only if AdvancedSmoothingParameters_Construct threw,
              // so the raw allocation is released instead of being left behind.
              if (!initSuccessfull)
                {
                    Module1.delete(newObj, 68ul);
                }
            }
        }


        private void @private__finalizer()
        {
            @this__finalizer();
        }

        private unsafe void @this__finalizer()
        {
            // The pointer is cleared after the delete so that getNative reports null for a
            // disposed wrapper.
            Module1.delete(mAdvancedSmoothingParameters, 68ul);
            mAdvancedSmoothingParameters = null;
        }


        // -----------------------------------------------
        // property smoothRadius

        public unsafe float smoothRadius
        {
            get
            {
                // smoothRadius is the float at the very start of the native block, read through a
                // pointer cast rather than a named field.
                float returnValue = *(float*)(mAdvancedSmoothingParameters);
                return returnValue;
            }
            set
            {
                *(float*)(mAdvancedSmoothingParameters) = value;
            }
        }


        // -----------------------------------------------
        // property algorithm

        public unsafe Alg algorithm
        {
            get
            {
                return (Alg)mAdvancedSmoothingParameters->m_Algorithm;
            }
            set
            {
                mAdvancedSmoothingParameters->m_Algorithm = (int)value;
            }
        }


        // -----------------------------------------------
        // getter for mAdvancedSmoothingParameters (private)


        public unsafe MelsaRen.AdvancedSmoothingParameters* getNative()
        {
            return mAdvancedSmoothingParameters;
        }


        protected virtual void Dispose(bool disposing)
        {
          if (disposing)
            {
                @this__finalizer();
            }
          else
            {
                @private__finalizer();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            // Keeps the wrapper reachable until the native delete inside Dispose(true) has
            // finished.
            GC.KeepAlive(this);
        }
    }
}
