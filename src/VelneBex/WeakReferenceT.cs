/*
 * Typed wrapper over WeakReference that casts the stored object to T, with an implicit conversion
 * that turns a null wrapper into default(T).
 */
using System;
using System.Runtime.Serialization;

namespace VelneBex
{
    [Serializable]
    public class WeakReferenceT<T> : WeakReference
    {
        public virtual new T Target
        {
            get
            {
                // After collection base.Target is null, so this yields null for a reference T and
                // throws for a value-type T.
                return (T)base.Target;
            }
            set
            {
                base.Target = value;
            }
        }

        public WeakReferenceT(T target)
            : base(target)
        {
        }

        public WeakReferenceT(T target, bool trackResurrection)
            : base(target, trackResurrection)
        {
        }

        /// <summary>
        /// Constructor used by runtime deserialization.
        /// </summary>
        public WeakReferenceT(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public static implicit operator T(WeakReferenceT<T> wt)
        {
            if (wt == null)
                return default(T);
            return wt.Target;
        }
    }
}
