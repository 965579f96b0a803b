/// <summary>
/// Void callback type whose only argument is an int named idx.
/// </summary>
public delegate void OnChangeSelectedCallback(int idx);
