/// <summary>
/// A sealed Atom subtype for null atoms. The public constructor creates a fresh handle flagged
/// AtomFlags.Null, and the internal one wraps an existing handle. Equality and ordering both pass
/// straight to the base Atom implementation.
/// </summary>
[global::System.ComponentModel.Category("Component")]
internal sealed class AtomNull : WebAlvetor.IG.Atoms.Atom, System.IEquatable<AtomNull>, System.IComparable<AtomNull>
{
    /// <summary>
    /// Wraps a handle that already exists instead of creating a new one.
    /// </summary>
    internal AtomNull(AtomHandle handle) : base(handle) { }

    /// <summary>
    /// Create a <see cref="AtomNull" />.
    /// </summary>
    [global::System.ComponentModel.Category("Settings")]
    [global::System.ComponentModel.Description("Create a null atom.")]
    public AtomNull() { Handle = AtomHandle.Create(AtomFlags.Null); }

    /// <summary>
    /// Check whether the two NullAtoms are the same.
    /// </summary>
    [global::System.ComponentModel.Category("Settings")]
    [global::System.ComponentModel.Description("Test whether the two NullAtoms are the same.")]
    public bool Equals(AtomNull other) { return base.Equals(other); }

    public int CompareTo(AtomNull other) { return base.CompareTo(other); }
}
