/*
 * Viewer object that connects two other viewer objects, kept in WeakReferenceT fields and read
 * through Part1 and Part2. Both constructors pass straight through to ViewerObject, one of them
 * with a native mesh pointer. CreateParameters gathers creation options with NaN and zero-vector
 * defaults.
 */
using System;

namespace VelneBex
{
    [Serializable]
    unsafe public class NestConnector : ViewerObject
    {
        WeakReferenceT<ViewerObject> m_Part1;
        WeakReferenceT<ViewerObject> m_Part2;

        #region Some Wrappers
        public ViewerObject Part1
        {
            get 
            {
                // The return relies on a conversion from WeakReferenceT<ViewerObject> to
                // ViewerObject.
                return m_Part1;
            }
        }
        public ViewerObject Part2
        {
            get
            {
                return m_Part2;
            }
        }
        #endregion

        #region Creation
        /// <summary>
        /// The constructor gives NaN to the numeric limits and to SingleHolderMaxCenterPoint, zero
        /// vectors to the two directions, and 0 to the flag and case fields.
        /// </summary>
        public class CreateParameters
        {
            public CreateParameters()
            {
                tryRadiusIncreaseOnFail = double.NaN;
                Flags = 0;
                SingleHolderFromOrToCase = 0;
                SingleHolderDirection = Vec3.Zero;
                SingleHolderMaxCenterPoint = Vec3.NaN;
                SingleHolderMaxCenterDistanceX = Double.NaN;
                SingleHolderMaxCenterDistanceY = Double.NaN;
                MachineAxisZ = Vec3.Zero;
            }

            public double tryRadiusIncreaseOnFail;
            public int Flags;
            public int SingleHolderFromOrToCase;
            public Vec3 SingleHolderDirection;
            public Vec3 SingleHolderMaxCenterPoint;
            public double SingleHolderMaxCenterDistanceX;
            public double SingleHolderMaxCenterDistanceY;
            public Vec3 MachineAxisZ;
        }
        #endregion
        public NestConnector(Viewer viewer)
            : base(viewer)
        {
        }
        /// <summary>
        /// Takes a raw native mesh pointer, hence the unsafe class. addToViewer is handed on
        /// unchanged.
        /// </summary>
        public NestConnector(Viewer viewer, MelsaRen.IMesh* pMesh, bool addToViewer)
            : base(viewer, pMesh, addToViewer)
        {
        }
    }
}
