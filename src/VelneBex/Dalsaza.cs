/*
 * Exception exposing a parameter array and its count read-only, with a dispose pattern whose two
 * paths both end in one unmanaged release step.
 */
using System;
using System.Runtime.InteropServices;

namespace VelneBex;

public class Dalsaza : Exception, IDisposable
{
    private string[] mParameters;

    private int mNumberOfParameters;

    public int NumberOfParameters => mNumberOfParameters;

    public string[] Parameters => mParameters;

    private void ReleaseManaged()
    {
        ReleaseUnmanaged();
    }

    private void ReleaseUnmanaged()
    {
    }

    /// <summary>
    /// Either branch runs the unmanaged release exactly once, since the managed step calls it
    /// itself.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            ReleaseManaged();
            return;
        }
        ReleaseUnmanaged();
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}
