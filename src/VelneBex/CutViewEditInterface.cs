using System;

namespace VelneBex
{
	[Serializable]
public partial class CutViewEditInterface : BasicEditInterface
	{

		/// <summary>
		/// Not serialized because it is a live viewer lock.
		/// </summary>
		[NonSerialized]
        private Viewer.PolygonSelectionDisabledLock polygonSelectionLock = null;

		private void release_handlers()
		{

            //restore polygon selection
            if (this.Viewer != null)
            {
                // Disposing the lock restores polygon selection in the viewer.
                if (polygonSelectionLock != null)
                    polygonSelectionLock.Dispose();
                polygonSelectionLock = null;

                // Unsubscribing lets the viewer stop holding this interface through its handlers.
                this.Viewer.MouseMove -= OnMouseMoveHandler;
                this.EditActionStepEvent -= OnActionStepHandler;
            }

		}

        public unsafe bool Enabled
        {
            get { bool tmp1 = Module1.Enabled((MelsaRen.CutViewEditObject*)this.___GetObject3DPointer()); GC.KeepAlive(this); return tmp1; }
            set { Module1.Enabled((MelsaRen.CutViewEditObject*)this.___GetObject3DPointer(), value); GC.KeepAlive(this); }
        }

        /// <summary>
        /// If the property is set to true the rotation around the line-of-cut is enabled or disabled depends on the current 'Enabled' state.
        /// If the value is set to false the internal rotation is disabled, if its was enabled. No action takes place if the rotation was already disabled.
        /// In addition the interface allows to rotate around the line-of-cut.
        /// </summary>
        public unsafe bool ShowControlsForRotationInCutPlane
        {
            get { bool tmp1 = Module1.ShowControlsForRotationInCutPlane((MelsaRen.CutViewEditObject*)this.___GetObject3DPointer()); GC.KeepAlive(this); return tmp1; }
            set { Module1.ShowControlsForRotationInCutPlane((MelsaRen.CutViewEditObject*)this.___GetObject3DPointer(), value); GC.KeepAlive(this); }
        }

        public unsafe void UpdateRotationCenter()
        {
            Module1.UpdateRotationCenter((MelsaRen.CutViewEditObject*)this.___GetObject3DPointer());
            GC.KeepAlive(this);
        }

        public void OnActionStepHandler(BasicEditInterface sender)
        {
            // After an edit action step, freeform movement ignores the viewer's events until the
            // mouse button is released.
            this.Viewer.FreeformSetIgnoreEventsUntilNextMouseUp();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Property to request the state of all values, which are stored outside of the native object.
        /// </summary>
        public unsafe bool Interacting
        {
            get {bool tmp1 = Module1.Interacting((MelsaRen.CutViewEditObject*)this.___GetObject3DPointer()); GC.KeepAlive(this); return tmp1; } 
        }

		protected override void Dispose(bool disposing)
		{
            if (disposing)
            {
				// base.Dispose runs in finally, so the native object is released even if unhooking
				// throws.
				try
				{
					release_handlers();
				}
				finally
				{
					base.Dispose(true);
				}
				
            }
            else
                base.Dispose(false);

		}
	}
}
