/*
 * Wraps a native direction-edit object, an arrow the user turns with the mouse, for use in the
 * viewer. The constructor creates the native arrow from origin, direction and length and hands it
 * to the base class. Drag steps and all four properties then reach the arrow through the pointer
 * the base class returns. Direction can be read and written; the three shape settings can only be
 * written.
 */
using System;

namespace VelneBex
{
	[Serializable]
    public class DirectionEditInterface : BasicEditInterface
	{
		private void cancel_object_delete()
		{
		}


		private void finalize_object()
		{
		}

        /// <summary>
        /// An arrow of arrowLength from origin along direction, added to the viewer.
        /// </summary>
        public unsafe DirectionEditInterface(Viewer viewer, Vec3 origin, Vec3 direction, float arrowLength)
            : base(viewer, (MelsaRen.Object3D*)MelsaRen.DirectionEditObject.Create(origin, direction, arrowLength))
        {
        }

        /// <summary>
        /// The arrow's tip follows the mouse.
        /// </summary>
        protected override unsafe void HandleDragStep()
        {
            // The drag is computed natively on the arrow, with the native viewer passed alongside.
            MelsaRen.EditObjectDrag.DirectionDragStep((MelsaRen.DirectionEditObject*)___GetObject3DPointer(), Viewer.getViewerNative());
            // Keeps this wrapper reachable until the native call returns, so the garbage collector
            // cannot collect it while its pointer is still in use; the other members end with the
            // same call for that reason.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The arrow's direction, as the user turned it.
        /// </summary>
        public unsafe Vec3 Direction
        {
            get
            {
                Vec3 direction = Module1.Direction((MelsaRen.DirectionEditObject*)this.___GetObject3DPointer());
                GC.KeepAlive(this);
                return direction;
            }
            set
            {
                Module1.Direction((MelsaRen.DirectionEditObject*)this.___GetObject3DPointer(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Write-only: the value goes straight to the native arrow and cannot be read back here.
        /// </summary>
        public unsafe float ConeAperture
        {
            set
            {
                Module1.ConeAperture((MelsaRen.DirectionEditObject*)this.___GetObject3DPointer(), value);
                GC.KeepAlive(this);
            }
        }

        public unsafe float ArrowLength
        {
            set
            {
                Module1.ArrowLength((MelsaRen.DirectionEditObject*)this.___GetObject3DPointer(), value);
                GC.KeepAlive(this);
            }
        }

        public unsafe float ArrowThickness
        {
            set
            {
                Module1.ArrowThickness((MelsaRen.DirectionEditObject*)this.___GetObject3DPointer(), value);
                GC.KeepAlive(this);
            }
        }

		/// <summary>
		/// Adds no cleanup of its own; the native arrow is left to the base class.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	}
}
