/*
 * Extends ColorSpaceElement with one nested DoubleTripleElement, written under a single
 * StringTable key after the base output. ResolveKeyFlags falls back to Direct for every key the
 * base leaves at zero, so no key ever resolves to zero.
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
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.Emulators;
using WebAlvetor.IG.Xembeds;
internal sealed partial class TripleColorSpaceElement : ColorSpaceElement {
public TripleColorSpaceElement() {}
public TripleColorSpaceElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this() {
if (!IsValid(atom, context)) {
throw new System.ArgumentException(StringTable.adwg(1990498551));
}}
public TripleColorSpaceElement(ParseContext context) : this() {
if (!IsValid(context)) {
throw new System.ArgumentException(StringTable.adwg(1990500139));
}}
public TripleColorSpaceElement(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this() {
if (mode == InitMode.Enabled) {
algc(true);
}
if (mode == InitMode.Disabled) {
algc(false);
}
__ne206b58d82add01ce440cdd3(source.algm());
}
public override ElementFlags ResolveKeyFlags(string key) {
ElementFlags flags = base.ResolveKeyFlags(key);
// A key the base already flags keeps those flags, and an unrecognised key returns Direct.
if (flags != 0) {
return flags;
}
return ElementFlags.Direct;
}
public override void WriteTo(ElementWriter writer) {
try {
if (!writer.__n44b977c5a62e178b77d1971d(this)) {
return;
}
base.WriteTo(writer);
algk(writer);
// The key is always written. A missing triple gets the writer's __n939bf9a9f8b22deef6899a7c call,
// and a present one writes itself with the same writer.
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496559));
DoubleTripleElement triple = GetTripleElement();
if (triple == null) {
writer.__n939bf9a9f8b22deef6899a7c();
}
if (triple != null) {
triple.WriteTo(writer);
}} catch (System.Exception error) {
writer.__n5af374e949600c2c55db5594(this, error);
} finally {
algk(null);
writer.__nc727bfa483894b81e42e2a03(this);
}}
}
