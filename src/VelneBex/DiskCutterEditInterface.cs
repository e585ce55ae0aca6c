/*
 * Wraps a native disk cutter edit object for managed callers. Each member casts the pointer from
 * ___GetObject3DPointer to DiskCutterEditObject* and forwards to a Module1 function. It then calls
 * GC.KeepAlive so this wrapper cannot be collected, and any finalizer cannot run, while that raw
 * pointer is still in use.
 */
using MelsaRen;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace VelneBex
{
    [Serializable]
    public class DiskCutterEditInterface : BasicEditInterface
    {
        /// <summary>
        /// Enabled, Hidden and Highlight are write-only: each setter passes the value straight to
        /// the native object, and there is no getter to read it back.
        /// </summary>
        public unsafe bool Enabled
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Module1.alhq((DiskCutterEditObject*)this.___GetObject3DPointer(), value);
                GC.KeepAlive(this);
            }
        }

        public unsafe bool Hidden
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Module1.alhp((DiskCutterEditObject*)this.___GetObject3DPointer(), value);
                GC.KeepAlive(this);
            }
        }

        public unsafe bool Highlight
        {
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Module1.alhj((DiskCutterEditObject*)this.___GetObject3DPointer(), value);
                GC.KeepAlive(this);
            }
        }

        
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetDragging()
        {
            return base.GetDragging();
        }

        
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsControlPointUnderMouse()
        {
            bool result = Module1.alhf((DiskCutterEditObject*)this.___GetObject3DPointer());
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// The cast hands state to the native call as MelsaRen.MouseColliderState, the type
        /// Module1.alhh takes.
        /// </summary>
        public unsafe void SetMouseColliderIncludingSubobjects(MouseColliderState state)
        {
            Module1.alhh((DiskCutterEditObject*)this.___GetObject3DPointer(), (MelsaRen.MouseColliderState)state);
            GC.KeepAlive(this);
        }

        public unsafe void UpdateRotationCenter()
        {
            Module1.alhi((DiskCutterEditObject*)this.___GetObject3DPointer());
            GC.KeepAlive(this);
        }
    }
}
