namespace VelneBex
{
    /// <summary>
    /// A parameterless raise method of a viewer object, queued with BeginInvoke when an event is
    /// raised off the viewer's thread.
    /// </summary>
    public delegate void ViewerObjectRaiseEventDelegate();
}
