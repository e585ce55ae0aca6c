using System;

namespace VelneBex
{
	/// <summary>
	/// Serializable; the native settings are reached only through setters, so no field here holds
	/// them.
	/// </summary>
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
        /// Write-only; each value goes straight to the native direction edit object.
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
		/// Adds nothing to base disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	}
}
