/*
 * Wraps a byte stream whose contents must pass a header check before they are stored, and reads
 * its alternate colour space from the stream dictionary. The public constructors take a file path
 * or a byte array and pass the same fixed type string to the base stream. When a resolver is
 * given, they register the new object with it. SetData guards every later content change.
 * AlternateColorSpace loads the alternate entry on first use when the dictionary lacks it.
 */
using System;
[System.ComponentModel.Category("Component")]
internal sealed partial class IccProfile : ContentStream, System.IEquatable<IccProfile>
{
    /// <summary>
    /// Used when the object is built from an existing key; this constructor makes no Register call
    /// of its own.
    /// </summary>
    internal IccProfile(ElementContextKey key, AtomResolver2 resolver) : base(key, resolver)
    {
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("IccProfile constructor.")]
    public IccProfile(AtomResolver2 resolver, string path) : base(path, StringTable.Get(1990459374))
    {
        // A null resolver is allowed and leaves the new profile unregistered.
        if (resolver != null)
        {
            resolver.Register(this);
        }
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("IccProfile constructor.")]
    public IccProfile(AtomResolver2 resolver, byte[] data) : base(data, StringTable.Get(1990459374))
    {
        if (resolver != null)
        {
            resolver.Register(this);
        }
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Test whether the two IccProfiles are the same.")]
    public bool Equals(IccProfile other)
    {
        return base.Equals(other);
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Set the raw binary content of the stream.")]
    public override void SetData(byte[] data)
    {
        // Checks run in a fixed order: read-only first, then length, then signature, so a
        // read-only stream rejects even valid data.
        if (IsReadOnly)
        {
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.Get(1990459391));
        }
        // Short data is rejected before bytes 36 to 39 are indexed, which keeps the signature
        // check in range. A null array fails here on Length.
        if (data.Length < 128)
        {
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.Get(1990458912));
        }
        // Each of the four bytes at offsets 36 to 39 must equal its fixed value; one mismatch
        // rejects the whole buffer.
        if (data[36] != 97 || data[37] != 99 || data[38] != 115 || data[39] != 112)
        {
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.Get(1990458949));
        }
        base.SetData(data);
        // Keeps this object reachable until base.SetData has returned.
        System.GC.KeepAlive(this);
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The alternate color space for this ICC color profile. This represents the base non-ICC color space.")]
    public ColorSpaceKind AlternateColorSpace
    {
        get
        {
            WebAlvetor.IG.Atoms.Atom alternate = WebAlvetor.IG.Atoms.Atom.GetItem(DictionaryAtom, StringTable.Get(1990481088));
            if (alternate == null)
            {
                // When the entry is missing, LoadAlternate runs and the lookup is repeated. The
                // second result goes to ResolveColorSpaceType whether or not it was found.
                LoadAlternate();
                alternate = WebAlvetor.IG.Atoms.Atom.GetItem(DictionaryAtom, StringTable.Get(1990481088));
            }
            return ColorSpace4.ResolveColorSpaceType(this, alternate);
        }
    }
}
