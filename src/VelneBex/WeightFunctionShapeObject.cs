/*
 * Holds a weight function reference for a viewer object. The WeightFunction property and the
 * GetWeightFunction/SetWeightFunction pair read and write the same field, and the reference is
 * stored as given, with no check and no viewer update.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace VelneBex
{
    [Serializable]
    public partial class WeightFunctionShapeObject : ViewerObject
    {
        Vec3 m_Direction;
        WeightFunction m_WeightFunction;
        public WeightFunctionShapeObject(Viewer viewer) : base(viewer)
        {
        }

        public WeightFunction WeightFunction
        {
            get
            {
                return GetWeightFunction();
            }
            set
            {
                // The setter goes through SetWeightFunction, so a change there covers both ways of
                // writing.
                SetWeightFunction(value);
            }
        }

        /// <summary>
        /// The weight function this object shows.
        /// </summary>
        public WeightFunction GetWeightFunction()
        {
            return m_WeightFunction;
        }

        public void SetWeightFunction(WeightFunction weightFunction)
        {
            m_WeightFunction = weightFunction;
        }

        public Vec3 Direction
        {
            get
            {
                return m_Direction;
            }
        }

        /// <summary>
        /// Adds nothing to the base disposal; the weight function reference is neither disposed nor
        /// cleared here.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
