/*
 * Shows the wait cursor for the lifetime of a holder, usually inside a using block, and restores
 * the earlier cursor on Dispose. A static forwarder delegate, if set, is asked first; when it
 * returns a disposable, that object takes over the waiting state and is disposed on release, and
 * this holder leaves the cursor alone. Nested holders work because a holder created while the wait
 * cursor is already showing records nothing, so only the outermost one restores the cursor. All
 * instances lock on the same type object while changing the cursor.
 */
using System;
using System.Windows.Forms;

namespace VelneBex
{
    //--- WaitSymbol acquisition management class (allows nested call sequences).
    public class HourGlassHolder : IDisposable
    {
        #region Private Methods

        private void Activate()
        {
            // A holder switches the cursor at most once.
            if (originalCursor == null)
            {
                lock (this.GetType())
                {
                    try
                    {
                        var oldCursor = System.Windows.Forms.Cursor.Current;

                        // If the wait cursor is already showing, an outer holder owns it, and this
                        // one stays inactive so its Dispose restores nothing.
                        if (oldCursor != Cursors.WaitCursor)
                        {
                            nHourGlassHoldersActive++;
                            originalCursor = oldCursor;
                            if (originalCursor != null)
                            {
                                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                                // Also sets the application-wide wait flag, which Deactivate
                                // clears again.
                                Application.UseWaitCursor = true;
                                var aform = Form.ActiveForm;
                                if (aform != null && !aform.InvokeRequired) // must not be called from another thread. proven to cause InvalidOperationException.
                                {
                                    ulong i = (ulong)aform.Handle.ToInt64();
                                    OverlayRenderControlInfo.SendMessage(aform.Handle, 0x20, (int)i, 0x1);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }


        private void Deactivate()
        {
            // Only a holder that recorded a cursor in Activate restores one, so inactive nested
            // holders leave the outer wait cursor showing.
            if (originalCursor != null)
            {
                lock (this.GetType())
                {
                    try
                    {
                        System.Windows.Forms.Cursor.Current = originalCursor;
                        originalCursor = null;
                        // Clears the flag for the whole application.
                        Application.UseWaitCursor = false;
                    }
                    catch
                    {
                    }
                }
            }
        }

        #endregion


        #region Public Fields

        //--- Static property referencing the forwarding instance acquisition method from MelsaRen.
        public static HourGlassHolderAcqurationForwarderDelegate _HourGlassHolderAcqurationForwarder;

        #endregion
        #region Public Methods

        /// <summary>
        /// Takes no part in the forwarder path; it activates only when asked to.
        /// </summary>
        private HourGlassHolder(bool activated)
        {
            if (activated)
                Activate();
        }

        public HourGlassHolder()
        {
            // A non-null forwarder result replaces local cursor handling.
            if (_HourGlassHolderAcqurationForwarder != null)
                _HourGlassHolderAcqurationForwarderResult = _HourGlassHolderAcqurationForwarder();
            if (_HourGlassHolderAcqurationForwarderResult == null)
                Activate();
        }

        #endregion

        private void FinalRelease()
        {
            Release();
        }

        private void Release()
        {
            // Cleared after disposal, so a second Dispose neither disposes the forwarder result
            // again nor restores the cursor twice.
            var a = _HourGlassHolderAcqurationForwarderResult;
            if (a != null)
            {
                a.Dispose();
                _HourGlassHolderAcqurationForwarderResult = null;
            }

            Deactivate();
        }

        protected virtual void Dispose(bool disposing)
        {
            Release();
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }


        #region Private Fields

        /// <summary>
        /// Set only when the forwarder returned an object, which is disposed in Release.
        /// </summary>
        private System.IDisposable _HourGlassHolderAcqurationForwarderResult;
        /// <summary>
        /// Non-null only while this holder has the wait cursor showing and owes a restore.
        /// </summary>
        private System.Windows.Forms.Cursor originalCursor = null;
        /// <summary>
        /// Static, so the count is shared by every holder.
        /// </summary>
        private static InterlockedInteger nHourGlassHoldersActive = new InterlockedInteger();

        #endregion
    }
}
