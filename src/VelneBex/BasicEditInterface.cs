using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace VelneBex
{
    [Serializable]
    [IgnoreTypeInSerialization]
    public partial class BasicEditInterface : ViewerObject
    {
        /// <summary>
        /// Signature shared by every edit, delete, focus and bounding sphere event; the sender is
        /// the edit interface raising it.
        /// </summary>
        public delegate void EditActionEventHandler(BasicEditInterface sender);

        /// <summary>
        /// Not serialized, so subscribers are never carried into a serialized copy and must
        /// subscribe again after deserialization.
        /// </summary>
        [NonSerialized]
        private EditActionEventHandler editActionStep;
        public event EditActionEventHandler EditActionStepEvent
        {
            // Synchronized locks the instance, so concurrent add and remove calls cannot lose a
            // subscriber while the combined delegate is rebuilt.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                editActionStep = (EditActionEventHandler)Delegate.Combine(editActionStep, value);
                // Keeps this object reachable until the delegate field has been written.
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                editActionStep = (EditActionEventHandler)Delegate.Remove(editActionStep, value);
                GC.KeepAlive(this);
            }
        }

        protected void raise_EditActionStepEvent(BasicEditInterface sender)
        {
            // Copying to a local before the null check means a remove on another thread between
            // check and call cannot cause a null invocation.
            EditActionEventHandler handler = editActionStep;
            if (handler != null)
            {
                handler(sender);
            }
        }

        [NonSerialized]
        private EditActionEventHandler editActionStart;
        public event EditActionEventHandler EditActionStartEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                editActionStart = (EditActionEventHandler)Delegate.Combine(editActionStart, value);
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                editActionStart = (EditActionEventHandler)Delegate.Remove(editActionStart, value);
                GC.KeepAlive(this);
            }
        }

        protected void raise_EditActionStartEvent(BasicEditInterface sender)
        {
            EditActionEventHandler handler = editActionStart;
            if (handler != null)
            {
                handler(sender);
            }
        }

        [NonSerialized]
        private EditActionEventHandler editActionFinished;
        public event EditActionEventHandler EditActionFinishedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                editActionFinished = (EditActionEventHandler)Delegate.Combine(editActionFinished, value);
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                editActionFinished = (EditActionEventHandler)Delegate.Remove(editActionFinished, value);
                GC.KeepAlive(this);
            }
        }

        protected void raise_EditActionFinishedEvent(BasicEditInterface sender)
        {
            EditActionEventHandler handler = editActionFinished;
            if (handler != null)
            {
                handler(sender);
            }
        }

        [NonSerialized]
        private EditActionEventHandler deleteAction;
        public event EditActionEventHandler DeleteActionEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                deleteAction = (EditActionEventHandler)Delegate.Combine(deleteAction, value);
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                deleteAction = (EditActionEventHandler)Delegate.Remove(deleteAction, value);
                GC.KeepAlive(this);
            }
        }

        protected void raise_DeleteActionEvent(BasicEditInterface sender)
        {
            EditActionEventHandler handler = deleteAction;
            if (handler != null)
            {
                handler(sender);
            }
        }

        // @brief Event if a clickable object the mouse is 'hovering' over changes, not used for putting scans in and out (cross)
        [NonSerialized]
        private EditActionEventHandler focusedTagChanged;
        /// <summary>
        /// Raised only through raise_FocusedTagChanged; subscribing here gets nothing while no
        /// caller invokes it.
        /// </summary>
        public event EditActionEventHandler FocusedTagChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                focusedTagChanged = (EditActionEventHandler)Delegate.Combine(focusedTagChanged, value);
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                focusedTagChanged = (EditActionEventHandler)Delegate.Remove(focusedTagChanged, value);
                GC.KeepAlive(this);
            }
        }

        protected void raise_FocusedTagChanged(BasicEditInterface sender)
        {
            EditActionEventHandler handler = focusedTagChanged;
            if (handler != null)
            {
                handler(sender);
            }
        }


        int focused_tag1;
        int focused_tag2;
        ObjectPartInfo opi_last_click;
        /// <summary>
        /// Null means the real ray hit decides; true or false overrides it for the duration of a
        /// call.
        /// </summary>
        bool? force_ray_hits; // When non-null, used to calculate the return value of virtual function HandleMouseDown, instead of ray hit

        /// <summary>
        /// True from a mouse press that began an edit until the button is released (or the viewer
        /// loses focus, or Escape is released).
        /// </summary>
        bool m_Dragging;

        /// <summary>
        /// Takes pObject (the native edit object) as this object's native object, adds the object
        /// to the viewer and listens to the viewer's mouse, key and camera events.
        /// </summary>
        protected unsafe BasicEditInterface(Viewer viewer, MelsaRen.Object3D* pObject)
            : base(viewer, pObject, true)
        {
            focused_tag1 = -1;
            focused_tag2 = -1;
            attach_viewer_events();
        }

        private void attach_viewer_events()
        {
            Viewer.MouseMove += new MouseEventHandler(handle_mouse_move_event);
            Viewer.MouseUp += new MouseEventHandler(handle_mouse_button_up_event);
            Viewer.MouseDoubleClick += new MouseEventHandler(handle_mouse_double_click_event);
            Viewer.LostFocus += new EventHandler(handle_lost_focus_event);

            Viewer.OnMouseDownObject += new OnMouseDownObjectEvent(handle_mouse_button_down_event);
            Viewer.OnMouseEnterObject += new OnMouseEnterObjectEvent(handle_mouse_enter_event);
            Viewer.OnMouseLeaveObject += new OnMouseLeaveObjectEvent(handle_mouse_leave_event);
            Viewer.OnMouseMoveOverObject += new OnMouseMoveOverObjectEvent(handle_mouse_move_over_event);
            Viewer.OnViewerKeyDown += new KeyEventHandler(handle_key_down_event);
            Viewer.OnViewerKeyUp += new KeyEventHandler(handle_key_up_event);
            Viewer.OnViewerCameraChangedByUserInput += new OnViewerCameraChangedByUserInputEvent(handle_camera_changed_event);
            GC.KeepAlive(this);
        }

        private bool GetDragging()
        {
            return m_Dragging;
        }

        /// <summary>
        /// Whether a press starts an edit: by default a left press that hits this object.
        /// rayHits is the hit test, or force_ray_hits when that is set.
        /// </summary>
        protected virtual bool HandleMouseDown(ViewerMouseEventArgs args, bool rayHits)
        {
            return rayHits && args.MouseEventArgs != null && args.MouseEventArgs.Button == MouseButtons.Left;
        }

        /// <summary>
        /// The tags of the element of this object drawn on top under the mouse: the hit vertex and
        /// the part's tag (-1 when it has none); (-1, -1) when the mouse leaves or is over another
        /// object.
        /// </summary>
        private (int, int) handle_zdraw_top(ViewerMouseEventArgs args, bool leaving)
        {
            ObjectPartInfo info = args.ObjectPartInfo;
            if (leaving || info == null || !ReferenceEquals(info.ViewerObject, this))
            {
                return (-1, -1);
            }
            return (info.VertexID, (info.Tag is int tag) ? tag : -1);
        }

        /// <summary>
        /// Keeps the focused element's tags; a change raises FocusedTagChanged.
        /// </summary>
        private void update_focused_element((int, int) tags)
        {
            if (tags.Item1 != focused_tag1 || tags.Item2 != focused_tag2)
            {
                focused_tag1 = tags.Item1;
                focused_tag2 = tags.Item2;
                raise_FocusedTagChanged(this);
            }
        }

        private void handle_mouse_button_down_event(ViewerMouseEventArgs args)
        {
            if (args == null || args.IgnoreFurtherEvents)
            {
                return;
            }
            bool rayHits = force_ray_hits ?? (args.ObjectPartInfo != null && ReferenceEquals(args.ObjectPartInfo.ViewerObject, this));
            if (HandleMouseDown(args, rayHits))
            {
                opi_last_click = args.ObjectPartInfo;
                m_Dragging = true;
                HandleDragStart(args.ObjectPartInfo);
                // The press belongs to this edit; objects behind it do not react.
                args.IgnoreFurtherEvents = true;
                raise_EditActionStartEvent(this);
            }
        }

        /// <summary>
        /// Each move during a drag is one edit step: the grabbed element follows the mouse, then
        /// the step is raised. e is null when a camera change replays the move.
        /// </summary>
        private void handle_mouse_move_event(object sender, MouseEventArgs e)
        {
            if (m_Dragging)
            {
                HandleDragStep();
                raise_EditActionStepEvent(this);
            }
        }

        /// <summary>
        /// A press began a drag of part (null when the press was forced over nothing): the native
        /// edit object keeps what its steps need.
        /// </summary>
        protected virtual void HandleDragStart(ObjectPartInfo part)
        {
        }

        /// <summary>
        /// One drag step: the native edit object moves what was grabbed to follow the viewer's
        /// mouse.
        /// </summary>
        protected virtual void HandleDragStep()
        {
        }

        private void end_dragging()
        {
            if (m_Dragging)
            {
                m_Dragging = false;
                raise_EditActionFinishedEvent(this);
            }
        }

        private void handle_mouse_button_up_event(object sender, MouseEventArgs e)
        {
            end_dragging();
        }

        private void handle_lost_focus_event(object sender, EventArgs e)
        {
            end_dragging();
        }

        /// <summary>
        /// A double click on a focused element of this object asks for its deletion.
        /// </summary>
        private void handle_mouse_double_click_event(object sender, MouseEventArgs e)
        {
            if (focused_tag1 >= 0)
            {
                raise_DeleteActionEvent(this);
            }
        }

        /// <summary>
        /// Delete on a focused element asks for its deletion.
        /// </summary>
        private void handle_key_down_event(object sender, KeyEventArgs e)
        {
            if (e != null && e.KeyCode == Keys.Delete && focused_tag1 >= 0)
            {
                raise_DeleteActionEvent(this);
            }
        }

        /// <summary>
        /// Releasing Escape ends a running drag.
        /// </summary>
        private void handle_key_up_event(object sender, KeyEventArgs e)
        {
            if (e != null && e.KeyCode == Keys.Escape)
            {
                end_dragging();
            }
        }

        /// <summary>
        /// Only managed cleanup here is unsubscribing from the viewer.
        /// </summary>
        private void release_managed_resources()
        {
            detach_viewer_events();
        }

        private void detach_viewer_events()
        {
            if (Viewer != null)
            {
                // Removing with a freshly built delegate works because delegate equality compares
                // target and method, not instance.
                Viewer.MouseMove -= new MouseEventHandler(handle_mouse_move_event);
                Viewer.MouseUp -= new MouseEventHandler(handle_mouse_button_up_event);
                Viewer.MouseDoubleClick -= new MouseEventHandler(handle_mouse_double_click_event);
                Viewer.LostFocus -= new EventHandler(handle_lost_focus_event);

                Viewer.OnMouseDownObject -= new OnMouseDownObjectEvent(handle_mouse_button_down_event);
                Viewer.OnMouseEnterObject -= new OnMouseEnterObjectEvent(handle_mouse_enter_event);
                Viewer.OnMouseLeaveObject -= new OnMouseLeaveObjectEvent(handle_mouse_leave_event);
                Viewer.OnMouseMoveOverObject -= new OnMouseMoveOverObjectEvent(handle_mouse_move_over_event);
                Viewer.OnViewerKeyDown -= new KeyEventHandler(handle_key_down_event);
                Viewer.OnViewerKeyUp -= new KeyEventHandler(handle_key_up_event);
                Viewer.OnViewerCameraChangedByUserInput -= new OnViewerCameraChangedByUserInputEvent(handle_camera_changed_event);
                // Keeps this object alive until all unsubscriptions have completed.
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Returns true if the user is currently moving an arrow, a special object or rotating/translating with mouse
        /// </summary>
        public virtual bool IsDraggingRunning
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return GetDragging();
            }
        }

        /// <summary>
        /// Forces the edit interface to move to dragging state as if any of the manipuation handles are active.
        /// The forcing happens by calling the ViewerMouseEventArgs argument mouse down even function,
        /// so the forcing works in the same way as the regular handling of the mouse down event in C++
        /// </summary>
        /// <param name="args">Mouse down event arguments</param>
        public virtual unsafe void ForceBeginDragging(ViewerMouseEventArgs args)
        {
            // Without a native object there is nothing to drag, so the call does nothing.
            if (___GetObject3DPointer() != null)
            {
                // Restoring the previous value rather than null keeps any outer forced state
                // intact when this call is nested.
                bool? save_bool = force_ray_hits;
                force_ray_hits = true;
                handle_mouse_button_down_event(args);
                force_ray_hits = save_bool;
            }
        }

        /// <summary>
        /// Empty override: a change of the native reference raises nothing on this type.
        /// </summary>
        public override void InvokeOnObject3DReferenceChanged()
        {
        }

        protected virtual void CameraChanged(Viewer viewer)
        {
        }

        private void handle_camera_changed_event(Viewer viewer)
        {
            // A camera change moves the scene under a still cursor, so a mouse move with null
            // arguments is replayed before subclasses react in CameraChanged.
            handle_mouse_move_event(this, null);
            CameraChanged(viewer);
        }

        private void handle_mouse_enter_event(ViewerMouseEventArgs args)
        {
            // Events flagged IgnoreFurtherEvents were claimed by an earlier handler and leave the
            // focused element unchanged.
            if (args != null && !args.IgnoreFurtherEvents)
            {
                update_focused_element(handle_zdraw_top(args, false));
            }
        }

        private void handle_mouse_leave_event(ViewerMouseEventArgs args)
        {
            if (args != null && !args.IgnoreFurtherEvents)
            {
                // Leave passes true to handle_zdraw_top, while enter and move pass false.
                update_focused_element(handle_zdraw_top(args, true));
            }
        }

        private void handle_mouse_move_over_event(ViewerMouseEventArgs args)
        {
            if (args != null && !args.IgnoreFurtherEvents)
            {
                update_focused_element(handle_zdraw_top(args, false));
            }
        }

        /// <summary>
        /// Both paths detach viewer events, so the finalizer path also unsubscribes; base.Dispose
        /// runs in finally even if detaching throws.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    release_managed_resources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    detach_viewer_events();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
