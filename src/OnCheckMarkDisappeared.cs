/// <summary>
/// Called when a check mark has disappeared.
/// </summary>
public delegate void OnCheckMarkDisappeared();
