/*
 * Wraps a native MelsaRen scale object in a viewer object, built with either the given font size
 * or a default of 10.
 */
using System;

namespace VelneBex
{
    [Serializable, IgnoreTypeInSerialization]
    public class ScaleObject : ViewerObject
    {
        public unsafe ScaleObject(Viewer viewer, double fontSize) : base(viewer)
        {
            // If creating or attaching the native object throws, the base object is disposed
            // before the exception is rethrown.
            try
            {
                SetObject3D(new MelsaRen.ScaleObject((float)fontSize));
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        public unsafe ScaleObject(Viewer viewer) : base(viewer)
        {
            try
            {
                const float defaultFontSize = 10.0f;
                SetObject3D(new MelsaRen.ScaleObject(defaultFontSize));
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }
    }
}
