/*
 * Base for disposable locks that call IncrementLock on a viewer object when built and
 * DecrementLock when disposed. The object is held through a weak reference, so the lock does not
 * keep it alive. Subclasses supply both operations.
 */
using System;

namespace VelneBex
{
    public abstract class ViewerObjectLock : IDisposable
    {
        WeakReference m_parentRef;

        public ViewerObjectLock(ViewerObject parent)
        {
            if (parent != null)
            {
                m_parentRef = new WeakReference(parent);
                // Called from the base constructor, before any subclass constructor body has run.
                IncrementLock(parent);
            }
        }
        void ReleaseParent()
        {
            WeakReference parentRef = m_parentRef;
            // Clearing the field first makes a second Dispose a no-op.
            m_parentRef = null;
            if (parentRef != null)
            {
                ViewerObject target = parentRef.Target as ViewerObject;
                // If the object has already been collected, no decrement happens.
                if (target != null)
                {
                    DecrementLock(target);
                }
            }
        }
        protected virtual void Dispose(bool disposing)
        {
            ReleaseParent();
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        public abstract void IncrementLock(ViewerObject parent);
        public abstract void DecrementLock(ViewerObject parent);

    }
}
