/*
 * Holds up to three child elements and writes each StringTable key followed by that child's own
 * output. WriteTo reads the children through GetFirstChild, GetSecondChild and GetThirdChild.
 * ClearFields drops the three backing fields. ResolveKeyFlags marks all three keys as Direct,
 * while CollectKeys appends only the first of them.
 */
using System;
using System.Collections.Generic;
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
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Emulators;
using WebAlvetor.IG.Xembeds;
internal sealed partial class ElementGroup4 : WebAlvetor.IG.Elements.Element {
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected WebAlvetor.IG.Elements.Element firstChild = null;
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected WebAlvetor.IG.Elements.Element secondChild = null;
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected WebAlvetor.IG.Elements.Element thirdChild = null;
public ElementGroup4() {}
public ElementGroup4(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this() {
if (!IsValid(atom, context)) {
throw new System.ArgumentException(StringTable.adwg(1990498551));
}}
public ElementGroup4(ParseContext context) : this() {
if (!IsValid(context)) {
throw new System.ArgumentException(StringTable.adwg(1990500139));
}}
public ElementGroup4(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this() {
if (mode == InitMode.Enabled) {
algc(true);
}
if (mode == InitMode.Disabled) {
algc(false);
}
__ne206b58d82add01ce440cdd3(source.algm());
}
public override bool IsValid(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) {
return base.IsValid(atom, context) && (object) algo() is AtomDictionary;
}
internal override void CollectKeys(System.Collections.Generic.List<string> keys) {
base.CollectKeys(keys);
// Base keys come first, and only one key is appended here, so the list holds one of the three keys
// that ResolveKeyFlags recognises.
keys.AddRange(new string[]{StringTable.adwg(1990503333)});
}
public override ElementFlags ResolveKeyFlags(string key) {
ElementFlags flags = base.ResolveKeyFlags(key);
if (flags != 0) {
return flags;
}
if (key == StringTable.adwg(1990503333) || key == StringTable.adwg(1990515619) || key == StringTable.adwg(1990499597)) {
flags = ElementFlags.Direct;
}
return flags;
}
public override void WriteTo(ElementWriter writer) {
try {
if (!writer.__n44b977c5a62e178b77d1971d(this)) {
return;
}
base.WriteTo(writer);
algk(writer);
// Each key is written whether or not its child exists. A null child leaves the key with nothing
// after it, and a non-null child is passed the same writer.
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990503333));
WebAlvetor.IG.Elements.Element first = GetFirstChild();
if (first != null) {
if (first != null) {
first.WriteTo(writer);
}}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990515619));
WebAlvetor.IG.Elements.Element second = GetSecondChild();
if (second != null) {
if (second != null) {
second.WriteTo(writer);
}}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499597));
WebAlvetor.IG.Elements.Element third = GetThirdChild();
if (third != null) {
if (third != null) {
third.WriteTo(writer);
}}
} catch (System.Exception error) {
// An exception thrown out of a child's WriteTo also lands here. It stops the remaining keys from
// being written, but the closing call in finally still runs.
writer.__n5af374e949600c2c55db5594(this, error);
} finally {
algk(null);
writer.__nc727bfa483894b81e42e2a03(this);
}}
public override void ClearFields() {
base.ClearFields();
// The base is cleared first, then the three fields, which leaves the element with no children to
// write.
firstChild = null;
secondChild = null;
thirdChild = null;
}
private static class DefaultHolder {
/// <summary>
/// Stays null, since nothing in this file assigns it.
/// </summary>
public static WebAlvetor.IG.Elements.Element.ElementDefault Default = null;
}}
