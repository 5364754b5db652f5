using System;
using System.Diagnostics;

namespace WebAlvetor.ImageGlue8;

/// <summary>
/// Defines an object used to fill the interiors of shapes.
/// </summary>
public abstract class Brush : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ObjectCloner _root;

    /// <summary>
    /// Creates an exact copy of this Brush.
    /// </summary>
    /// <returns>A new Brush that is an exact copy of this Brush</returns>
    public abstract Brush Clone();

    #pragma warning disable CS8618 // Non-nullable field is uninitialized.
    /// <summary>
    /// This constructor is private, so derived types must supply the object through the internal
    /// constructor.
    /// </summary>
    private Brush() { }
    #pragma warning restore CS8618 // Non-nullable field is uninitialized.

    internal Brush(ObjectCloner brush)
    {
        _root = brush;
    }

    /// <summary>
    /// Releases all resources used by this Brush
    /// </summary>
    public void Dispose() { }

    internal virtual void Push() { }
}
