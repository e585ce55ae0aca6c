using System.Runtime.InteropServices;

namespace MelsaRen
{
    /// <summary>
    /// The engine's serialization context of a scene. The managed code only passes it along by
    /// pointer (OnSerializeMelsaRenNatives / OnDeserializeMelsaRenNatives handlers); no engine
    /// function of the built code reads it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ISerializationInfo
    {
        internal int m_FormatVersion;
    }

    /// <summary>
    /// The serialized native state of one object, passed by pointer to the same handlers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ISerializationObject
    {
        internal int m_ObjectID;
    }

    /// <summary>
    /// The engine side of a ViewerObject's undo/redo backups. ViewerObject keeps a pointer to it
    /// (null while no backup manager is bound).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ViewerObjectBackupManagerInterfaceCallbackInterface
    {
        internal int m_BoundObjectID;
    }
}
