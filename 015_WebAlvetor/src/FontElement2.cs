/*
 * Represents an element with three text entries and a nested child collection, written in a fixed
 * key order. The first two texts use alhb and alhc, while the third uses alhh and alhi.
 * CollectKeys lists all four keys and ResolveKeyFlags flags them as Text. WriteTo reads the
 * collection through GetChildren, and ClearFields drops the children field.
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
internal sealed partial class FontElement2 : WebAlvetor.IG.Elements.Element {
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected ElementCollection2<WebAlvetor.IG.Elements.Element> children = null;
public FontElement2() {}
public FontElement2(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this() {
if (!IsValid(atom, context)) {
throw new System.ArgumentException(StringTable.adwg(1990498551));
}}
public FontElement2(ParseContext context) : this() {
if (!IsValid(context)) {
throw new System.ArgumentException(StringTable.adwg(1990500139));
}}
public FontElement2(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this() {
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
keys.AddRange(new string[]{StringTable.adwg(1990524616), StringTable.adwg(1990499613), StringTable.adwg(1990524530), StringTable.adwg(1990475343)});
}
public override ElementFlags ResolveKeyFlags(string key) {
ElementFlags flags = base.ResolveKeyFlags(key);
if (flags != 0) {
return flags;
}
if (key == StringTable.adwg(1990524616) || key == StringTable.adwg(1990499613) || key == StringTable.adwg(1990524530) || key == StringTable.adwg(1990475343)) {
flags = ElementFlags.Text;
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
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
string firstText = GetFirstText();
// A null text makes the writer call __n939bf9a9f8b22deef6899a7c. A text equal to the StringTable
// entry compared below writes nothing after the key. Any other non-null text is written with
// __nb37deacc37298ade0c624e89.
if (firstText == null) {
writer.__n939bf9a9f8b22deef6899a7c();
}
if (firstText != StringTable.adwg(1990482199)) {
// A null text passes the outer inequality, so this inner check keeps it from being written.
if (firstText != null) {
writer.__nb37deacc37298ade0c624e89(firstText);
}}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
string secondText = GetSecondText();
if (secondText == null) {
writer.__n939bf9a9f8b22deef6899a7c();
}
// Follows the same pattern as the first text, compared against a different StringTable entry.
if (secondText != StringTable.adwg(1990487379)) {
if (secondText != null) {
writer.__nb37deacc37298ade0c624e89(secondText);
}}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524530));
ElementCollection2<WebAlvetor.IG.Elements.Element> childList = GetChildren();
if (childList == null) {
writer.__n939bf9a9f8b22deef6899a7c();
}
// The collection writes its own contents with the same writer.
if (childList != null) {
childList.WriteTo(writer);
}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990475343));
// Only a null third text produces a writer call here; a non-null value is not written under this
// key.
if (GetThirdText() == null) {
writer.__n939bf9a9f8b22deef6899a7c();
}} catch (System.Exception error) {
writer.__n5af374e949600c2c55db5594(this, error);
} finally {
algk(null);
writer.__nc727bfa483894b81e42e2a03(this);
}}
public string GetFirstText() {
return alhb(StringTable.adwg(1990524616));
}
public void SetFirstText(string value) {
alhc(StringTable.adwg(1990524616), value);
}
public string GetSecondText() {
return alhb(StringTable.adwg(1990499613));
}
public void SetSecondText(string value) {
alhc(StringTable.adwg(1990499613), value);
}
public string GetThirdText() {
return alhh(StringTable.adwg(1990475343));
}
public void SetThirdText(string value) {
alhi(StringTable.adwg(1990475343), value);
}
public override void ClearFields() {
base.ClearFields();
// Only the collection is held in a field; the text values are reached through accessors, so
// nothing else is reset here.
children = null;
}}
