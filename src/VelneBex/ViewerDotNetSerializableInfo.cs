/*
 * Serializable viewer state: which object types and which objects can be picked, whether pickable
 * objects are illuminated, a description, and the counter for the next viewer object ID.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.Win32.SafeHandles;
using System.Collections.Generic;

namespace VelneBex
{
    [Serializable]
    public class ViewerDotNetSerializableInfo
    {
        public ViewerDotNetSerializableInfo()
        {
            m_PickableObjectTypes = ViewerObjectType.Undefined;
            m_PickableObjects = new List<ViewerObject>();
            m_IlluminatePickableState = true;
            m_Description = "ViewerDotNetInfo Uninitialized!";
            // Viewer object IDs start at 1.
            m_NextViewerObjectID.Value = 1;
            GC.KeepAlive(this);
        }
        
        public InterlockedInteger m_NextViewerObjectID;
        public ViewerObjectType m_PickableObjectTypes;
        public bool m_IlluminatePickableState;
        public string m_Description;
        public List<ViewerObject> m_PickableObjects;
    }
}
