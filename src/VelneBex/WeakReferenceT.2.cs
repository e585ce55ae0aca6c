/*
 * Adds a typed Target property and an implicit conversion to T on top of System.WeakReference, so
 * callers get the referent without casting.
 */
namespace VelneBex;

[System.Serializable]
public class WeakReferenceT<T> : System.WeakReference
{
    // Methods
    public WeakReferenceT(T target) : base(target)
    {
    }

    public WeakReferenceT(T target, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool trackResurrection) : base(target, trackResurrection)
    {
    }

    public WeakReferenceT(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
    }

    // Properties
    public virtual T Target
    {
        get
        {
            // Once the referent is collected, base.Target is null. This cast then gives null for
            // reference types but throws for non-nullable value types.
            return (T)base.Target;
        }
        set
        {
            base.Target = value;
        }
    }

    // Operators
    public static implicit operator T(WeakReferenceT<T> wt)
    {
        // A null wrapper converts to default(T) instead of throwing.
        if (wt == null)
        {
            return default(T);
        }

        return wt.Target;
    }
}
