namespace VelneBex;

/// <summary>
/// Printf function should be implementated by eventhandler.
/// </summary>
public delegate void OnPrintfFromMelsaRenEvent(string msg, int ErrorIndicator);
