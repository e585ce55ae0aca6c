using System;

namespace VelneBex;

/// <summary>
/// Releases the id in the Viewerhash Table.
/// </summary>
[Serializable]
public delegate void DelegateReleaseViewerObjectID(int id);
