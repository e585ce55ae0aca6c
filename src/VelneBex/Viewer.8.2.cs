using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;

namespace VelneBex
{
    public partial class Viewer : UserControl, IDisposable, ISerializable, IDeserializationCallback
    {
        /// <summary>
        /// <para>
        /// With this holder object the viewer is forced to redraw while the holder lives.
        /// </para>
        /// <para>
        /// <para>EXAMPLE:</para>
        /// <para>
        /// using (AlwaysForceRedrawHolder holder = new AlwaysForceRedrawHolder(viewer, true))<br />
        /// {<br />
        /// &#160;&#160; // the viewer redraws on every change here.<br />
        /// }<br />
        /// </para>
        /// </para>
        /// </summary>
        public partial class AlwaysForceRedrawHolder : IDisposable
        {
            /// <summary>
            /// Increments the force redraw counter of the viewer until this object is disposed.
            /// </summary>
            /// <param name="viewer"></param>
            /// <param name="enforceDrawNow">if true, the viewer draws immediately.</param>
            public AlwaysForceRedrawHolder(Viewer viewer, [MarshalAs(UnmanagedType.U1)] bool enforceDrawNow)
            {
                // A null viewer makes the holder inert, and its release does nothing.
                if (viewer != null)
                {
                    // A weak reference, so the holder does not keep the viewer alive. If the
                    // viewer is collected first, the release skips the decrement.
                    m_viewerRef = new WeakReference(viewer);
                    viewer.m_AlwaysForceRedraw.Increment();
                    if (enforceDrawNow)
                    {
                        viewer.EnforceDrawNow();
                    }
                }
                GC.KeepAlive(this);
            }

            void ReleaseHold()
            {
                ReleaseForceRedraw();
            }

            void ReleaseForceRedraw()
            {
                // Clearing the reference before use makes a second Dispose a no-op, so the counter
                // is decremented only once per holder.
                WeakReference temporary = m_viewerRef;
                m_viewerRef = null;
                if (temporary != null)
                {
                    Viewer viewer = ((temporary.Target as Viewer));
                    if (viewer != null)
                    {
                        viewer.m_AlwaysForceRedraw.Decrement();
                        // The counter is clamped at zero, so unbalanced releases cannot leave it
                        // negative.
                        if (viewer.m_AlwaysForceRedraw.Value < 0)
                        {
                            viewer.m_AlwaysForceRedraw.Value = 0;
                        }
                    }
                }
                GC.KeepAlive(this);
            }

            /// <summary>Dispose</summary>
            protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                // Both branches release the same way. The hold is dropped whether or not disposal
                // came from Dispose().
                if (disposing)
                {
                    ReleaseForceRedraw();
                    return;
                }
                ReleaseForceRedraw();
            }

            /// <summary>Dispose</summary>
            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
                GC.KeepAlive(this);
            }
        }


        /// <summary>
        /// <para>
        /// With this locker object you can temporarily disable context menus and, optionally, the expert button while scope lives.
        /// </para>
        /// <para>
        /// This can be useful when you make users wait for something to happen, and do not want them to double click or spam the application with weird requests in meantime.
        /// </para>
        /// <para>
        /// <para>EXAMPLE:</para>
        /// <para>
        /// using (ContextMenusDisabledLock locker = new ContextMenusDisabledLock(viewer, true))<br />
        /// {<br />
        /// &#160;&#160; // context menus are disabled here, the expert button remains enabled.<br />
        /// }<br />
        /// // context menus are enabled again at this point.<br />
        /// </para>
        /// <para>
        /// using (ContextMenusDisabledLock locker = new ContextMenusDisabledLock(viewer, false))<br />
        /// {<br />
        /// &#160;&#160; // context menus and the expert button are disabled here.<br />
        /// }<br />
        /// // both are enabled again at this point.<br />
        /// </para>
        /// </para>
        /// </summary>
        public class ContextMenusDisabledLock : IDisposable
        {
            private WeakReference m_viewerRef;

            private bool _keepExpertButtonEnabled;

            /// <summary>
            /// The lock is held as long as this object lives.
            /// </summary>
            /// <param name="viewer"></param>
            /// <param name="keepExpertButtonEnabled">
            /// <para>
            /// this parameter decides whether to keep expert button enabled, or to disable it as well.
            /// </para>
            /// <para>
            /// you can specifiy this parameter with different values concurrently in more than one locker objects.
            /// the expert button stays disabled as long as any lock requested to disable it.
            /// </para>
            /// </param>
            public ContextMenusDisabledLock(Viewer viewer, [MarshalAs(UnmanagedType.U1)] bool keepExpertButtonEnabled)
            {
                // Starts as true, so a lock built with a null viewer never touches the expert
                // button counter on release.
                _keepExpertButtonEnabled = true;
                if (viewer != null)
                {
                    m_viewerRef = new WeakReference(viewer);
                    // Every lock counts toward disabled context menus. Only locks with
                    // keepExpertButtonEnabled false also count toward the expert button, so it
                    // stays disabled while any such lock lives.
                    viewer.m_ContextMenusDisabled.Increment();
                    if (!keepExpertButtonEnabled)
                    {
                        viewer.m_ContextMenusDisabled_ExpertWizardButtonDisabled.Increment();
                    }
                    // Stored so release decrements exactly the counters this lock incremented.
                    _keepExpertButtonEnabled = keepExpertButtonEnabled;
                    // Called after both counters change, so listeners see the final state.
                    viewer.updatedContextMenusDisabled();
                }
                GC.KeepAlive(this);
            }

            /// <summary>
            /// <para>
            /// see explanation at other constructor overload.
            /// <see cref="ContextMenusDisabledLock(Viewer, bool)" />
            /// </para>
            /// </summary>
            /// <param name="viewer"></param>
            public ContextMenusDisabledLock(Viewer viewer) : this(viewer, true)
            {
            }

            void ReleaseMenusDisabled()
            {
                ReleaseMenusDisabledState();
            }

            void ReleaseMenusDisabledState()
            {
                // Clearing the reference before use makes repeated release calls do nothing after
                // the first.
                WeakReference temporary = m_viewerRef;
                m_viewerRef = null;
                if (temporary != null)
                {
                    Viewer viewer = ((temporary.Target as Viewer));
                    if (viewer != null)
                    {
                        viewer.m_ContextMenusDisabled.Decrement();
                        if (viewer.m_ContextMenusDisabled.Value < 0)
                        {
                            viewer.m_ContextMenusDisabled.Value = 0;
                        }
                        if (!_keepExpertButtonEnabled)
                        {
                            viewer.m_ContextMenusDisabled_ExpertWizardButtonDisabled.Decrement();
                        }
                        // This clamp runs even when this lock did not touch the expert counter, so
                        // the value never stays negative.
                        if (viewer.m_ContextMenusDisabled_ExpertWizardButtonDisabled.Value < 0)
                        {
                            viewer.m_ContextMenusDisabled_ExpertWizardButtonDisabled.Value = 0;
                        }
                        // Notified after both counters are settled.
                        viewer.updatedContextMenusDisabled();
                    }
                }
                GC.KeepAlive(this);
            }

            /// <summary>Dispose</summary>
            protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    ReleaseMenusDisabledState();
                    return;
                }
                ReleaseMenusDisabledState();
            }

            /// <summary>Dispose</summary>
            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
                GC.KeepAlive(this);
            }
        }


        /// <summary>
        /// With this locker object you can temporarily suppress drawing of the viewer.
        /// </summary>
        public partial class SuppressDrawLock : IDisposable
        {
            /// <summary>
            /// if true, the viewer is forced to draw when this lock is disposed.
            /// </summary>
            public bool EnforceDrawNowOnDispose;

            private IntPtr m_acquiredNativeDrawLock;

            private WeakReference m_viewerRef;

            void ReleaseDrawLock()
            {
                ReleaseDrawLockState();
            }

            /// <summary>Dispose</summary>
            protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    ReleaseDrawLockState();
                    return;
                }
                ReleaseDrawLockState();
            }

            /// <summary>Dispose</summary>
            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// <para>
        /// With this locker object you can temporarily suppress user input on the viewer.
        /// </para>
        /// <para>
        /// <para>EXAMPLE:</para>
        /// <para>
        /// using (SuppressUserInputLock locker = new SuppressUserInputLock(viewer))<br />
        /// {<br />
        /// &#160;&#160; // user input is suppressed here.<br />
        /// }<br />
        /// // user input is accepted again at this point.<br />
        /// </para>
        /// </para>
        /// </summary>
        public class SuppressUserInputLock : IDisposable
        {
            private WeakReference m_viewerRef;

            /// <summary>
            /// The lock is held as long as this object lives.
            /// </summary>
            /// <param name="viewer"></param>
            public unsafe SuppressUserInputLock(Viewer viewer)
            {
                if (viewer != null)
                {
                    m_viewerRef = new WeakReference(viewer);
                    // Without a native viewer nothing is incremented. The reference is dropped so
                    // release will not decrement either.
                    MelsaRen.Viewer* thisp = viewer.getViewerNative();
                    if (thisp != null)
                    {
                        NativeViewerMethods.IncrementSuppressUserInput(thisp);
                    }
                    else
                    {
                        m_viewerRef = null;
                    }
                    // Called even when no native increment happened.
                    viewer.updatedContextMenusDisabled();
                }
                GC.KeepAlive(this);
            }

            void ReleaseInputLock()
            {
                ReleaseInputSuppression();
            }

            unsafe void ReleaseInputSuppression()
            {
                WeakReference temporary = m_viewerRef;
                m_viewerRef = null;
                if (temporary != null)
                {
                    Viewer viewer = ((temporary.Target as Viewer));
                    if (viewer != null)
                    {
                        // The native viewer is fetched again at release. If it is gone by then, no
                        // decrement happens.
                        MelsaRen.Viewer* viewer_pn = viewer.getViewerNative();
                        if (viewer_pn != null)
                        {
                            NativeViewerMethods.DecrementSuppressUserInput(viewer_pn);
                        }
                        viewer.updatedContextMenusDisabled();
                        GC.KeepAlive(this);
                    }
                }
            }

            /// <summary>Dispose</summary>
            protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    ReleaseInputSuppression();
                    return;
                }
                ReleaseInputSuppression();
            }

            /// <summary>Dispose</summary>
            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// <para>
        /// With this locker object you can temporarily disable user zooming in the cut viewer.
        /// </para>
        /// </summary>
        public class SuppressUserZoomLock : ViewerLockBase
        {
            public SuppressUserZoomLock(Viewer viewer) : base(viewer)
            {
            }

            public override unsafe void IncrementLock(Viewer viewer)
            {
                // A null native viewer skips the increment.
                MelsaRen.Viewer* thisp = viewer.getViewerNative();
                if (thisp == null)
                {
                    GC.KeepAlive(this);
                    return;
                }
                NativeViewerMethods.IncrementSuppressUserZoom(thisp);
                GC.KeepAlive(this);
            }

            public override unsafe void DecrementLock(Viewer viewer)
            {
                // A null native viewer skips the decrement, even if the matching increment
                // happened earlier.
                MelsaRen.Viewer* thisp = viewer.getViewerNative();
                if (thisp == null)
                {
                    GC.KeepAlive(this);
                    return;
                }
                NativeViewerMethods.DecrementSuppressUserZoom(thisp);
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// With this locker object you can temporarily disable the animation player.
        /// </summary>
        public class AnimateDisabledLock : ViewerLockBase
        {
            public AnimateDisabledLock(Viewer viewer) : base(viewer)
            {
            }

            public override void IncrementLock(Viewer viewer)
            {
                // A plain counter with no clamp. It is balanced only by a matching DecrementLock.
                viewer.m_animateDisableLockCount = (viewer.m_animateDisableLockCount + 1);
            }

            public override void DecrementLock(Viewer viewer)
            {
                viewer.m_animateDisableLockCount = (viewer.m_animateDisableLockCount - 1);
            }
        }


        /// <summary>
        /// With this locker object you can temporarily disable polygon selection features of the viewer.
        /// </summary>
        public class PolygonSelectionDisabledLock : ViewerLockBase
        {
            public PolygonSelectionDisabledLock(Viewer viewer) : base(viewer)
            {
            }

            public override void IncrementLock(Viewer viewer)
            {
                // Pairs with the decrement below through the same counter.
                viewer.m_polygonSelectionDisabled.Increment();
                GC.KeepAlive(this);
            }

            public override void DecrementLock(Viewer viewer)
            {
                viewer.m_polygonSelectionDisabled.Decrement();
                GC.KeepAlive(this);
            }
        }


        /// <summary>
        /// <see cref="LockMapIDToViewerObject(Viewer, int)"/>
        /// </summary>
        public class LockMapIDToViewerObject : ViewerLockBase
        {
            private int m_timeout;

            private bool m_taken;

            /// <summary>
            /// <param name="viewer">valid viewer where the locker shall be set</param>
            /// <param name="timeout">amount of milliseconds to wait for the lock. -1 is infinity (recommended), any other value might cause to exit with false taken occasionally because timeout elapsed.</param>
            /// <see cref="Monitor.TryEnter(object, int, ref bool)" />
            /// <seealso cref="Viewer.m_Map_ID_TO_ViewerObject"/>
            /// </summary>
            public LockMapIDToViewerObject(Viewer viewer, int timeout) : base(viewer)
            {
                // Passed to Monitor.TryEnter. A timeout of -1 waits without limit, while other
                // values can return without the lock.
                m_timeout = timeout;
                m_taken = false;
            }

            /// <summary>
            /// <param name="viewer">valid viewer where the locker shall be set</param>
            /// would wait forever when lock is not aquireable for some reason.
            /// <see cref="Monitor.Enter(object, ref bool)" />
            /// <seealso cref="Viewer.m_Map_ID_TO_ViewerObject"/>
            /// </summary>
            public LockMapIDToViewerObject(Viewer viewer) : base(viewer)
            {
                m_timeout = -1;
                m_taken = false;
            }

            public override void IncrementLock(Viewer viewer)
            {
                // Monitor sets m_taken only when the lock is acquired. LockTaken reports it, and
                // DecrementLock reads it.
                Monitor.TryEnter(viewer.m_Map_ID_TO_ViewerObject, m_timeout, ref m_taken);
                GC.KeepAlive(this);
            }

            public override void DecrementLock(Viewer viewer)
            {
                // Exit runs only when the lock was taken, so a timed-out attempt never exits a
                // monitor this thread does not own.
                if (m_taken)
                {
                    Monitor.Exit(viewer.m_Map_ID_TO_ViewerObject);
                }
                GC.KeepAlive(this);
            }

            /// <summary>
            /// <para>
            /// if Monitor lock could be aquired and was taken within the timeout, function returns true.
            /// </para>
            /// <para>
            /// otherwise function returns false
            /// </para>
            /// </summary>
            public bool LockTaken
            {
                [return: MarshalAs(UnmanagedType.U1)]
                get
                {
                    return m_taken;
                }
            }
        }

        /// <summary>
        /// Cut View Overlay properties specifying where its displayed, which objects it shows, and how it is translated.
        /// </summary>
        public struct CutViewOverlayWindowProperties
        {
            /// <summary>If false the cut view overlay window is hidden.</summary>
            public bool enabled;

            public bool translateCutBoxToMouse;

            /// <summary>
            /// An int rather than a bool.
            /// </summary>
            public int transformPlaneByMouse;

            public Vec3 useMouseNormalWithThisAxisToDetermineCutPlane;

            public Vec3 useMouseNormalWithThisCenter;

            public Vec3 useThisTangentialAxis;

            /// <summary>
            /// <para>pixel specification of desired outline thickness of box overlay on the viewer</para>
            /// </summary>
            public int cutLinePixels;

            /// <summary>
            /// plane which should get cut in world coordinates
            /// </summary>
            public CPlane cutPlane;

            public OBox3 cutBoxWorld;

            /// <summary>position of the cut box in the screen coordinate system of the viewer.</summary>
            public Vec3 screenPos;

            /// <summary>size of the cut box in the screen coordinate system of the viewer.</summary>
            public Vec3 sizeScreen;

            /// <summary>If true the cut box screen position (<see cref = "screenPos" />) should be taken relative to the world object position</summary>
            public bool screenPosRelativeToWorld;

            /// <summary>The IDs of the objects for which the overlay window should appear.</summary>
            public List<int> restrictToTheseObjectIDs;

            /// <summary>The background color of the cut view overlay window.</summary>
            public Color backColor;

            /// <summary>The icon color of the cut view overlay window.</summary>
            public Color arrowColor;
        }

        /// <summary>
        /// Called when adding an object has finished.
        /// </summary>
        /// <param name="obj">the added <see cref = "ViewerObject"/>.</param>
        public delegate void OnAddObjectFinishedDelegate(ViewerObject obj);

        /// <summary>
        /// Called by the animation player once per frame.
        /// </summary>
        /// <param name="time">time at which this delegate is called</param>
        public delegate void OnAnimationPlayerFrameDelegate(ulong time);

        /// <summary>
        /// Called when removing an object has finished.
        /// </summary>
        /// <param name="obj">the removed <see cref = "ViewerObject"/>.</param>
        public delegate void OnRemoveObjectFinishedDelegate(ViewerObject obj);

        /// <summary>
        /// Called when the rotation center was set by a simulated mouse wheel.
        /// </summary>
        /// <param name="v">argument</param>
        public delegate void OnSetRotationCenterBySimulatedMouseWheelDelegate(Viewer v);

        /// <summary>
        /// Event handler for ContextMenusDisabled changes.
        /// </summary>
        /// <param name="disabled"></param>
        public delegate void OnUpdatedContextMenusDisabledDelegate([MarshalAs(UnmanagedType.U1)] bool disabled);
    }
}
