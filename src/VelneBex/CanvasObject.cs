using System;

namespace VelneBex
{
    /// <summary>
    /// Viewer object that carries up to two integer tags; disposal runs through the same
    /// managed/unmanaged split as the other viewer objects.
    /// </summary>
    [Serializable]
    public class CanvasObject : ViewerObject
    {
        //////////////////////
        // setup

        #region sets tag

        public void SetTag(int tag1, int tag2)
        {
            current_tag1 = tag1;
            current_tag2 = tag2;
        }

        /// <summary>
        /// Single-tag form stores -1 as the second tag, so -1 marks an unused second tag.
        /// </summary>
        public void SetTag(int tag)
        {
            current_tag1 = tag;
            current_tag2 = -1;
        }
        private int current_tag1, current_tag2;

        #endregion

        #region dispose worker functions

        // dispose managed and unmanaged
        protected override void Dispose(bool disposing)
        {
            // Both branches end in base.Dispose in a finally block, so the base class is released
            // even when a worker throws.
            if (disposing)
            {
                try
                {
                    // NOTE !!! We cannot access the tooth or anotherObject here.  !!!
                    // Reason is that the other objects may have already been deleted

                    // remove stuff here
                    DisposeManaged();
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
            else
            {
                try
                {
                    // same here no access to other objects.

                    // remove stuff here
                    DisposeUnmanaged();
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
        }

        /// <summary>
        /// Managed disposal also runs the unmanaged cleanup, so both paths share one place for
        /// releasing resources.
        /// </summary>
        private void DisposeManaged() // CONFIG Dispose() 
        {
            DisposeUnmanaged();
        }
        private void DisposeUnmanaged() // CONFIG Dispose() 
        {
        }
        #endregion
    }
}
