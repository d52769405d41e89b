/// <summary>
/// Callback type that takes one ThreadData value and returns nothing.
/// </summary>
public delegate void ThreadDataCallback(ThreadData data);
