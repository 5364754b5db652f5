/*
 * ParseContext subtype built from a key and a resolver whose typed Equals defers entirely to
 * ParseContext.Equals and adds no state of its own.
 */
using System;
using System.ComponentModel;

[Category ("Component")]
internal sealed class GraphicsState : ParseContext, IEquatable<GraphicsState>
{
    internal GraphicsState (ElementContextKey key, AtomResolver2 resolver) : base (key, resolver)
    {
    }
    [Category ("Settings")]
    [Description ("Test whether the two GraphicsStates are the same.")]
    public bool Equals (GraphicsState other)
    {
        return base.Equals ((ParseContext) other);
    }
}
