/*
 * Viewer object whose world matrix is built from a main axis and a side direction around its
 * current location, with both axes read back from that matrix. SetOrientation writes
 * MatrixToWorld, MainAxis and SideAxis map local Z and Y through it, and Dispose passes on to the
 * base class.
 */
using System;
using System.Runtime;
using MelsaRen;
using MelsaRen.FeatureLineRecognition;
using VelneBex.Helpers;
using System.Windows.Media.Media3D;
using System.Diagnostics.SymbolStore;
using static System.Resources.ResXFileRef;
using System.Runtime.CompilerServices;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using VelneBex.FeatureLineRecognition.Clustering;
using System.Data.SqlTypes;
using static MelsaRen.FeatureLineRecognition.IFeatureLineSearcher;
using System.Numerics;

namespace VelneBex
{
    [Serializable]
    public class ObjectPropertyVisualizationObject : ViewerObject
    {
        private void FreeResources()
        {
        }

        //---------------------------------------------------------------------------

        protected override void Dispose(bool disposing)
        {
            // try/finally makes base.Dispose run even if FreeResources throws; FreeResources
            // itself runs only when disposing is true.
            try
            {
                if (disposing)
                {
                    FreeResources();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        //---------------------------------------------------------------------------
        public void SetOrientation(Vec3 mainAxisDirection, Vec3 sideDirection)
        {
            // Location is read before MatrixToWorld is replaced, so the translation T keeps the
            // object where it currently is.
            Vec3 location = this.Location;
            if (mainAxisDirection.isNaN_Or_Infinity || mainAxisDirection.isZeroVector)
                throw new Exception("ObjectPropertyVisualizationObject.SetOrientation with invalid main axis");

            // A NaN, infinite or zero side direction is replaced by the first basis vector of a
            // CPlane built from the main axis and 0, so a caller may pass a zero vector and let
            // this code pick one.
            if(sideDirection.isNaN_Or_Infinity || sideDirection.isZeroVector)
            {
                CPlane temp = new CPlane(mainAxisDirection, 0);
                sideDirection = temp.BasisVector0;
            }

            Matrix4 T = Matrix4.Translation(location);

            Vec3 A = mainAxisDirection;
            Vec3 SideO = sideDirection;
            // SideA is side × main; the side direction itself goes in unchanged as SideO.
            Vec3 SideA = sideDirection.Cross(mainAxisDirection);
            Vec3 O = new
            Vec3(0, 0, 0);


            // SideA, SideO and A are passed as the first, second and third axes with a zero
            // origin, then multiplied by T; SideAxis and MainAxis read back the second and third
            // of these.
            var M = Matrix4.TransformationToCoordinateSystem(SideA, SideO, A, O) * T;

            MatrixToWorld = M;
        }

        //---------------------------------------------------------------------------

        public Vec3 MainAxis
        {
            get
            {
                var m = MatrixToWorld;
                // Maps local Z through MatrixToWorld, the axis that SetOrientation filled with the
                // main axis.
                var ret = m.MultDirMatrix(Vec3.AxisZ);
                return ret;
            }
        }


        public Vec3 SideAxis
        {
            get
            {
                var m = MatrixToWorld;
                var ret = m.MultDirMatrix(Vec3.AxisY);
                return ret;
            }
        }

        /// <summary>
        /// Overrides the base so the location is not taken as the bounding box center.
        /// </summary>
        public override bool LocationIsCalculatedAsBoundingBoxCenter 
        { 
            get 
            {
                return false; //use cylinder base center
            }
        }
    }
}
