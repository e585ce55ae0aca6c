/*
 * Disposable managed wrapper over a native DentalConstruction.AutoRegistration.ClassificatorTool
 * and a MelsaRen.DebugInfoObject, forwarding training and color switching to Module1 calls.
 */
using System;

namespace VelneBex;

public class ClassificatorTool : IDisposable
{
	public bool classification_results_shown;

	private unsafe DentalConstruction.AutoRegistration.ClassificatorTool* native_classificator;

	private unsafe MelsaRen.DebugInfoObject* debug;

	private void Destruct()
	{
		ReleaseNative();
	}

	private unsafe void ReleaseNative()
	{
		if (debug != null)
		{
			Module1.aksq(debug);
			debug = null;
		}
		// The field is cleared before teardown, so a repeated ReleaseNative finds null and skips
		// the aksk call and the 64-byte delete.
		DentalConstruction.AutoRegistration.ClassificatorTool* ptr = native_classificator;
		native_classificator = null;
		if (ptr != null)
		{
			Module1.aksk(ptr);
			Module1.delete(ptr, 64uL);
		}
		GC.KeepAlive(this);
	}

	public unsafe void train()
	{
		Module1.aksp(native_classificator);
		GC.KeepAlive(this);
	}

	public unsafe void change_classification_colors()
	{
		// Flips the flag and passes the new value on; for example, false becomes true and aksl
		// receives true.
		int num = (!classification_results_shown ? 1 : 0);
		classification_results_shown = num != 0;
		Module1.aksl(native_classificator, num != 0);
		GC.KeepAlive(this);
	}

	protected virtual void Dispose(bool disposing)
	{
		ReleaseNative();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}
}
