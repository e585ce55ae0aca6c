/*
 * Abstract base that ties a helper object to a Viewer through a counter the subclass defines. The
 * constructor calls IncrementLock, and Dispose calls DecrementLock if the viewer is still
 * reachable. The parent is held only weakly, so this object does not keep the viewer alive.
 */
using System;

namespace VelneBex
{
    public abstract class ux : IDisposable
    {
        public ux(Viewer parent)
        {
            // ... somtimes we only want an interface type, so we use null, dont reference count then
            if(parent != null)
            {
                this.m_parentRef = new System.WeakReference(parent);
                // This abstract call runs from the base constructor, so the override executes
                // before the derived constructor's body.
                this.IncrementLock(parent);
            }
        }

        private void ClearManagedObjects()
        {
            this.ClearManagedObjectsInternalHelper();
        }

        private void ClearManagedObjectsInternalHelper()
        {
            System.WeakReference reference = this.m_parentRef;
            // The field is cleared before decrementing, so a repeated Dispose cannot decrement
            // twice. If the viewer has already been collected, no decrement happens.
            this.m_parentRef = null;
            if (reference != null)
            {
                Viewer value = reference.Target as Viewer;
                if (value != null)
                {
                    Viewer value0 = value;
                    this.DecrementLock(value0);
                }
            }
        }
        
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.ClearManagedObjects();
            }
            else
            {
                this.ClearManagedObjectsInternalHelper();
            }
        }

        /// <summary>
        /// Called at most once per instance, and only for a non-null parent.
        /// </summary>
        public abstract void IncrementLock(Viewer parent);

        public abstract void DecrementLock(Viewer parent);
        
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }

        private System.WeakReference m_parentRef;
    }
}
