using System;
using System.ComponentModel;
using WebAlvetor.IG.Atoms;

/// <summary>
///   An ICC color profile. An ICC profile accurately defines a color space.
/// </summary>
[Category("Component")]
internal sealed partial class IccProfile : StreamObject, IEquatable<IccProfile>
{
    internal IccProfile(NativeThingHandle la, ObjectCollection lb)
        : base(la, lb)
    {
    }

    /// <summary>
    ///   IccProfile constructor.
    /// </summary>
    [Category("Settings")][Description("IccProfile constructor.")]
    public IccProfile(ObjectCollection ld, string le) :
        base(le, ManifestStrings.ResolveString(-42373440))
    {
        // A null collection leaves the profile unattached.
        if (ld != null)
            ld.AddObject(this);
    }

    /// <summary>
    ///   IccProfile constructor.
    /// </summary>
    [Category("Settings")][Description("IccProfile constructor.")]
    public IccProfile(ObjectCollection lf, byte[] lg) :
        base(lg, ManifestStrings.ResolveString(-42373440))
    {
        if (lf != null)
            lf.AddObject(this);
    }

    /// <summary>
    ///   Test whether the two IccProfiles are the same.
    /// </summary>
    [Category("Settings")][Description("Test whether the two IccProfiles are the same.")]
    public bool Equals(IccProfile other)
    {
        return base.Equals(other);
    }

    /// <summary>
    ///   Set the raw binary content of the stream.
    /// </summary>
    [Category("Settings")][Description("Set the raw binary content of the stream.")]
    public override void SetData(byte[] lh)
    {
        // Raw profile bytes cannot replace an encoded stream.
        if (IsEncoded)
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42373423));
        // 128 bytes is the size of the ICC profile header, so shorter data cannot hold one.
        if (lh.Length < 128)
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42373362));
        // The ICC header keeps the signature 'acsp' at bytes 36 to 39.
        if (lh[36] != 0x61 || lh[37] != 0x63 || lh[38] != 0x73 || lh[39] != 0x70)
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42373269));
        base.SetData(lh);
        // Keeps this object reachable until the native-backed data has been set.
        GC.KeepAlive(this);
    }

    /// <summary>
    ///   The alternate color space for this ICC color profile. This represents
    ///   the base non-ICC color space.
    /// </summary>
    [Category("Settings")][Description("The alternate color space for this ICC color profile. This represents the base non-ICC color space.")]
    public ColorSpaceKind AlternateColorSpace
    {
        get
        {
            Atom alternate = Atom.GetChild(Content, ManifestStrings.ResolveString(-42023442));
            if (alternate == null)
            {
                // When the entry is not found, the object is bound and the lookup is tried once
                // more.
                bind();
                alternate = Atom.GetChild(Content, ManifestStrings.ResolveString(-42023442));
            }
            return ColorSpaceConverter.ParseColorSpaceType(this, alternate);
        }
    }
}
