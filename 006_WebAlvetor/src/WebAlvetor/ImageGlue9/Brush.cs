namespace WebAlvetor.ImageGlue9;

/// <summary>
/// The base brush holds the cloner it was created from; Dispose and Push do nothing at this level.
/// </summary>
public abstract class Brush : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal ObjectCloner _root;

    /// <summary>
    /// Returns a copy of a Brush
    /// </summary>
    public abstract Brush Clone();

    private Brush() { }

    internal Brush(ObjectCloner brush)
    {
        _root = brush;
    }

    public void Dispose() { }

    internal virtual void Push() { }
}
