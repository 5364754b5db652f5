/// <summary>
/// An event delegate taking a sender and StatusEventArgs, following the standard .NET event
/// pattern.
/// </summary>
internal delegate void StatusHandler(object sender, StatusEventArgs e);
