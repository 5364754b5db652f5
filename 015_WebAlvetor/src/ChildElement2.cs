/*
 * Models a dictionary-backed element with three optional numeric values. Each value is read and
 * written through alhf and alhg under a key from StringTable. The same three keys are flagged
 * Numeric in ResolveKeyFlags and visited in that order by WriteTo, so a key changed in one place
 * must be changed in the others.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO.Compression;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Permissions;
using Microsoft.Win32;
using WebAlvetor.IG;
using WebAlvetor.IG.Annotations;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Barcodes;
using WebAlvetor.IG.Codecs;
using WebAlvetor.IG.Content;
using WebAlvetor.IG.Emulators;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Xembeds;
internal sealed class ChildElement2 : WebAlvetor.IG.Elements.Element {
public ChildElement2() {}
public ChildElement2(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this() {
if (!IsValid(atom, context)) {
throw new System.ArgumentException(StringTable.adwg(1990498551));
}}
public ChildElement2(ParseContext context) : this() {
if (!IsValid(context)) {
throw new System.ArgumentException(StringTable.adwg(1990500139));
}}
/// <summary>
/// algc is only called for Enabled or Disabled, so InitMode.Default leaves it as the base set it.
/// In every mode the state is then taken from source.algm().
/// </summary>
public ChildElement2(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this() {
if (mode == InitMode.Enabled) {
algc(true);
}
if (mode == InitMode.Disabled) {
algc(false);
}
__ne206b58d82add01ce440cdd3(source.algm());
}
public override bool IsValid(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) {
// Casting to object makes the is test false when algo() returns null, so an element without a
// dictionary fails validation even if the base check passes.
return base.IsValid(atom, context) && (object) algo() is AtomDictionary;
}
public override ElementFlags ResolveKeyFlags(string key) {
ElementFlags flags = base.ResolveKeyFlags(key);
// A nonzero base result wins. Only keys the base leaves at zero are compared with the three value
// keys, and any other key returns zero.
if (flags != 0) {
return flags;
}
if (key == StringTable.adwg(1990481040) || key == StringTable.adwg(1990477270) || key == StringTable.adwg(1990477260)) {
flags = ElementFlags.Numeric;
}
return flags;
}
public override void WriteTo(ElementWriter writer) {
// Exceptions go to the writer with this element instead of propagating. The finally block also
// runs after the early return below, so algk is always reset to null and the closing writer call
// is always made.
try {
if (!writer.__n44b977c5a62e178b77d1971d(this)) {
return;
}
base.WriteTo(writer);
algk(writer);
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990481040));
GetFirstValue();
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990477270));
GetSecondValue();
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990477260));
GetThirdValue();
} catch (System.Exception error) {
writer.__n5af374e949600c2c55db5594(this, error);
} finally {
algk(null);
writer.__nc727bfa483894b81e42e2a03(this);
}}
public double? GetFirstValue() {
return alhf(StringTable.adwg(1990481040));
}
public void SetFirstValue(double? value) {
alhg(StringTable.adwg(1990481040), value);
}
public double? GetSecondValue() {
return alhf(StringTable.adwg(1990477270));
}
public void SetSecondValue(double? value) {
alhg(StringTable.adwg(1990477270), value);
}
public double? GetThirdValue() {
return alhf(StringTable.adwg(1990477260));
}
public void SetThirdValue(double? value) {
alhg(StringTable.adwg(1990477260), value);
}
public override void ClearFields() {
base.ClearFields();
}}
