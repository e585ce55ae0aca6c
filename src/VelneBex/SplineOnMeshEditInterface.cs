using System.Windows.Forms;


namespace VelneBex
{
    /// <summary>
    /// Edit interface for a native spline-on-mesh edit object, passed to the base as its basic edit
    /// object type.
    /// </summary>
    public class SplineOnMeshEditInterface : BasicEditInterface
    {
        /// <summary>
        /// The native pointer is passed on as is; the caller must keep the edit object alive as
        /// long as this interface.
        /// </summary>
        unsafe public SplineOnMeshEditInterface(
            Viewer viewer,
            MelsaRen.SplineOnMeshEditObject* obj)
            : base(viewer, (MelsaRen.BasicEditObject*)obj)
        {
            
        }

        #region Dispose worker functions


        //SplineOnMeshEditInterface overide Dispose()
        // remove everything here that is defined in this class.
        private void DisposeManaged()
        {
        }
        //SplineOnMeshEditInterface overide Dispose()
        // reset all pointers in menu here!
        private void DisposeUnmanaged()
        {
        }
        /// <summary>
        /// Both branches call the base in finally, so the base releases its native edit object even
        /// if a worker throws.
        /// </summary>
        protected override void Dispose(bool disposing) // virtual
        {
            if (disposing)
            {
                try
                {
                    // dispose any reference objects
                    DisposeManaged();
                }
                finally
                {
                    base.Dispose(disposing); // call base  class version
                }
            }
            else
            {
                try
                {
                    // release pointers to applications
                    DisposeUnmanaged();
                }
                finally
                {
                    base.Dispose(disposing); // call base class version
                }
            }
        }
        #endregion

    }
}
