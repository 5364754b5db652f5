using System;
using System.Text;
using System.IO;
using WebAlvetor.AdobeGlue;
using WebAlvetor.ImageGlue;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Objects;
using WebAlvetor.IG.Streams;
using WebAlvetor.IGTypes;
using WebAlvetor.IG.IPTC;
using System.ComponentModel;
using WebAlvetor.ImageGlue.Internal;
namespace WebAlvetor.ImageGlue {
/// <summary>
/// Stream object holding an ICC profile. SetData only accepts uncompressed data that carries a
/// valid ICC header.
/// </summary>
[Category("Component")]internal sealed class IccProfile : StreamObject,System.IEquatable<IccProfile> {
///<summary>
///The IccProfile constructor is used to create a new IccProfile with an associated ImageGlue object.
///</summary>
///<param name="owner">Reference to an ImageGlue object to which this object will be added.  This can be null.</param>
///<param name="name">The name of this object.</param>
[Category("Settings")][Description("IccProfile constructor.")]public IccProfile(HandleWrapper owner,string name):base(name,StringTable.GetString(1402525802)){if(owner!=null)owner.Add(this);
}
///<summary>
///The IccProfile constructor is used to create a new IccProfile with an associated ImageGlue object.
///</summary>
///<param name="owner">Reference to an ImageGlue object to which this object will be added.  This can be null.</param>
///<param name="data">A raw stream object, optionally flate encoded.</param>
[Category("Settings")][Description("IccProfile constructor.")]public IccProfile(HandleWrapper owner,byte[] data):base(data,StringTable.GetString(1402525802)){if(owner!=null)owner.Add(this);
}
internal IccProfile(NativeHandle2 handle,HandleWrapper owner):base(handle,owner) {
}
///<summary>
///Test whether the two IccProfiles are the same.
///</summary>
///<param name="other">The target IccProfile.</param>
[Category("Settings")][Description("Test whether the two IccProfiles are the same.")]public bool Equals(IccProfile other) {
return base.Equals(other);}
///<summary>
///Set the raw binary content of the stream.
///</summary>
///<param name="data">An array of bytes to be stored, optionally flate coded.</param>
[Category("Settings")][Description("Set the raw binary content of the stream.")]public override void SetData(byte[] data) {
if (IsCompressed) throw IGException.Create(StringTable.GetString(1402525819));
// The ICC header is 128 bytes, so this check also ensures indexes 36 to 39 exist before the
// signature test reads them.
if (data.Length<128) throw IGException.Create(StringTable.GetString(1402525780));
// The ICC header stores the profile file signature "acsp" at bytes 36 to 39. Data without it is
// refused before anything is stored.
if (data[36]!='a'||data[37]!='c'||data[38]!='s'||data[39]!='p') throw IGException.Create(StringTable.GetString(1402525745));
base.SetData(data);
// Keeps this wrapper reachable until the base store has returned.
GC.KeepAlive(this);
}
///<summary>
///The alternate color space for this ICC color profile.  This represents the base non-ICC color space.
///</summary>
[Category("Settings")][Description("The alternate color space for this ICC color profile. This represents the base non-ICC color space.")]public WebAlvetor.IG.Objects.ColorSpaceType AlternateColorSpace {get {
Atom atom=Atom.GetItem(DictAtom,StringTable.GetString(1402955492));
// If the entry is absent, resolve the object and look once more. The atom may still be null when
// it is passed on.
if (atom==null) {
Resolve();
atom=Atom.GetItem(DictAtom,StringTable.GetString(1402955492));
}
return GrayConversion.GetColorSpaceType(this,atom);
}
}
}
}
