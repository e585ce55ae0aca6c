namespace VelneBex;

/// <summary>
/// OnProgressFunc should be a progress delegate for long operations. Should be implemented by the GUI.
/// </summary>
public delegate void OnProgressChangedEvent(int percentage);
