/*
 * Exposes a disk-cutter edit object to managed code by passing each call on to a native function
 * in Module1, together with the object's native pointer from ___GetObject3DPointer. Each call is
 * followed by GC.KeepAlive, which keeps this wrapper reachable until the native call has returned.
 */
using System;
using System.Runtime.InteropServices;

namespace VelneBex
{
    [Serializable()]
    public class DiskCutterEditInterface : BasicEditInterface
    {

        /// <summary>
        /// Enabled, Hidden and Highlight are write-only: the value goes to the native object and is
        /// not read back here.
        /// </summary>
        public unsafe bool Enabled
        {
            set
            {
                Module1.ahwq(((MelsaRen.DiskCutterEditObject*)this.___GetObject3DPointer()), value);
                GC.KeepAlive((this));
            }
        }
        public unsafe bool Hidden
        {
            set
            {
                Module1.ahwp(((MelsaRen.DiskCutterEditObject*)this.___GetObject3DPointer()), value);
                GC.KeepAlive((this));
            }
        }
        public unsafe bool Highlight
        {
            set
            {
                Module1.ahwj(((MelsaRen.DiskCutterEditObject*)this.___GetObject3DPointer()), value);
                GC.KeepAlive((this));
            }
        }
        /// <summary>
        /// The managed MouseColliderState is cast to the native enum by its numeric value, so both
        /// enums must keep matching underlying values.
        /// </summary>
        public unsafe void SetMouseColliderIncludingSubobjects(MouseColliderState state)
        {
            Module1.ahwh(((MelsaRen.DiskCutterEditObject*)this.___GetObject3DPointer()), ((MelsaRen.MouseColliderState)state));
            GC.KeepAlive((this));
        }
        public unsafe void UpdateRotationCenter()
        {
            Module1.ahwi(((MelsaRen.DiskCutterEditObject*)this.___GetObject3DPointer()));
            GC.KeepAlive((this));
        }
        /// <summary>
        /// Returns the base class result unchanged; the U1 attribute marshals the result as a
        /// one-byte bool for native callers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetDragging()
        {
            var dragging = base.GetDragging();
            return (bool)dragging;
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsControlPointUnderMouse()
        {
            // The native result is read before GC.KeepAlive, so the wrapper stays alive for the
            // whole call.
            var underMouse = Module1.ahwf(((MelsaRen.DiskCutterEditObject*)this.___GetObject3DPointer()));
            GC.KeepAlive((this));
            return (bool)(underMouse);
        }
    }
}
