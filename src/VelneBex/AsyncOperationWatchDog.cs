/*
 * Wraps a native supervisor that tracks main and sub step progress, a cancel flag and a timeout,
 * and adds two text labels for the current main and sub step. The parameterless constructor
 * allocates the native object and Dispose frees it. Every progress or cancel accessor reads
 * m_pNative and returns zero or does nothing when it is null. Cancellation comes in from
 * CancellationTokens that are registered to call CancelAsync. TemporarySetLabel scopes set a label
 * for the length of a using block and restore the earlier text when the last overlapping scope
 * ends, using counters and backups stored on the watchdog.
 */
using solveren.threading;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace VelneBex;

/// <summary>
/// Base for disposable scopes that take a counted hold on a watchdog when built and release it on
/// Dispose. The watchdog is held weakly, so a scope does not keep it alive, and the release is
/// skipped if it has already been collected.
/// </summary>
public abstract class LabelScope : IDisposable
{
	private WeakReference m_parentRef;

	public abstract void IncrementLock(AsyncOperationWatchDog parent);

	public abstract void DecrementLock(AsyncOperationWatchDog parent);

	/// <summary>
	/// Clears the reference before releasing, so a second Dispose finds null and does not decrement
	/// the counters twice.
	/// </summary>
	private void ReleaseParent()
	{
		WeakReference weakReference = m_parentRef;
		m_parentRef = null;
		if (weakReference != null)
		{
			AsyncOperationWatchDog asyncOperationWatchDog = weakReference.Target as AsyncOperationWatchDog;
			if (asyncOperationWatchDog != null)
			{
				DecrementLock(asyncOperationWatchDog);
			}
		}
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		ReleaseParent();
	}

	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}

	/// <summary>
	/// IncrementLock is virtual and runs here before any subclass constructor body, so an override
	/// sees its own fields still at their defaults. A null parent leaves m_parentRef null, and
	/// Dispose then does nothing.
	/// </summary>
	public LabelScope(AsyncOperationWatchDog parent)
	{
		if (parent != null)
		{
			m_parentRef = new WeakReference(parent);
			IncrementLock(parent);
		}
	}
}
public class AsyncOperationWatchDog : IDisposable
{
	public class TemporarySetLabel : LabelScope
	{
		/// <summary>
		/// Holds a label whose target is decided in IncrementLock. It is moved into
		/// _changeMainLabel or _changeSubLabel there and then set to null, so DecrementLock knows
		/// which counter to lower.
		/// </summary>
		private string _changeMainOrSubLabel;

		private string _changeMainLabel;

		private string _changeSubLabel;

		public TemporarySetLabel(AsyncOperationWatchDog parent, string mainStep, string subStep)
			: base(parent)
		{
			_changeMainLabel = mainStep;
			_changeSubLabel = subStep;
			if (parent != null)
			{
				// The base constructor already ran IncrementLock while all label fields were still
				// null, and that call changed nothing. This call applies the labels and takes the
				// counts.
				IncrementLock(parent);
			}
		}

		public TemporarySetLabel(AsyncOperationWatchDog parent, string mainOrSubstep)
			: base(parent)
		{
			_changeMainOrSubLabel = mainOrSubstep;
			if (parent != null)
			{
				IncrementLock(parent);
			}
		}

		/// <summary>
		/// Each label this scope changes raises the matching counter. The scope that takes a
		/// counter from 0 to 1 saves the current label as the backup, so nested scopes keep the
		/// original text for DecrementLock to restore.
		/// </summary>
		public override void IncrementLock(AsyncOperationWatchDog parent)
		{
			if (_changeMainOrSubLabel != null)
			{
				// The single-label form becomes a sub-step label when a main label is shown and
				// differs from it. For example, main "Loading" with "Parsing" sets the sub label.
				// If the main label is blank or equal to the text, the text replaces the main
				// label.
				if (!string.IsNullOrWhiteSpace(parent.MainStepLabel) && !parent.MainStepLabel.Equals(_changeMainOrSubLabel))
				{
					_changeSubLabel = _changeMainOrSubLabel;
					_changeMainOrSubLabel = null;
					// An existing sub backup means another scope is active, so only the count is
					// raised and the label is not written.
					if (parent._SubStepLabelBackup != null)
					{
						parent.SubStepLabel.Equals(_changeSubLabel);
						Interlocked.Increment(ref parent._changedLabelCountSub);
						GC.KeepAlive(this);
						return;
					}
					else
					{
						if (Interlocked.Increment(ref parent._changedLabelCountSub) == 1)
						{
							parent._SubStepLabelBackup = parent._SubStepLabel;
						}
						parent.SubStepLabel = _changeSubLabel;
					}
				}
				else
				{
					if (Interlocked.Increment(ref parent._changedLabelCountMain) == 1)
					{
						parent._MainStepLabelBackup = parent._MainStepLabel;
					}
					_changeMainLabel = _changeMainOrSubLabel;
					_changeMainOrSubLabel = null;
					parent.MainStepLabel = _changeMainLabel;
				}
				GC.KeepAlive(this);
				return;
			}
			if (_changeMainLabel != null)
			{
				// Same rule as for the sub label: with a backup present, only the count is raised
				// and the shown label is not written.
				if (parent._MainStepLabelBackup != null)
				{
					parent.MainStepLabel.Equals(_changeMainLabel);
					Interlocked.Increment(ref parent._changedLabelCountMain);
					GC.KeepAlive(this);
				}
				else
				{
					if (Interlocked.Increment(ref parent._changedLabelCountMain) == 1)
					{
						parent._MainStepLabelBackup = parent._MainStepLabel;
					}
					parent.MainStepLabel = _changeMainLabel;
				}
			}
			if (_changeSubLabel == null)
			{
				return;
			}
			if (parent._SubStepLabelBackup != null)
			{
				parent.SubStepLabel.Equals(_changeSubLabel);
				Interlocked.Increment(ref parent._changedLabelCountSub);
				GC.KeepAlive(this);
			}
			else
			{
				if (Interlocked.Increment(ref parent._changedLabelCountSub) == 1)
				{
					parent._SubStepLabelBackup = parent._SubStepLabel;
				}
				parent.SubStepLabel = _changeSubLabel;
			}
		}

		/// <summary>
		/// Reverses IncrementLock for whichever labels this scope set. The scope that brings a
		/// counter back to 0 restores the saved label and clears the backup, so the next outermost
		/// scope can save again.
		/// </summary>
		public override void DecrementLock(AsyncOperationWatchDog parent)
		{
			if (_changeMainLabel != null && Interlocked.Decrement(ref parent._changedLabelCountMain) == 0)
			{
				parent.MainStepLabel = parent._MainStepLabelBackup;
				parent._MainStepLabelBackup = null;
			}
			if (_changeSubLabel != null && Interlocked.Decrement(ref parent._changedLabelCountSub) == 0)
			{
				parent.SubStepLabel = parent._SubStepLabelBackup;
				parent._SubStepLabelBackup = null;
			}
			GC.KeepAlive(this);
		}
	}

	private EventHandler _onStepChanged;

	private System.Threading.CancellationTokenSource myCancellationTokenSource;

	/// <summary>
	/// Null after ReleaseNative or when allocation returned null. In both cases progress reads
	/// return 0 and writes do nothing.
	/// </summary>
	private unsafe Supervisor* m_pNative;

	private string _MainStepLabel = "";

	private string _SubStepLabel = "";

	/// <summary>
	/// Saved by the outermost active TemporarySetLabel. It is null when no scope holds that label.
	/// </summary>
	private string _MainStepLabelBackup;

	private string _SubStepLabelBackup;

	private int _changedLabelCount;

	/// <summary>
	/// Number of active scopes holding the main label. When it is 0, the shown label is whatever
	/// was last set directly.
	/// </summary>
	private int _changedLabelCountMain;

	private int _changedLabelCountSub;

	public event EventHandler OnStepChanged
	{
		// Accessors lock on the instance, so concurrent subscribe and unsubscribe calls do not
		// lose handlers.
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			_onStepChanged = (EventHandler)Delegate.Combine(_onStepChanged, value);
			GC.KeepAlive(this);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			_onStepChanged = (EventHandler)Delegate.Remove(_onStepChanged, value);
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// Cancelling the token calls CancelAsync, and a token that is already cancelled runs the
	/// callback during Register. If registration throws, the instance is disposed so the native
	/// object made by the chained constructor is freed.
	/// </summary>
	public AsyncOperationWatchDog(System.Threading.CancellationToken cancelToken)
		: this()
	{
		bool flag = false;
		try
		{
			System.Threading.CancellationToken cancellationToken = cancelToken;
			cancellationToken.Register(new Action(this.CancelAsync));
			GC.KeepAlive(this);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				((IDisposable)this).Dispose();
			}
		}
	}

	/// <summary>
	/// If constructing the supervisor throws, the finally block frees the raw allocation and the
	/// exception propagates, so m_pNative is never set.
	/// </summary>
	public unsafe AsyncOperationWatchDog()
	{
		Supervisor* ptr = (Supervisor*)Module1.@new(712uL);
		bool flag = false;
		Supervisor* ptr2;
		try
		{
			if (ptr != null)
			{
				ptr2 = Module1.ConstructSupervisor(ptr);
				flag = true;
			}
			else
			{
				ptr2 = null;
				flag = true;
			}
		}
		finally
		{
			if (!flag)
			{
				Module1.delete(ptr, 712uL);
			}
		}
		m_pNative = ptr2;
	}

	private void DisposeManaged()
	{
		ReleaseNative();
	}

	/// <summary>
	/// Nulls the field before destroying it, so a repeated call frees nothing twice. Also disposes
	/// any source made by GetOrCreateCancellationTokenSource.
	/// </summary>
	private unsafe void ReleaseNative()
	{
		Supervisor* ptr = m_pNative;
		m_pNative = null;
		if (ptr != null)
		{
			Module1.DestroySupervisor(ptr);
			Module1.delete(ptr, 712uL);
		}
		System.Threading.CancellationTokenSource tokenSource = myCancellationTokenSource;
		if (tokenSource != null)
		{
			tokenSource.Dispose();
		}
		myCancellationTokenSource = null;
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Counts are cast to uint, so a negative value wraps; for example, -1 becomes 4294967295.
	/// </summary>
	public unsafe void ResetProgress(int MainStepCount, int SubStepCount)
	{
		Supervisor* ptr = m_pNative;
		if (ptr != null)
		{
			Module1.ResetSupervisorProgress(ptr, (uint)MainStepCount, (uint)SubStepCount);
		}
		GC.KeepAlive(this);
	}

	public unsafe void ResetProgress(int MainStepCount)
	{
		Supervisor* ptr = m_pNative;
		if (ptr != null)
		{
			Module1.ResetSupervisorProgress(ptr, (uint)MainStepCount, 0u);
		}
		GC.KeepAlive(this);
	}

	public unsafe void ResetProgress()
	{
		Supervisor* ptr = m_pNative;
		if (ptr != null)
		{
			Module1.ResetSupervisorProgress(ptr);
		}
		GC.KeepAlive(this);
	}

	public unsafe void ResetSubProgress(int SubStepCount)
	{
		Supervisor* ptr = m_pNative;
		if (ptr != null)
		{
			Module1.ResetSupervisorSubProgress(ptr, (uint)SubStepCount);
		}
		GC.KeepAlive(this);
	}

	public virtual unsafe void CancelAsync()
	{
		Supervisor* ptr = m_pNative;
		if (ptr != null)
		{
			Module1.CancelSupervisor(ptr);
		}
		GC.KeepAlive(this);
	}

	public unsafe bool CancellationPending
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			Supervisor* ptr = m_pNative;
			// Uses a relaxed atomic load of the native cancel flag and returns false when there is
			// no native object.
			bool result = ((ptr != null) ? Module1.AtomicLoad(*(long*)Module1.GetCancelFlag((TimeoutCancellationTokenSource*)ptr), std.memory_order.memory_order_relaxed) : false);
			GC.KeepAlive(this);
			return result;
		}
	}

	public unsafe int ProgressMainStep
	{
		get
		{
			Supervisor* ptr = m_pNative;
			if (ptr != null)
			{
				// The native value is unsigned, so anything above int.MaxValue comes back negative
				// after the cast.
				uint result = Module1.TrackerProgress(Module1.GetMainTracker(ptr));
				GC.KeepAlive(this);
				return (int)result;
			}
			GC.KeepAlive(this);
			return 0;
		}
		set
		{
			Supervisor* ptr = m_pNative;
			if (ptr != null)
			{
				Module1.TrackerProgress(Module1.GetMainTracker(ptr), (uint)value);
			}
			GC.KeepAlive(this);
		}
	}

	public unsafe int MainStepCount
	{
		get
		{
			Supervisor* ptr = m_pNative;
			if (ptr != null)
			{
				uint result = Module1.TrackerStepCount(Module1.GetMainTracker(ptr));
				GC.KeepAlive(this);
				return (int)result;
			}
			GC.KeepAlive(this);
			return 0;
		}
		set
		{
			Supervisor* ptr = m_pNative;
			if (ptr != null)
			{
				Module1.TrackerStepCount(Module1.GetMainTracker(ptr), (uint)value);
			}
			GC.KeepAlive(this);
		}
	}

	public unsafe int ProgressSubStep
	{
		get
		{
			Supervisor* ptr = m_pNative;
			if (ptr != null)
			{
				uint result = Module1.TrackerProgress(Module1.GetSubTracker(ptr));
				GC.KeepAlive(this);
				return (int)result;
			}
			GC.KeepAlive(this);
			return 0;
		}
		set
		{
			Supervisor* ptr = m_pNative;
			if (ptr != null)
			{
				Module1.TrackerProgress(Module1.GetSubTracker(ptr), (uint)value);
			}
			GC.KeepAlive(this);
		}
	}

	public unsafe int SubStepCount
	{
		get
		{
			Supervisor* ptr = m_pNative;
			if (ptr != null)
			{
				uint result = Module1.TrackerStepCount(Module1.GetSubTracker(ptr));
				GC.KeepAlive(this);
				return (int)result;
			}
			GC.KeepAlive(this);
			return 0;
		}
		set
		{
			Supervisor* ptr = m_pNative;
			if (ptr != null)
			{
				Module1.TrackerStepCount(Module1.GetSubTracker(ptr), (uint)value);
			}
			GC.KeepAlive(this);
		}
	}

	public unsafe void ProgressSubStepDone()
	{
		Supervisor* ptr = m_pNative;
		if (ptr != null)
		{
			Module1.TrackerStepDone(Module1.GetSubTracker(ptr));
		}
		GC.KeepAlive(this);
	}

	public unsafe void ProgressMainStepDone()
	{
		Supervisor* ptr = m_pNative;
		if (ptr != null)
		{
			Module1.TrackerStepDone(Module1.GetMainTracker(ptr));
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// The timeout is counted from this call. The call does nothing when there is no native object.
	/// </summary>
	public unsafe void SetMaximumExecutionTimeFromNowOn(uint milliSeconds)
	{
		Supervisor* ptr = m_pNative;
		if (ptr != null)
		{
			Module1.SetSupervisorTimeout(ptr, milliSeconds);
		}
	}

	/// <summary>
	/// Reads and writes swap the reference atomically. A direct set while a scope is active is
	/// overwritten when the outermost scope restores its backup.
	/// </summary>
	public string MainStepLabel
	{
		get
		{
			return _MainStepLabel;
		}
		set
		{
			Interlocked.Exchange(ref _MainStepLabel, value);
			GC.KeepAlive(this);
		}
	}

	public string SubStepLabel
	{
		get
		{
			return _SubStepLabel;
		}
		set
		{
			Interlocked.Exchange(ref _SubStepLabel, value);
			GC.KeepAlive(this);
		}
	}

	[SpecialName]
	protected void raise_OnStepChanged(object sender, EventArgs e)
	{
		EventHandler obj = this._onStepChanged;
		obj?.Invoke(sender, e);
	}

	public void NotifyStepChanged()
	{
		EventArgs e = new EventArgs();
		// The delegate is copied to a local first, so a handler removed concurrently cannot cause
		// a null call.
		EventHandler obj = this._onStepChanged;
		obj?.Invoke(this, e);
	}

	/// <summary>
	/// Returns the raw pointer. It points to freed memory after Dispose, so it must not be kept
	/// past the watchdog's lifetime.
	/// </summary>
	public unsafe Supervisor* getNative()
	{
		return m_pNative;
	}

	public void RegisterWithCancellationToken(System.Threading.CancellationToken token)
	{
		token.Register(new Action(this.CancelAsync));
		GC.KeepAlive(this);
	}

	public void RegisterWithCancellationTokenSource(System.Threading.CancellationTokenSource tokenSource)
	{
		if (tokenSource == null)
		{
			throw new ArgumentNullException(nameof(tokenSource));
		}
		System.Threading.CancellationTokenSource tokenSource1 = this.myCancellationTokenSource;
		// The source returned by GetOrCreateCancellationTokenSource is not registered. Any other
		// source calls CancelAsync when its token is cancelled.
		if (tokenSource1 != null && object.ReferenceEquals(tokenSource, tokenSource1))
		{
			GC.KeepAlive(this);
		}
		else
		{
			System.Threading.CancellationToken token = tokenSource.Token;
			token.Register(new Action(this.CancelAsync));
			GC.KeepAlive(this);
		}
	}

	public System.Threading.CancellationTokenSource GetOrCreateCancellationTokenSource()
	{
		// The source is created lazily. If the native flag is already set, the new source is
		// cancelled at once, so tokens taken from it agree.
		if (this.myCancellationTokenSource == null)
		{
			this.myCancellationTokenSource = new System.Threading.CancellationTokenSource();
			if (this.CancellationPending)
			{
				this.myCancellationTokenSource.Cancel();
			}
		}
		GC.KeepAlive(this);
		return this.myCancellationTokenSource;
	}

	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// Both branches release the same native and token-source state; the flag only chooses the
		// helper.
		if (disposing)
		{
			DisposeManaged();
		}
		else
		{
			ReleaseNative();
		}
	}

	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}
}
