using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using QWhale.Dicom.Dictionary;
using System.Diagnostics.CodeAnalysis;
using CommonData;

namespace VelneBex
{
    /// <summary>
    /// Helper object whose world matrix encodes an orientation: local Z is the main axis, local Y
    /// the side axis, placed at Location.
    /// </summary>
    [Serializable]
    unsafe public class ObjectPropertyVisualizationObject : ViewerObject {
        private void aoum() {
        }
        #region Constructor
        #endregion
        #region Destructor
        private void aoun() {
        }
        #endregion
        #region IDisposable Support

        /// <summary>
        /// It is very important to call this in YOUR destructor (if you override this).
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            // Both branches hand off to the base inside finally, so base cleanup runs even if a
            // release step added to the try throws.
            if (disposing) {
                try {
                } finally {
                    base.Dispose(disposing);
                }
            } else {
                try {
                } finally {
                    base.Dispose(disposing);
                }
            }
        }

        #endregion

        /// <summary>
        /// Builds MatrixToWorld from the current Location and the two directions; Location must be
        /// set before calling, later moves are not picked up here.
        /// </summary>
        unsafe public void SetOrientation(Vec3 mainAxisDirection, Vec3 sideDirection) {
            Matrix4 matrixToWorld;
            // if the supplied mainAxis is a NaN or 0-Vec
            // the orientation cannot be set
            Vec3 loc = this.Location;
            // A NaN, infinite or zero main axis leaves no direction to build Z from, so this
            // throws instead of writing a degenerate matrix.
            if (mainAxisDirection.isNaN_Or_Infinity || mainAxisDirection.isZeroVector) {
                throw new System.Exception("ObjectPropertyVisualizationObject.SetOrientation with invalid main axis");
            }
            // if the supplied side axis is a NaN or 0-Vec
            // set the default as perpendicular to to the main axis
            // and redirect process
            if (sideDirection.isNaN_Or_Infinity || sideDirection.isZeroVector) {
                // A plane with the main axis as normal yields a basis vector lying in it, which is
                // perpendicular to the main axis and so a usable side axis.
                CPlane projPlain = new CPlane(mainAxisDirection, 0);
                sideDirection = projPlain.BasisVector0;
            }
            {
                Matrix4 matrix = Matrix4.Translation(loc);

                // x axis is perpendicular to side axis and the main axis
                Vec3 zAxis = mainAxisDirection;
                Vec3 yAxis = sideDirection;
                // Y cross Z gives X, completing a right-handed frame; the side axis is not
                // re-orthogonalised against the main axis, so a non-perpendicular side direction
                // gives a skewed frame.
                Vec3 xAxis = sideDirection.Cross(mainAxisDirection);
                Vec3 cosy = new Vec3(0, 0, 0);
                // Rotation into the axes about the origin first, then the translation to Location,
                // so the object turns in place rather than around the world origin.
                matrixToWorld = Matrix4.TransformationToCoordinateSystem(xAxis, yAxis, zAxis, cosy) * matrix;
            }
            this.MatrixToWorld = matrixToWorld;
            // Keeps this alive until the matrix is stored, so a finalizer cannot release native
            // state mid-call.
            System.GC.KeepAlive(this);
        }

        public Vec3 MainAxis {
            get {
                var mat = this.MatrixToWorld;
                Vec3 mainAxis = Vec3.AxisZ;
                // Direction transform ignores translation, so only the rotated local Z comes back.
                Vec3 returnValue = mat.MultDirMatrix(mainAxis);
                System.GC.KeepAlive(this);
                return returnValue;
            }
        }

        public Vec3 SideAxis {
            get {
                var mat = this.MatrixToWorld;
                Vec3 sideAxis = Vec3.AxisY;
                // Same as MainAxis but for local Y, the side axis given to SetOrientation.
                Vec3 returnValue = mat.MultDirMatrix(sideAxis);
                System.GC.KeepAlive(this);
                return returnValue;
            }
        }


        /// <summary>
        /// Location is the explicit translation set above, not derived from the bounding box.
        /// </summary>
        public override bool LocationIsCalculatedAsBoundingBoxCenter => false;
    }
}
