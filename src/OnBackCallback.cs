/// <summary>
/// Parameterless void callback type, the same shape as OnEndCallback and ContextMenuCallback.
/// </summary>
public delegate void OnBackCallback();
