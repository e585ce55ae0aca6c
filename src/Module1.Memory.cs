using System;
using System.Runtime.InteropServices;

/// <summary>
/// The native heap of the engine: the allocation functions that the decompiled native functions
/// and the engine structs call, written over the process heap (Marshal.AllocHGlobal). Memory from
/// here is not zeroed; callers initialise what they allocate.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// A request for 0 bytes still yields a distinct block, so a non-null result always means
    /// success; a failed allocation throws OutOfMemoryException.
    /// </summary>
    internal static unsafe void* my_malloc(ulong size)
    {
        return Marshal.AllocHGlobal(new IntPtr((long)Math.Max(size, 1ul))).ToPointer();
    }

    /// <summary>
    /// A null ptr allocates like my_malloc. The contents up to the smaller of the two sizes are
    /// kept, and the block may move, so only the returned pointer is valid afterwards.
    /// </summary>
    internal static unsafe void* my_realloc(void* ptr, ulong size)
    {
        if (ptr == null)
        {
            return my_malloc(size);
        }
        return Marshal.ReAllocHGlobal(new IntPtr(ptr), new IntPtr((long)Math.Max(size, 1ul))).ToPointer();
    }

    /// <summary>
    /// Freeing null does nothing.
    /// </summary>
    internal static unsafe void my_free(void* ptr)
    {
        if (ptr != null)
        {
            Marshal.FreeHGlobal(new IntPtr(ptr));
        }
    }

    /// <summary>
    /// operator new of the native objects (IMesh, Object3D, ...).
    /// </summary>
    internal static unsafe void* @new(ulong size)
    {
        return my_malloc(size);
    }

    /// <summary>
    /// Sized operator delete; the size is that of the object being released and is not needed by
    /// this heap.
    /// </summary>
    internal static unsafe void delete(void* ptr, ulong size)
    {
        my_free(ptr);
    }
}
