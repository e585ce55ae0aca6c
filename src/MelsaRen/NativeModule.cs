using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace VelneBex
{
    /// <summary>
    /// Process-wide settings and services of the native module: file-type permissions, loader
    /// and saver options, the start time, the queue of the last error messages, and the file
    /// extensions of the encrypted formats (this build has none: they are empty strings).
    /// </summary>
    public static unsafe class NativeModule
    {
        private static readonly object s_Lock = new object();
        private static readonly Dictionary<int, bool> s_AllowForeignDataType = new Dictionary<int, bool>();
        private static bool s_AllowLCSDFADataType;
        private static bool s_SaveTextureForcePNGFormat;
        private static ulong s_ExternalApplicationVersionNumber;
        /// <summary>UTC file time at which the native module started.</summary>
        private static readonly ulong s_FirstTimeValue = (ulong)DateTime.UtcNow.ToFileTimeUtc();
        private static readonly sbyte* s_EmptyString = Module1.NativeString("");
        private static ErrorMessageQueue* s_LastErrorMessageQueue;

        /// <summary>
        /// The last error messages (see MelsaRenNatives.Error). The first field is the number of
        /// messages in the queue; the handle holds the List&lt;string&gt; of them, oldest first.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ErrorMessageQueue
        {
            internal long m_Count;
            internal GCHandle m_Messages;
        }

        /// <summary>Zero-terminated 8-bit string to string; null gives "".</summary>
        public static string ToManagedString(sbyte* s) => s == null ? "" : new string(s);

        public static sbyte* CryptoMeshExtensionNestingInterop() => s_EmptyString;
        public static sbyte* CryptoMeshExtensionNesting() => s_EmptyString;
        public static sbyte* CryptoMeshLoadExtension() => s_EmptyString;
        public static sbyte* CryptoMeshSaveExtension() => s_EmptyString;
        public static sbyte* CryptoPointCloudWithNormalsExtension() => s_EmptyString;

        /// <summary>An id never set is not allowed.</summary>
        public static void SetAllowForeignDataType(int id, bool onOff)
        {
            lock (s_Lock)
            {
                s_AllowForeignDataType[id] = onOff;
            }
        }

        public static bool GetAllowForeignDataType(int id)
        {
            lock (s_Lock)
            {
                return s_AllowForeignDataType.TryGetValue(id, out bool allowed) && allowed;
            }
        }

        /// <summary>Flags for every later PLY load.</summary>
        public static ulong MeshPlyLoaderReadFlags { get; set; }

        public static void SetAllowLCSDFADataType(bool onOff) { s_AllowLCSDFADataType = onOff; }
        public static bool GetAllowLCSDFADataType() => s_AllowLCSDFADataType;

        public static bool GetSaveTextureForcePNGFormat() => s_SaveTextureForcePNGFormat;
        public static void SetSaveTextureForcePNGFormat(bool onOff) { s_SaveTextureForcePNGFormat = onOff; }

        public static ulong GetFirstTimeValue() => s_FirstTimeValue;

        /// <summary>The host application's version number, kept for the engine's reports.</summary>
        public static void SetExternalApplicationVersionNumber(ulong versionNumber) { s_ExternalApplicationVersionNumber = versionNumber; }

        /// <summary>The process's error message queue (made on first use, never freed).</summary>
        public static void* GetLastErrorMessageQueue()
        {
            lock (s_Lock)
            {
                if (s_LastErrorMessageQueue == null)
                {
                    s_LastErrorMessageQueue = (ErrorMessageQueue*)Module1.NewCleared((ulong)sizeof(ErrorMessageQueue));
                    s_LastErrorMessageQueue->m_Messages = GCHandle.Alloc(new List<string>());
                }
                return s_LastErrorMessageQueue;
            }
        }

        /// <summary>Appends a message to the error queue.</summary>
        public static void AddLastErrorMessage(string message)
        {
            ErrorMessageQueue* queue = (ErrorMessageQueue*)GetLastErrorMessageQueue();
            lock (s_Lock)
            {
                List<string> messages = (List<string>)queue->m_Messages.Target;
                messages.Add(message);
                queue->m_Count = messages.Count;
            }
        }

        /// <summary>
        /// Removes the oldest count messages: a caller that read the count and then clears with it
        /// removes exactly what it saw, not messages that came in after.
        /// </summary>
        public static void ClearLastErrorMessageQueue(long count)
        {
            ErrorMessageQueue* queue = (ErrorMessageQueue*)GetLastErrorMessageQueue();
            lock (s_Lock)
            {
                List<string> messages = (List<string>)queue->m_Messages.Target;
                messages.RemoveRange(0, (int)Math.Max(0, Math.Min(count, messages.Count)));
                queue->m_Count = messages.Count;
            }
        }
    }
}
