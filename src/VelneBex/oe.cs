/*
 * Wraps a natively allocated supervisor that tracks progress on two levels (main and sub steps)
 * and a cancellation flag. It also provides scoped step labels that are set while a disposable
 * object lives and restored when the last nested scope on that level ends. AsyncOperationWatchDog
 * owns the native pointer. Every progress and cancellation member copies the pointer into a local
 * and does nothing, or returns zero or false, once it is null. AsyncOperationWatchDogLock ties a
 * scope to its watchdog through a weak reference, taking a claim when it is constructed and
 * releasing it at most once on Dispose. TemporarySetLabel implements that claim with per-level
 * counters and saved labels kept on the parent, and ViewerMouseEventArgs is a separate mouse event
 * payload that carries a picked object part and a one-way ignore flag.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace VelneBex
{
    /// <summary>
    /// Base for scopes that hold a counted claim on a watchdog; derived classes decide what taking
    /// and releasing the claim does to the parent.
    /// </summary>
    public abstract unsafe class AsyncOperationWatchDogLock : IDisposable
    {
        /// <summary>
        /// Weak, so an outstanding scope does not keep the watchdog alive; if the watchdog has
        /// already been collected when the scope is disposed, the release is skipped.
        /// </summary>
        private WeakReference m_parentRef;
        public abstract void IncrementLock(AsyncOperationWatchDog parent);
        public abstract void DecrementLock(AsyncOperationWatchDog parent);

        /// <summary>
        /// Swaps the reference out before using it, so a second Dispose finds null and
        /// DecrementLock runs at most once per scope.
        /// </summary>
        private void ReleaseParentLock()
        {
            AsyncOperationWatchDog watchDog;
            WeakReference weakReference = this.m_parentRef;
            this.m_parentRef = (WeakReference) null;
            if (weakReference == null)
                return;
            watchDog = weakReference.Target as AsyncOperationWatchDog;
            if (watchDog == null)
                return;
            this.DecrementLock(watchDog);
        }

        /// <summary>
        /// The disposing flag is not consulted; both paths release the parent claim.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            this.ReleaseParentLock();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize((object) this);
            GC.KeepAlive((object) this);
        }

        /// <summary>
        /// A null parent leaves the scope inert: nothing is recorded and Dispose does nothing.
        /// IncrementLock here is a virtual call that runs the derived override before the derived
        /// constructor body, so fields that body assigns are still null at this point.
        /// </summary>
        public AsyncOperationWatchDogLock(AsyncOperationWatchDog parent)
        {
            if (parent == null)
                return;
            this.m_parentRef = new WeakReference((object) parent);
            this.IncrementLock(parent);
        }
    }

    public unsafe partial class AsyncOperationWatchDog : IDisposable
    {
        private EventHandler stepChangedHandler;
        /// <summary>
        /// Disposed and cleared in ReleaseNative when set.
        /// </summary>
        private CancellationTokenSource myCancellationTokenSource;
        /// <summary>
        /// Native supervisor created in the constructor; null after release, or if the allocation
        /// returned null.
        /// </summary>
        private solveren.threading.Supervisor* m_pNative;
        private string _MainStepLabel;
        private string _SubStepLabel;
        /// <summary>
        /// Label saved by the first scope on a level and restored when that level's count drops
        /// back to zero; a non-null value is what marks a level as already claimed by an outer
        /// scope.
        /// </summary>
        private string _MainStepLabelBackup;
        private string _SubStepLabelBackup;
        private int _changedLabelCount;
        /// <summary>
        /// Number of live TemporarySetLabel claims on the main level, changed only through
        /// Interlocked.
        /// </summary>
        private int _changedLabelCountMain;
        private int _changedLabelCountSub;

        public AsyncOperationWatchDog()
        {
            this._MainStepLabel = "";
            this._SubStepLabel = "";
            this._MainStepLabelBackup = (string) null;
            this._SubStepLabelBackup = (string) null;
            this._changedLabelCount = 0;
            this._changedLabelCountMain = 0;
            this._changedLabelCountSub = 0;
            // Allocates 712 bytes of raw native memory, then constructs the supervisor in place.
            // If construction throws, flag stays false and the finally block frees the raw block,
            // and the exception still propagates. A null allocation leaves m_pNative null.
            solveren.threading.Supervisor* supervisorPtr = (solveren.threading.Supervisor*) NativeMethods.@new(712UL);
            bool flag = false;
            solveren.threading.Supervisor* supervisorPtr1;
            try
            {
                if (supervisorPtr != null)
                    supervisorPtr1 = NativeMethods.Supervisor_Construct(supervisorPtr);
                else
                    supervisorPtr1 = null;
                flag = true;
            }
            finally
            {
                if (!flag)
                    NativeMethods.delete((void*) supervisorPtr, 712UL /*0x02C8*/);
            }
            this.m_pNative = supervisorPtr1;
        }

        private void Destroy()
        {
            ReleaseNative();
        }

        private void ReleaseNative()
        {
            solveren.threading.Supervisor* supervisorPtr = this.m_pNative;
            this.m_pNative = (solveren.threading.Supervisor*) 0L;
            if (supervisorPtr != null)
            {
                NativeMethods.Supervisor_Destruct(supervisorPtr);
                NativeMethods.delete((void*) supervisorPtr, 712UL);
            }
            CancellationTokenSource tokenSource = this.myCancellationTokenSource;
            if (tokenSource != null)
                tokenSource.Dispose();
            this.myCancellationTokenSource = (CancellationTokenSource) null;
        }

        /// <summary>
        /// Both branches end in ReleaseNative.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                this.Destroy();
            else
                this.ReleaseNative();
        }

        /// <summary>
        /// Counts cross to native code as uint, so a negative int wraps; for example, -1 becomes
        /// 4294967295.
        /// </summary>
        public void ResetProgress(int MainStepCount, int SubStepCount)
        {
            solveren.threading.Supervisor* m_pNative = this.m_pNative;
            if (m_pNative != null)
            {
                NativeMethods.Supervisor_ResetProgress(m_pNative, (uint) MainStepCount, (uint) SubStepCount);
            }
            // KeepAlive keeps this object reachable until the native call returns, so it cannot be
            // treated as unreachable while its pointer is still in use.
            GC.KeepAlive((object) this);
        }

        /// <summary>
        /// Same as the two-argument overload with a sub-step count of zero.
        /// </summary>
        public void ResetProgress(int MainStepCount)
        {
            solveren.threading.Supervisor* m_pNative = this.m_pNative;
            if (m_pNative != null)
            {
                NativeMethods.Supervisor_ResetProgress(m_pNative, (uint) MainStepCount, 0U);
            }
            GC.KeepAlive((object) this);
        }

        /// <summary>
        /// Uses the native overload without arguments; the values it resets to are decided
        /// natively.
        /// </summary>
        public void ResetProgress()
        {
            solveren.threading.Supervisor* m_pNative = this.m_pNative;
            if (m_pNative != null)
            {
                NativeMethods.Supervisor_ResetProgress(m_pNative);
            }
            GC.KeepAlive((object) this);
        }

        /// <summary>
        /// Resets only the sub level; the main tracker is not touched.
        /// </summary>
        public void ResetSubProgress(int SubStepCount)
        {
            solveren.threading.Supervisor* m_pNative = this.m_pNative;
            if (m_pNative != null)
            {
                NativeMethods.Supervisor_ResetSubProgress(m_pNative, (uint) SubStepCount);
            }
            GC.KeepAlive((object) this);
        }

        public unsafe bool CancellationPending
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                solveren.threading.Supervisor* m_pNative = this.m_pNative;
                bool flag;
                if (m_pNative != null)
                {
                    // Reinterprets the supervisor pointer as a TimeoutCancellationTokenSource
                    // pointer and loads the cancel state atomically with relaxed ordering. The
                    // read cannot tear, but it gives no ordering with other memory written by the
                    // cancelling thread. After release the property reports false.
                    flag = NativeMethods.AtomicBool_Load(*(long*) NativeMethods.TimeoutCancellationTokenSource_GetCancelState((solveren.threading.TimeoutCancellationTokenSource*) m_pNative), std.memory_order.memory_order_relaxed);
                }
                else
                    flag = false;
                GC.KeepAlive((object) this);
                return flag;
            }
        }

        /// <summary>
        /// Each access fetches the main tracker from the supervisor again. Values cross as uint, so
        /// a stored count above int.MaxValue reads back negative; for example, 3000000000 reads as
        /// -1294967296. After release the getter returns 0 and the setter is ignored.
        /// </summary>
        public unsafe int ProgressMainStep
        {
            get
            {
                solveren.threading.Supervisor* m_pNative = this.m_pNative;
                if (m_pNative != null)
                {
                    int num = (int) NativeMethods.ProgressTracker_Progress((solveren.threading.IProgressTracker*) NativeMethods.Supervisor_GetMainProgress(m_pNative));
                    GC.KeepAlive((object) this);
                    return num;
                }
                GC.KeepAlive((object) this);
                return 0;
            }
            set
            {
                solveren.threading.Supervisor* m_pNative = this.m_pNative;
                if (m_pNative != null)
                {
                    NativeMethods.ProgressTracker_Progress((solveren.threading.IProgressTracker*) NativeMethods.Supervisor_GetMainProgress(m_pNative), (uint) value);
                }
                GC.KeepAlive((object) this);
            }
        }

        public unsafe int MainStepCount
        {
            get
            {
                solveren.threading.Supervisor* m_pNative = this.m_pNative;
                if (m_pNative != null)
                {
                    int num = (int) NativeMethods.ProgressTracker_StepCount((solveren.threading.IProgressTracker*) NativeMethods.Supervisor_GetMainProgress(m_pNative));
                    GC.KeepAlive((object) this);
                    return num;
                }
                GC.KeepAlive((object) this);
                return 0;
            }
            set
            {
                solveren.threading.Supervisor* m_pNative = this.m_pNative;
                if (m_pNative != null)
                {
                    NativeMethods.ProgressTracker_StepCount((solveren.threading.IProgressTracker*) NativeMethods.Supervisor_GetMainProgress(m_pNative), (uint) value);
                }
                GC.KeepAlive((object) this);
            }
        }

        /// <summary>
        /// Same pattern as the main-level properties, but against the sub tracker.
        /// </summary>
        public unsafe int ProgressSubStep
        {
            get
            {
                solveren.threading.Supervisor* m_pNative = this.m_pNative;
                if (m_pNative != null)
                {
                    int num = (int) NativeMethods.ProgressTracker_Progress((solveren.threading.IProgressTracker*) NativeMethods.Supervisor_GetSubProgress(m_pNative));
                    GC.KeepAlive((object) this);
                    return num;
                }
                GC.KeepAlive((object) this);
                return 0;
            }
            set
            {
                solveren.threading.Supervisor* m_pNative = this.m_pNative;
                if (m_pNative != null)
                {
                    NativeMethods.ProgressTracker_Progress((solveren.threading.IProgressTracker*) NativeMethods.Supervisor_GetSubProgress(m_pNative), (uint) value);
                }
                GC.KeepAlive((object) this);
            }
        }

        public unsafe int SubStepCount
        {
            get
            {
                solveren.threading.Supervisor* m_pNative = this.m_pNative;
                if (m_pNative != null)
                {
                    int num = (int) NativeMethods.ProgressTracker_StepCount((solveren.threading.IProgressTracker*) NativeMethods.Supervisor_GetSubProgress(m_pNative));
                    GC.KeepAlive((object) this);
                    return num;
                }
                GC.KeepAlive((object) this);
                return 0;
            }
            set
            {
                solveren.threading.Supervisor* m_pNative = this.m_pNative;
                if (m_pNative != null)
                {
                    NativeMethods.ProgressTracker_StepCount((solveren.threading.IProgressTracker*) NativeMethods.Supervisor_GetSubProgress(m_pNative), (uint) value);
                }
                GC.KeepAlive((object) this);
            }
        }

        public void ProgressSubStepDone()
        {
            solveren.threading.Supervisor* m_pNative = this.m_pNative;
            if (m_pNative != null)
            {
                // Marks one sub step done on the sub tracker; the main tracker is not touched.
                NativeMethods.ProgressTracker_StepDone((solveren.threading.IProgressTracker*) NativeMethods.Supervisor_GetSubProgress(m_pNative));
            }
            GC.KeepAlive((object) this);
        }

        public void ProgressMainStepDone()
        {
            solveren.threading.Supervisor* m_pNative = this.m_pNative;
            if (m_pNative != null)
            {
                NativeMethods.ProgressTracker_StepDone((solveren.threading.IProgressTracker*) NativeMethods.Supervisor_GetMainProgress(m_pNative));
            }
            GC.KeepAlive((object) this);
        }

        /// <summary>
        /// Ignored once the native supervisor has been released.
        /// </summary>
        public void SetMaximumExecutionTimeFromNowOn(
          uint milliSeconds)
        {
            solveren.threading.Supervisor* m_pNative = this.m_pNative;
            if (m_pNative == null)
                return;
            NativeMethods.Supervisor_SetMaximumExecutionTimeFromNowOn(m_pNative, milliSeconds);
        }

        /// <summary>
        /// The setter publishes through Interlocked.Exchange, while the getter is a plain read.
        /// Setting a label does not raise OnStepChanged; call NotifyStepChanged for that.
        /// </summary>
        public string MainStepLabel
        {
            get => this._MainStepLabel;
            set
            {
                Interlocked.Exchange<string>(ref this._MainStepLabel, value);
                GC.KeepAlive((object) this);
            }
        }

        public string SubStepLabel
        {
            get => this._SubStepLabel;
            set
            {
                Interlocked.Exchange<string>(ref this._SubStepLabel, value);
                GC.KeepAlive((object) this);
            }
        }

        /// <summary>
        /// The Synchronized add and remove accessors lock on this instance, so concurrent
        /// subscriptions cannot lose each other's handlers in the Combine or Remove
        /// read-modify-write.
        /// </summary>
        public event EventHandler OnStepChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)] add
            {
                this.stepChangedHandler = (EventHandler) Delegate.Combine((Delegate) this.stepChangedHandler, (Delegate) value);
                GC.KeepAlive((object) this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)] remove
            {
                this.stepChangedHandler = (EventHandler) Delegate.Remove((Delegate) this.stepChangedHandler, (Delegate) value);
                GC.KeepAlive((object) this);
            }
        }

        /// <summary>
        /// Copies the delegate to a local first, so a handler removed on another thread between the
        /// null check and the call cannot make the invocation hit null. The caller chooses the
        /// sender and args.
        /// </summary>
        protected void raise_OnStepChanged(object value0, EventArgs value1)
        {
            EventHandler eventHandler = this.stepChangedHandler;
            if (eventHandler == null)
                return;
            eventHandler(value0, value1);
        }

        /// <summary>
        /// Sends this instance as sender with a new EventArgs; with no subscribers nothing happens.
        /// </summary>
        public void NotifyStepChanged()
        {
            EventArgs eventArgs = new EventArgs();
            EventHandler eventHandler = this.stepChangedHandler;
            if (eventHandler == null)
                return;
            eventHandler((object) this, eventArgs);
        }

        /// <summary>
        /// Returns the raw pointer with no lifetime protection. It is null after Dispose or after a
        /// failed allocation, and a copy taken earlier points to freed memory once Dispose has run.
        /// </summary>
        public solveren.threading.Supervisor* getNative() => this.m_pNative;

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize((object) this);
            GC.KeepAlive((object) this);
        }

        /// <summary>
        /// Scope that sets the parent's main and/or sub label, meant to be disposed to restore it.
        /// A nested scope on a level that already has a backup only raises that level's count, so
        /// the outer label stays visible. Example: main "Load", outer scope "A" sets sub to "A"
        /// with backup "" and count 1. An inner scope "B" only raises the count to 2, leaving sub
        /// as "A". Disposing the inner scope lowers the count to 1, and disposing the outer one
        /// lowers it to 0 and restores "".
        /// </summary>
        public class TemporarySetLabel : AsyncOperationWatchDogLock
        {
            /// <summary>
            /// Set only by the one-label constructor. IncrementLock moves it to _changeMainLabel or
            /// _changeSubLabel and clears it.
            /// </summary>
            private string _changeMainOrSubLabel;
            private string _changeMainLabel;
            private string _changeSubLabel;

            /// <summary>
            /// The IncrementLock call made by the base constructor sees all label fields null and
            /// changes nothing; the call here, after the fields are set, applies the labels. Either
            /// label may be null to leave that level alone.
            /// </summary>
            public TemporarySetLabel(
                  AsyncOperationWatchDog parent,
                  string mainStep,
                  string subStep)
                : base(parent)
            {
                this._changeMainLabel = mainStep;
                this._changeSubLabel = subStep;
                if (parent != null)
                    this.IncrementLock(parent);
            }

            /// <summary>
            /// A null label leaves every label field null, so the scope changes nothing and Dispose
            /// restores nothing.
            /// </summary>
            public TemporarySetLabel(AsyncOperationWatchDog parent, string mainOrSubstep) : base(parent)
            {
                this._changeMainOrSubLabel = mainOrSubstep;
                if (parent != null)
                    this.IncrementLock(parent);
            }

            /// <summary>
            /// The label fields left non-null here are what DecrementLock uses to pick which counts
            /// to lower, so each count this method raises is lowered once on Dispose.
            /// </summary>
            public override void IncrementLock(AsyncOperationWatchDog parent)
            {
                if (this._changeMainOrSubLabel != null)
                {
                    // The single label becomes a sub label when the parent's main label is
                    // non-blank and differs from it; otherwise it becomes the main label. For
                    // example, main "Import" with label "Read" goes to sub, while main "" with
                    // "Read" goes to main.
                    if (!string.IsNullOrWhiteSpace(parent.MainStepLabel) && !parent.MainStepLabel.Equals(this._changeMainOrSubLabel))
                    {
                        this._changeSubLabel = this._changeMainOrSubLabel;
                        this._changeMainOrSubLabel = (string) null;
                        // An outer scope already saved the sub label, so this scope only adds to
                        // the count and the label shown stays the outer one.
                        if (parent._SubStepLabelBackup != null)
                        {
                            parent.SubStepLabel.Equals(this._changeSubLabel);
                            Interlocked.Increment(ref parent._changedLabelCountSub);
                            GC.KeepAlive((object) this);
                            return;
                        }
                        // Only the claim that moves the count from 0 to 1 saves the current label,
                        // so the backup holds the label from before any scope on this level.
                        if (Interlocked.Increment(ref parent._changedLabelCountSub) == 1)
                            parent._SubStepLabelBackup = parent._SubStepLabel;
                        parent.SubStepLabel = this._changeSubLabel;
                    }
                    else
                    {
                        // Reached only when the main label is blank or already equals this label,
                        // so setting it below replaces at most a blank label.
                        if (Interlocked.Increment(ref parent._changedLabelCountMain) == 1)
                            parent._MainStepLabelBackup = parent._MainStepLabel;
                        this._changeMainLabel = this._changeMainOrSubLabel;
                        this._changeMainOrSubLabel = (string) null;
                        parent.MainStepLabel = this._changeMainLabel;
                    }
                }
                else
                {
                    if (this._changeMainLabel != null)
                    {
                        // While an outer scope holds the main backup, only the main count is
                        // raised. The sub label of this scope is still handled below.
                        if (parent._MainStepLabelBackup != null)
                        {
                            parent.MainStepLabel.Equals(this._changeMainLabel);
                            Interlocked.Increment(ref parent._changedLabelCountMain);
                        }
                        else
                        {
                            if (Interlocked.Increment(ref parent._changedLabelCountMain) == 1)
                                parent._MainStepLabelBackup = parent._MainStepLabel;
                            parent.MainStepLabel = this._changeMainLabel;
                        }
                    }
                    // Same rule as the main level, applied to the sub label; the early return is
                    // the last step anyway.
                    if (this._changeSubLabel != null)
                    {
                        if (parent._SubStepLabelBackup != null)
                        {
                            parent.SubStepLabel.Equals(this._changeSubLabel);
                            Interlocked.Increment(ref parent._changedLabelCountSub);
                            GC.KeepAlive((object) this);
                            return;
                        }
                        if (Interlocked.Increment(ref parent._changedLabelCountSub) == 1)
                            parent._SubStepLabelBackup = parent._SubStepLabel;
                        parent.SubStepLabel = this._changeSubLabel;
                    }
                }
                GC.KeepAlive((object) this);
            }

            /// <summary>
            /// Lowers the count of each level this scope recorded a label for. The decrement that
            /// reaches zero restores the saved label through the setter and clears the backup, so
            /// the next scope on that level saves afresh.
            /// </summary>
            public override void DecrementLock(AsyncOperationWatchDog parent)
            {
                if (this._changeMainLabel != null && Interlocked.Decrement(ref parent._changedLabelCountMain) == 0)
                {
                    parent.MainStepLabel = parent._MainStepLabelBackup;
                    parent._MainStepLabelBackup = (string) null;
                }
                if (this._changeSubLabel != null && Interlocked.Decrement(ref parent._changedLabelCountSub) == 0)
                {
                    parent.SubStepLabel = parent._SubStepLabelBackup;
                    parent._SubStepLabelBackup = (string) null;
                }
                GC.KeepAlive((object) this);
            }
        }
    }

    /// <summary>
    /// Mouse event args for a viewer pick. The base is fixed to one left click at (-1, -1) with
    /// zero wheel delta, and the picked part and modifier keys are carried alongside.
    /// </summary>
    public class ViewerMouseEventArgs : MouseEventArgs
    {
        private Keys m_ModifierKeys;
        private bool m_IgnoreFurtherEvents;
        /// <summary>
        /// May be null, in which case ViewerObject returns null.
        /// </summary>
        private ObjectPartInfo m_objPartInfo;
        private ulong m_MillisecondsOfOperatingSystemMessageEvent;

        public ViewerMouseEventArgs(ObjectPartInfo objPartInfo) : base(
              MouseButtons.Left,
              1,
              -1,
              -1,
              0)
        {
            this.m_objPartInfo = objPartInfo;
            this.m_IgnoreFurtherEvents = false;
        }

        public ObjectPartInfo ObjectPartInfo => this.m_objPartInfo;

        public ViewerObject ViewerObject
        {
            get
            {
                ObjectPartInfo objectPartInfo = this.m_objPartInfo;
                ViewerObject viewerObject = objectPartInfo != null ? objectPartInfo.obj : (ViewerObject) null;
                GC.KeepAlive((object) this);
                return viewerObject;
            }
        }

        public bool IgnoreFurtherEvents
        {
            // U1 marshals the bool as a single byte across interop.
            [return: MarshalAs(UnmanagedType.U1)] get => this.m_IgnoreFurtherEvents;
            // The setter ORs the value in, so the flag is one-way: once any handler sets it to
            // true, later false assignments leave it true.
            [param: MarshalAs(UnmanagedType.U1)] set => this.m_IgnoreFurtherEvents |= value;
        }

        /// <summary>
        /// Returns this instance typed as the base class. The properties below read through it so
        /// the call binds to MouseEventArgs's own X, Y, Clicks, Delta and Button rather than to
        /// these hiding properties. The values are those given to the base constructor: X and Y are
        /// -1, Clicks is 1.
        /// </summary>
        public MouseEventArgs MouseEventArgs => (MouseEventArgs) this;

        public int X
        {
            get
            {
                int x = this.MouseEventArgs != null ? this.MouseEventArgs.X : -1;
                GC.KeepAlive((object) this);
                return x;
            }
        }

        public int Y
        {
            get
            {
                int y = this.MouseEventArgs != null ? this.MouseEventArgs.Y : -1;
                GC.KeepAlive((object) this);
                return y;
            }
        }

        public int Clicks
        {
            get
            {
                int clicks = this.MouseEventArgs != null ? this.MouseEventArgs.Clicks : 0;
                GC.KeepAlive((object) this);
                return clicks;
            }
        }

        public int Delta
        {
            get
            {
                int delta = this.MouseEventArgs != null ? this.MouseEventArgs.Delta : 0;
                GC.KeepAlive((object) this);
                return delta;
            }
        }

        public MouseButtons Button
        {
            get
            {
                MouseButtons button = this.MouseEventArgs != null ? this.MouseEventArgs.Button : MouseButtons.None;
                GC.KeepAlive((object) this);
                return button;
            }
        }

        public Keys ModifierKeys
        {
            // Not set by the constructor, so it is Keys.None until assigned.
            get => this.m_ModifierKeys;
            set => this.m_ModifierKeys = value;
        }

        public ulong MillisecondsOfOperatingSystemMessageEvent => this.m_MillisecondsOfOperatingSystemMessageEvent;
    }
}
