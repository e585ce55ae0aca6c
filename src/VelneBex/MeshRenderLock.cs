/*
 * Holds a native mesh render lock and reports whether it is active; both Dispose paths release it
 * through release_lock.
 */
using System;
using System.Runtime.ConstrainedExecution;

namespace VelneBex
{
	public partial class MeshRenderLock : System.IDisposable
	{
		private unsafe MelsaRen.IMesh.RenderLock* @lock;

		private void delete_object()
		{
			release_lock();
		}


		public unsafe bool IsRenderLockActiveInOtherThread
		{
			get {
				// A missing lock, or one with no scene, reports false instead of dereferencing
				// null.
				if (@lock == null)
				{
					return false;
				}
				else if (@lock->Scene == null)
				{
					GC.KeepAlive(this);
					return false;
				}
				else
				{
					var tmp1 = @lock->Scene->IsRenderLockActiveInOtherThread; GC.KeepAlive(this); return tmp1;
				}

			}
		}

		public unsafe bool IsActive
		{
			get
			{
				if(@lock == null)
				{
					return false;
				}
				if(@lock->Scene == null)
				{
					GC.KeepAlive(this);
					return false;
				}
				// Active means only that the lock pointer and its scene pointer are both set.
				return true;
			}
		}


		protected virtual void Dispose(bool disposing)
		{
			release_lock();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}

	}
}
