using System;
using System.Runtime.InteropServices;
using System.Threading;
using solveren.threading;

/// <summary>
/// The native functions behind AsyncOperationWatchDog (its Supervisor: progress trackers, cancel
/// flag and deadline) and the dummy tracker and token that the mesh jobs get when nobody watches.
/// </summary>
internal partial class Module1
{
    private static IntPtr s_DummyProgressTracker;
    private static IntPtr s_DummyCancelToken;

    /// <summary>
    /// Constructs a Supervisor in place: nothing done, no step counts, not cancelled, no
    /// deadline. Returns self.
    /// </summary>
    internal static unsafe Supervisor* ConstructSupervisor(Supervisor* self)
    {
        *self = default(Supervisor);
        self->m_CancelSource.Init();
        self->m_Main.m_pCancelState = self->m_CancelSource.m_pState;
        self->m_Sub.m_pCancelState = self->m_CancelSource.m_pState;
        return self;
    }

    /// <summary>
    /// Destructs in place (frees the cancel state); the caller frees the 712 bytes.
    /// </summary>
    internal static unsafe void DestroySupervisor(Supervisor* self)
    {
        self->m_CancelSource.Destroy();
        self->m_Main.m_pCancelState = null;
        self->m_Sub.m_pCancelState = null;
    }

    internal static unsafe void ResetSupervisorProgress(Supervisor* self, uint mainStepCount, uint subStepCount)
    {
        self->m_Main.Start(mainStepCount);
        self->m_Sub.Start(subStepCount);
    }

    /// <summary>
    /// Back to no steps done; the step counts stay.
    /// </summary>
    internal static unsafe void ResetSupervisorProgress(Supervisor* self)
    {
        self->m_Main.SetProgress(0u);
        self->m_Sub.SetProgress(0u);
    }

    internal static unsafe void ResetSupervisorSubProgress(Supervisor* self, uint subStepCount)
    {
        self->m_Sub.Start(subStepCount);
    }

    internal static unsafe void CancelSupervisor(Supervisor* self)
    {
        self->m_CancelSource.m_pState->Cancel();
    }

    /// <summary>
    /// The field that holds the address of the source's cancel flag (see AtomicLoad), with the
    /// flag brought up to date first: a deadline that has passed sets it.
    /// </summary>
    internal static unsafe CancelState** GetCancelFlag(TimeoutCancellationTokenSource* self)
    {
        self->m_pState->IsCancellationRequested();
        return &self->m_pState;
    }

    /// <summary>
    /// Loads the atomic bool at address.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AtomicLoad(long address, std.memory_order order)
    {
        byte* flag = (byte*)address;
        return (order == std.memory_order.memory_order_relaxed ? *flag : Volatile.Read(ref *flag)) != 0;
    }

    internal static unsafe IProgressTracker* GetMainTracker(Supervisor* self)
    {
        return &self->m_Main;
    }

    internal static unsafe IProgressTracker* GetSubTracker(Supervisor* self)
    {
        return &self->m_Sub;
    }

    internal static unsafe uint TrackerProgress(IProgressTracker* tracker)
    {
        return tracker->GetProgress();
    }

    internal static unsafe void TrackerProgress(IProgressTracker* tracker, uint progress)
    {
        tracker->SetProgress(progress);
    }

    internal static unsafe uint TrackerStepCount(IProgressTracker* tracker)
    {
        return tracker->GetStepCount();
    }

    internal static unsafe void TrackerStepCount(IProgressTracker* tracker, uint stepCount)
    {
        tracker->SetStepCount(stepCount);
    }

    internal static unsafe void TrackerStepDone(IProgressTracker* tracker)
    {
        tracker->StepDone();
    }

    /// <summary>
    /// The supervisor cancels itself milliSeconds from now (see TimeoutCancellationTokenSource).
    /// </summary>
    internal static unsafe void SetSupervisorTimeout(Supervisor* self, uint milliSeconds)
    {
        self->m_CancelSource.SetTimeout(milliSeconds);
    }

    /// <summary>
    /// The tracker a job of the watched operation reports to: the supervisor's sub tracker, so
    /// the job's steps show as the watchdog's sub steps, and the job stops when the watchdog is
    /// cancelled or its time is up. It lives as long as the supervisor.
    /// </summary>
    internal static unsafe IProgressTracker* AsyncOperationWatchDog_createProgressTracker(Supervisor* self)
    {
        return &self->m_Sub;
    }

    /// <summary>
    /// A tracker that nobody reads and that never cancels; shared, it lives as long as the
    /// process.
    /// </summary>
    internal static unsafe IProgressTracker* get_dummyProgressTracker()
    {
        return (IProgressTracker*)GetProcessLifetimeBlock(ref s_DummyProgressTracker, sizeof(IProgressTracker));
    }

    /// <summary>
    /// A token that is never cancelled; shared, it lives as long as the process.
    /// </summary>
    internal static unsafe solveren.threading.CancellationToken* get_dummyCancelToken()
    {
        return (solveren.threading.CancellationToken*)GetProcessLifetimeBlock(ref s_DummyCancelToken, sizeof(solveren.threading.CancellationToken));
    }

    /// <summary>
    /// The zeroed native block in slot, allocated by the first caller.
    /// </summary>
    private static unsafe void* GetProcessLifetimeBlock(ref IntPtr slot, int size)
    {
        IntPtr block = Volatile.Read(ref slot);
        if (block == IntPtr.Zero)
        {
            byte* bytes = (byte*)@new((ulong)size);
            for (int i = 0; i < size; i++)
            {
                bytes[i] = 0;
            }
            IntPtr fresh = new IntPtr(bytes);
            block = Interlocked.CompareExchange(ref slot, fresh, IntPtr.Zero);
            if (block == IntPtr.Zero)
            {
                block = fresh;
            }
            else
            {
                delete((void*)fresh, (ulong)size);
            }
        }
        return (void*)block;
    }
}
