/// <summary>
/// A parameterless delegate that produces a ResultValue when called.
/// </summary>
internal delegate ResultValue ResultFactory();
