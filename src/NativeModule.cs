using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using MelsaRen;

/// <summary>
/// The engine's process-wide settings, its logging and error message queue, and the
/// confidentiality flags it keeps per mesh; MelsaRenNatives is the managed face of these.
/// Settings are plain values: they start as stated at each one and keep what is set.
/// </summary>
internal static unsafe class NativeModule
{
    /// <summary>
    /// Mesh metadata (Int, 1 = set) that carry the two enforcement flags of a mesh, next to the
    /// "IsConfidentialActivated" and "IsConfidentialActivatedFlags" entries the managed side reads,
    /// so they travel with the mesh's metadata when it is copied.
    /// </summary>
    internal const string SaveMeshToFileAllowCryptoOnlyMetaData = "SaveMeshToFileAllowCryptoOnly";
    internal const string OutputAsForgedMeshOnlyMetaData = "OutputAsForgedMeshOnly";
    internal const string IsConfidentialActivatedMetaData = "IsConfidentialActivated";
    internal const string IsConfidentialActivatedFlagsMetaData = "IsConfidentialActivatedFlags";

    /// <summary>
    /// Oldest messages are dropped beyond this many, so a process that never clears the queue
    /// does not grow without end.
    /// </summary>
    internal const int ErrorMessageQueueCapacity = 256;

    /// <summary>
    /// The queue of error messages (level, text), in the order they were reported.
    /// </summary>
    internal sealed class ErrorMessageQueue
    {
        internal readonly List<KeyValuePair<int, string>> Messages = new List<KeyValuePair<int, string>>();
    }

    private static readonly ErrorMessageQueue s_ErrorMessageQueue = new ErrorMessageQueue();
    /// <summary>
    /// A native block whose first 8 bytes hold the handle of the current queue (what
    /// ClearLastErrorMessageQueue takes); lives as long as the process.
    /// </summary>
    private static readonly long* s_LastErrorMessageQueue;
    private static readonly sbyte* s_EmptyNativeString;
    private static readonly ulong s_FirstTimeValue;

    private static ulong s_ExternalApplicationVersionNumber;
    private static bool s_SaveTextureForcePNGFormat;
    private static bool s_AllowLCSDFADataType;
    private static readonly Dictionary<int, bool> s_AllowForeignDataType = new Dictionary<int, bool>();

    static NativeModule()
    {
        s_FirstTimeValue = (ulong)DateTime.UtcNow.ToFileTimeUtc();
        s_LastErrorMessageQueue = (long*)Module1.my_malloc(sizeof(long));
        *s_LastErrorMessageQueue = GCHandle.ToIntPtr(GCHandle.Alloc(s_ErrorMessageQueue)).ToInt64();
        s_EmptyNativeString = (sbyte*)Module1.my_malloc(1);
        *s_EmptyNativeString = 0;
    }

    /// <summary>
    /// A null-terminated native string (ANSI; UTF-8 under Mono); null stays null.
    /// </summary>
    internal static string ToManagedString(sbyte* nativeString)
    {
        return nativeString == null ? null : Marshal.PtrToStringAnsi(new IntPtr(nativeString));
    }

    /// <summary>
    /// Flags for every later PLY load; 0 until set.
    /// </summary>
    internal static ulong MeshPlyLoaderReadFlags { get; set; }

    /// <summary>
    /// Whether textures are saved as PNG whatever the file asks for; false until set.
    /// </summary>
    internal static bool GetSaveTextureForcePNGFormat() => s_SaveTextureForcePNGFormat;
    internal static void SetSaveTextureForcePNGFormat(bool value) => s_SaveTextureForcePNGFormat = value;

    /// <summary>
    /// The time this module was first used in the process, as a UTC file time (100 ns ticks since
    /// 1601); the same value on every call.
    /// </summary>
    internal static ulong GetFirstTimeValue() => s_FirstTimeValue;

    /// <summary>
    /// The host application's version number, kept for the engine's logs; 0 until set.
    /// </summary>
    internal static void SetExternalApplicationVersionNumber(ulong versionNumber) => s_ExternalApplicationVersionNumber = versionNumber;

    /// <summary>
    /// The file extensions of the encrypted mesh and point-cloud formats. This engine has no
    /// encrypted format, so each is the empty native string, which the file dialogs read as "none".
    /// </summary>
    internal static sbyte* CryptoMeshExtensionNestingInterop() => s_EmptyNativeString;
    internal static sbyte* CryptoMeshExtensionNesting() => s_EmptyNativeString;
    internal static sbyte* CryptoMeshLoadExtension() => s_EmptyNativeString;
    internal static sbyte* CryptoMeshSaveExtension() => s_EmptyNativeString;
    internal static sbyte* CryptoPointCloudWithNormalsExtension() => s_EmptyNativeString;

    /// <summary>
    /// Per foreign data-type id; every id is disallowed until allowed.
    /// </summary>
    internal static void SetAllowForeignDataType(int id, bool onOff)
    {
        lock (s_AllowForeignDataType)
        {
            s_AllowForeignDataType[id] = onOff;
        }
    }

    internal static bool GetAllowForeignDataType(int id)
    {
        lock (s_AllowForeignDataType)
        {
            return s_AllowForeignDataType.TryGetValue(id, out bool allowed) && allowed;
        }
    }

    /// <summary>
    /// Whether the LCSDFA format may be used; false until set.
    /// </summary>
    internal static void SetAllowLCSDFADataType(bool onOff) => s_AllowLCSDFADataType = onOff;
    internal static bool GetAllowLCSDFADataType() => s_AllowLCSDFADataType;

    /// <summary>
    /// A mesh that may leave the engine only as forged output (OutputAsForgedMeshOnly) must not
    /// serve library purposes either. The format names what the mesh came from; DeduceFromFile
    /// leaves it to the mesh's own flags, the only source this engine keeps. A null mesh is not
    /// forbidden.
    /// </summary>
    internal static bool IsMeshForbiddenForLibraryUse(MelsaRen.mesh.io.MeshFileFormat format, IMesh* mesh)
    {
        return IsOutputAsForgedMeshOnly(mesh);
    }

    internal static long* GetLastErrorMessageQueue() => s_LastErrorMessageQueue;

    /// <summary>
    /// Empties the queue whose handle GetLastErrorMessageQueue's block holds.
    /// </summary>
    internal static void ClearLastErrorMessageQueue(long queueHandle)
    {
        var queue = (ErrorMessageQueue)GCHandle.FromIntPtr(new IntPtr(queueHandle)).Target;
        lock (queue)
        {
            queue.Messages.Clear();
        }
    }

    /// <summary>
    /// Queues the message with its level and prints it with the level as error indicator.
    /// </summary>
    internal static void Error(int level, string message)
    {
        lock (s_ErrorMessageQueue)
        {
            List<KeyValuePair<int, string>> messages = s_ErrorMessageQueue.Messages;
            if (messages.Count == ErrorMessageQueueCapacity)
            {
                messages.RemoveAt(0);
            }
            messages.Add(new KeyValuePair<int, string>(level, message));
        }
        Module1.ViewerDotNet_MyPrintf(message, level);
    }

    internal static void LogPrintf(string message)
    {
        Module1.ViewerDotNet_MyPrintf(message, 0);
    }

    private static bool IsMetaDataFlagSet(IMesh* mesh, string name)
    {
        return mesh != null && mesh->GetMetaData_Int(name).GetValueOrDefault() != 0;
    }

    /// <summary>
    /// False for a null mesh and for one never enforced.
    /// </summary>
    internal static bool IsSaveMeshToFileAllowCryptoOnly(IMesh* mesh) => IsMetaDataFlagSet(mesh, SaveMeshToFileAllowCryptoOnlyMetaData);
    internal static bool IsOutputAsForgedMeshOnly(IMesh* mesh) => IsMetaDataFlagSet(mesh, OutputAsForgedMeshOnlyMetaData);

    /// <summary>
    /// One-way: nothing here lifts the flag again. A null mesh is ignored.
    /// </summary>
    internal static void EnforceSaveMeshToFileAllowCryptoOnly(IMesh* mesh)
    {
        if (mesh != null)
        {
            mesh->SetMetaData_Int(SaveMeshToFileAllowCryptoOnlyMetaData, 1);
        }
    }

    internal static void EnforceOutputAsForgedMeshOnly(IMesh* mesh)
    {
        if (mesh != null)
        {
            mesh->SetMetaData_Int(OutputAsForgedMeshOnlyMetaData, 1);
        }
    }

    /// <summary>
    /// Gives target the confidentiality of source: "IsConfidentialActivated" and
    /// "IsConfidentialActivatedFlags" are copied as they are (removed when source has none), and
    /// the enforcement flags source carries are added to target (never removed). Returns target's
    /// IsConfidentialActivatedFlags afterwards, 0 for none or a null mesh.
    /// </summary>
    internal static int CopyIsConfidentialActivatedFlags(IMesh* target, IMesh* source)
    {
        if (target == null || source == null)
        {
            return 0;
        }
        target->SetMetaData_Int(IsConfidentialActivatedMetaData, source->GetMetaData_Int(IsConfidentialActivatedMetaData));
        int? flags = source->GetMetaData_Int(IsConfidentialActivatedFlagsMetaData);
        target->SetMetaData_Int(IsConfidentialActivatedFlagsMetaData, flags);
        if (IsSaveMeshToFileAllowCryptoOnly(source))
        {
            EnforceSaveMeshToFileAllowCryptoOnly(target);
        }
        if (IsOutputAsForgedMeshOnly(source))
        {
            EnforceOutputAsForgedMeshOnly(target);
        }
        return flags.GetValueOrDefault();
    }
}
