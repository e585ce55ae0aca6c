using System.Linq;

namespace VelneBex;

/// <summary>
/// Return values.
/// </summary>
public enum RetVal
{
    /// <summary>
    /// success
    /// </summary>
    Success = 0x00000000,
    /// <summary>
    /// failed
    /// </summary>
    Failed,
    /// <summary>
    /// null pointer, check input parameter
    /// </summary>
    NullPointerError,
    /// <summary>
    /// Only Success has an explicit value, and the rest count up from it, so Ignored is 3 and
    /// FileOpenFailed is 4. Inserting a member shifts every later code, so add new ones at the end.
    /// </summary>
    Ignored,
    FileOpenFailed,
    FileIOError,
    /// <summary>
    /// file format could not be deduced from file extension or file content
    /// </summary>
    FileFormatUnknown,
    /// <summary>
    /// file format error
    /// </summary>
    FileFormatError,
    /// <summary>
    /// out of memory
    /// </summary>
    OutOfMemory,
    /// <summary>
    /// functionality currently unsupported
    /// </summary>
    Unsupported,
    /// <summary>
    /// Implicit value 10, which follows Unsupported (9).
    /// </summary>
    AlreadyExists,
    /// <summary>
    /// context already initialized (includes already running VKObjects)
    /// </summary>
    AlreadyInitialized,
    CouldNotBeFound,
    InvalidInputData,
    NeedMoreUserInput,
    MaxRecursionDepthReached,
    /// <summary>
    /// Implicit value 16. Zero (Success) is the only success code, and every nonzero value is some
    /// other result.
    /// </summary>
    UserBreak,
    UnknownError,
    DataTypeMismatch,
    /// <summary>
    /// indicates that the object was deserialized from an older version of the software
    /// </summary>
    VersionMismatch,
    /// <summary>
    /// When deserializing found another object-id in hashtable of serializer, should never happen.
    /// </summary>
    DeserializationObjectCollision,
    NotInitialized,
    TimeoutOccured,
    LinearEquationSolverFailed,
    /// <summary>
    /// The requested action has not been implemented
    /// </summary>
    Unimplemented,
    /// <summary>
    /// Implicit value 25. Its position fixes the numbers of the three members after it.
    /// </summary>
    TryAgain,
    /// <summary>
    /// The geometric data does not allow further processing, e.g. preparation margin does
    /// not form a closed curve
    /// </summary>
    StructuralInconsistencies,
    /// <summary>
    /// There is no encryption key available for deserialization via the server, although a 
    /// decryption shall be done
    /// </summary>
    EncryptionKeyMissing,
    /// <summary>
    /// The GPU cannot allocate more memory
    /// </summary>
    OutOfMemoryGPU,
    /// <summary>
    /// indicates that a certain precision is required but e.g. cannot be reached by an iterative method
    /// </summary>
    PrecisionNotReached,
};
