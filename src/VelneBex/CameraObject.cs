/*
 * Viewer object that adds nothing to its base beyond a viewer-only constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace VelneBex
{
    [Serializable]
    public class CameraObject : ViewerObject
    {
        public CameraObject(Viewer viewer) : base(viewer)
        {
        }
    }
}
