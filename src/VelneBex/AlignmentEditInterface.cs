/*
 * Adds switches for translating, rotating and showing their arrows, each read or written on the
 * native alignment edit object behind this wrapper, and it tracks whether the mouse is over a
 * bounding sphere. On each viewer mouse move the native object is asked whether the mouse hits its
 * bounding sphere. Only a change in that answer raises BoundingSphereEnterEvent or
 * BoundingSphereLeaveEvent; is_intersecting_boundary_sphere carries the previous answer from one
 * move to the next. The mouse entering or leaving the viewer is passed straight to the native
 * object. Disposing removes these three viewer handlers before the base disposal runs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace VelneBex
{
    [Serializable]
    [IgnoreTypeInSerialization]
    public class AlignmentEditInterface : BasicEditInterface
    {
        /// <summary>
        /// Excluded from serialization, so a deserialized instance starts with no leave
        /// subscribers.
        /// </summary>
        [NonSerialized]
        private EditActionEventHandler boundingSphereLeave;
        public event EditActionEventHandler BoundingSphereLeaveEvent
        {
            // Synchronized locks this instance, so concurrent add and remove calls cannot lose a
            // handler while the delegate list is rebuilt.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                boundingSphereLeave = (EditActionEventHandler)Delegate.Combine(boundingSphereLeave, value);
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                boundingSphereLeave = (EditActionEventHandler)Delegate.Remove(boundingSphereLeave, value);
                GC.KeepAlive(this);
            }
        }

        protected void raise_BoundingSphereLeaveEvent(BasicEditInterface sender)
        {
            // Copying to a local first means that a handler removed on another thread after the
            // null check cannot make the call go to null.
            EditActionEventHandler handler = boundingSphereLeave;
            if (handler != null)
            {
                handler(sender);
            }
        }

        [NonSerialized]
        private EditActionEventHandler boundingSphereEnter;
        public event EditActionEventHandler BoundingSphereEnterEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                boundingSphereEnter = (EditActionEventHandler)Delegate.Combine(boundingSphereEnter, value);
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                boundingSphereEnter = (EditActionEventHandler)Delegate.Remove(boundingSphereEnter, value);
                GC.KeepAlive(this);
            }
        }

        protected void raise_BoundingSphereEnterEvent(BasicEditInterface sender)
        {
            EditActionEventHandler handler = boundingSphereEnter;
            if (handler != null)
            {
                handler(sender);
            }
        }


        /// <summary>
        /// Holds the answer from the previous mouse move. It starts false, so the first move inside
        /// the sphere raises the enter event.
        /// </summary>
        bool is_intersecting_boundary_sphere;

        private void detach_viewer_events()
        {
            if (Viewer != null)
            {
                // Removing a newly built delegate works because delegates compare equal on target
                // and method. This removes the instance that was subscribed for this object.
                Viewer.MouseMove -= new MouseEventHandler(update_bounding_sphere_intersects_state);
                Viewer.MouseLeave -= new EventHandler(mouse_left_viewer);
                Viewer.MouseEnter -= new EventHandler(mouse_entered_viewer);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Gets and sets whether the edit interface allows translating objects
        /// </summary>
        public unsafe bool TranslationEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Reads the flag from the native alignment edit object this wrapper points to. The
                // U1 attribute marshals the bool as one byte.
                bool result = Module1.ahqn((MelsaRen.AlignmentEditObject*)___GetObject3DPointer());
                // Keeps this wrapper reachable until the native call returns, so it cannot be
                // collected while its pointer is still in use.
                GC.KeepAlive(this);
                return result;
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Module1.ahqm((MelsaRen.AlignmentEditObject*)___GetObject3DPointer(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Gets and sets whether the edit interface allows rotating objects
        /// </summary>
        public unsafe bool RotationEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Module1.ahql((MelsaRen.AlignmentEditObject*)___GetObject3DPointer());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Module1.ahqk((MelsaRen.AlignmentEditObject*)___GetObject3DPointer(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Gets and sets whether the edit object shows the rotation arrows
        /// </summary>
        public unsafe bool RotationArrowsVisible
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Module1.ahqj((MelsaRen.AlignmentEditObject*)___GetObject3DPointer());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Module1.ahqi((MelsaRen.AlignmentEditObject*)___GetObject3DPointer(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Gets and sets whether the edit object shows the translation arrows
        /// </summary>
        public unsafe bool TranslationArrowsVisible
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool result = Module1.ahqh((MelsaRen.AlignmentEditObject*)___GetObject3DPointer());
                GC.KeepAlive(this);
                return result;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Module1.ahqg((MelsaRen.AlignmentEditObject*)___GetObject3DPointer(), value);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Updates the rotation center object to be in the correct position when the position/zoom of the viewer changes
        /// </summary>
        public unsafe void UpdateRotationCenter()
        {
            // Callers must invoke this after the view changes; this class does not override
            // CameraChanged to do it.
            Module1.ahqo((MelsaRen.AlignmentEditObject*)___GetObject3DPointer());
            GC.KeepAlive(this);
        }


        /// <summary>
        /// The events fire only on changes. If three moves answer true, true, false, enter is
        /// raised once on the first move, nothing on the second, and leave once on the third.
        /// </summary>
        private unsafe void update_bounding_sphere_intersects_state(object sender, MouseEventArgs args)
        {
            bool intersects = Module1.ahqf((MelsaRen.AlignmentEditObject*)___GetObject3DPointer());
            if (intersects && !is_intersecting_boundary_sphere)
            {
                EditActionEventHandler enterHandler = boundingSphereEnter;
                if (enterHandler != null)
                {
                    enterHandler(this);
                }
            }
            else if (!intersects && is_intersecting_boundary_sphere)
            {
                EditActionEventHandler leaveHandler = boundingSphereLeave;
                if (leaveHandler != null)
                {
                    leaveHandler(this);
                }
            }

            // This runs on every move, including moves that raise nothing, so the next comparison
            // is always against the latest answer.
            is_intersecting_boundary_sphere = intersects;
        }

        private unsafe void mouse_left_viewer(object obj, EventArgs args)
        {
            // Passes the viewer's mouse-leave straight to the native object with no managed state
            // change; is_intersecting_boundary_sphere keeps its last value.
            Module1.ahqe((MelsaRen.AlignmentEditObject*)___GetObject3DPointer());
            GC.KeepAlive(this);
        }

        private unsafe void mouse_entered_viewer(object obj, EventArgs args)
        {
            Module1.ahqd((MelsaRen.AlignmentEditObject*)___GetObject3DPointer());
            GC.KeepAlive(this);
        }

        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The try/finally lets the base disposal, which removes the base class handlers, run
            // even if removing these handlers throws. The handlers are removed whether or not
            // disposing is true.
            try
            {
                detach_viewer_events();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
