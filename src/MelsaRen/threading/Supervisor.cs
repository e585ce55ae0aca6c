using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace std
{
    public enum memory_order
    {
        memory_order_relaxed,
        memory_order_consume,
        memory_order_acquire,
        memory_order_release,
        memory_order_acq_rel,
        memory_order_seq_cst
    }
}

namespace solveren.threading
{
    /// <summary>
    /// The shared state of a cancellation: the atomic cancel flag (the first byte, which
    /// Module1.AtomicLoad reads), whether a deadline caused it, and the deadline itself
    /// (Stopwatch ticks; 0 for none). A passed deadline sets the flag the next time somebody asks
    /// IsCancellationRequested (a job that polls, or the watchdog reading its flag), so it counts
    /// as a cancellation.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CancelState
    {
        internal byte m_Cancelled;
        internal byte m_TimedOut;
        internal long m_Deadline;

        internal void Cancel()
        {
            Volatile.Write(ref m_Cancelled, 1);
        }

        internal bool IsCancellationRequested()
        {
            if (Volatile.Read(ref m_Cancelled) != 0)
            {
                return true;
            }
            long deadline = Volatile.Read(ref m_Deadline);
            if (deadline != 0 && Stopwatch.GetTimestamp() >= deadline)
            {
                m_TimedOut = 1;
                Cancel();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The answer of a job that stopped because of this state: TimeoutOccured when the deadline
        /// passed, UserBreak otherwise.
        /// </summary>
        internal VelneBex.RetVal GetStopReason()
        {
            return m_TimedOut != 0 ? VelneBex.RetVal.TimeoutOccured : VelneBex.RetVal.UserBreak;
        }
    }

    /// <summary>
    /// What a job polls to learn that it should stop. A token without state (the dummy token) is
    /// never cancelled.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CancellationToken
    {
        internal CancelState* m_pState;

        internal bool IsCancellationRequested()
        {
            return m_pState != null && m_pState->IsCancellationRequested();
        }

        internal VelneBex.RetVal GetStopReason()
        {
            return m_pState != null ? m_pState->GetStopReason() : VelneBex.RetVal.UserBreak;
        }
    }

    /// <summary>
    /// Owns a CancelState (on the native heap) that is cancelled by Cancel or by its deadline.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct TimeoutCancellationTokenSource
    {
        internal CancelState* m_pState;

        internal void Init()
        {
            m_pState = (CancelState*)Module1.@new((ulong)sizeof(CancelState));
            *m_pState = default(CancelState);
        }

        internal void Destroy()
        {
            Module1.delete(m_pState, (ulong)sizeof(CancelState));
            m_pState = null;
        }

        /// <summary>
        /// Cancels milliSeconds from now (0: at once); replaces an earlier
        /// deadline.
        /// </summary>
        internal void SetTimeout(uint milliSeconds)
        {
            long deadline = Stopwatch.GetTimestamp() + (long)(milliSeconds * (double)Stopwatch.Frequency / 1000.0);
            // 0 would mean no deadline.
            Volatile.Write(ref m_pState->m_Deadline, deadline == 0 ? 1 : deadline);
        }
    }

    /// <summary>
    /// A progress counter: steps done of a step count. A tracker tied to a CancelState also tells
    /// the job that reports to it when to stop; one without (the dummy tracker) never does.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct IProgressTracker
    {
        // Kept as int for Interlocked; read and written as uint.
        internal int m_Progress;
        internal int m_StepCount;
        internal CancelState* m_pCancelState;

        internal uint GetProgress()
        {
            return (uint)Volatile.Read(ref m_Progress);
        }

        internal void SetProgress(uint progress)
        {
            Volatile.Write(ref m_Progress, (int)progress);
        }

        internal uint GetStepCount()
        {
            return (uint)Volatile.Read(ref m_StepCount);
        }

        internal void SetStepCount(uint stepCount)
        {
            Volatile.Write(ref m_StepCount, (int)stepCount);
        }

        /// <summary>
        /// One more step done; with a step count set, progress does not go past it.
        /// </summary>
        internal void StepDone()
        {
            uint count = GetStepCount();
            if (count == 0 || GetProgress() < count)
            {
                Interlocked.Increment(ref m_Progress);
            }
        }

        /// <summary>
        /// Resets progress and step count for a job of stepCount steps.
        /// </summary>
        internal void Start(uint stepCount)
        {
            SetStepCount(stepCount);
            SetProgress(0);
        }

        internal bool IsCancellationRequested()
        {
            return m_pCancelState != null && m_pCancelState->IsCancellationRequested();
        }

        internal VelneBex.RetVal GetStopReason()
        {
            return m_pCancelState != null ? m_pCancelState->GetStopReason() : VelneBex.RetVal.UserBreak;
        }
    }

    /// <summary>
    /// The native side of an AsyncOperationWatchDog (712 bytes): a cancellation source with a
    /// deadline, a main and a sub progress tracker, both tied to that source.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 712)]
    public unsafe struct Supervisor
    {
        internal TimeoutCancellationTokenSource m_CancelSource;
        internal IProgressTracker m_Main;
        internal IProgressTracker m_Sub;
    }
}
