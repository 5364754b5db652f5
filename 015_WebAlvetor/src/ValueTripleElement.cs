/*
 * Holds two lists of doubles, each expected to have three entries, plus a nullable threshold, and
 * writes them under three StringTable keys. The firstValues and secondValues fields receive algj()
 * only for the length of their loop in WriteTo and are reset to null afterwards. This mirrors the
 * element's own algk(writer) and algk(null). ResolveKeyFlags treats all three keys as Direct,
 * while CollectKeys lists only the first.
 */
using System;
using System.Collections;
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
internal sealed partial class ValueTripleElement : WebAlvetor.IG.Elements.Element {
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected WebAlvetor.IG.Elements.AtomicArrayElement<double> firstValues = null;
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected WebAlvetor.IG.Elements.AtomicArrayElement<double> secondValues = null;
public ValueTripleElement() {}
public ValueTripleElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this() {
if (!IsValid(atom, context)) {
throw new System.ArgumentException(StringTable.adwg(1990498551));
}}
public ValueTripleElement(ParseContext context) : this() {
if (!IsValid(context)) {
throw new System.ArgumentException(StringTable.adwg(1990500139));
}}
public ValueTripleElement(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default) : this() {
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
keys.AddRange(new string[]{StringTable.adwg(1990496525)});
}
public override ElementFlags ResolveKeyFlags(string key) {
ElementFlags flags = base.ResolveKeyFlags(key);
if (flags != 0) {
return flags;
}
if (key == StringTable.adwg(1990496525) || key == StringTable.adwg(1990496542) || key == StringTable.adwg(1990510795)) {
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
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496525));
System.Collections.Generic.IList<double> first = GetFirstValues();
// Only the first list reports null with __n939bf9a9f8b22deef6899a7c. A null second list leaves its
// key with nothing after it.
if (first == null) {
writer.__n939bf9a9f8b22deef6899a7c();
}
int firstIndex;
if (first != null) {
int firstCount = first.Count;
// A wrong length is reported with 3 and the actual count, and the loop still visits every actual
// entry, so a four-entry list is checked at indices 0 to 3.
if (firstCount != 3) {
writer.__n5db584360d07c81a5d3b3759(3, firstCount);
}
try {
// The try/finally puts firstValues back to null even when the loop throws.
firstValues.algk(algj());
for(firstIndex = 0; firstIndex < firstCount; firstIndex++) {
double firstValue = first[firstIndex];
// Zero is written here, but the second loop uses a strict comparison. So a 0.0 in the first list
// reaches the writer and a 0.0 in the second does not.
if (firstValue <= 0d) {
// double.ToString() uses the current culture, so -1.5 may come out as "-1,5".
writer.__nb37deacc37298ade0c624e89(firstValue.ToString());
}
}
} finally {
firstValues.algk(null);
}}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496542));
System.Collections.Generic.IList<double> second = GetSecondValues();
int secondIndex;
if (second != null) {
int secondCount = second.Count;
if (secondCount != 3) {
writer.__n5db584360d07c81a5d3b3759(3, secondCount);
}
try {
secondValues.algk(algj());
for(secondIndex = 0; secondIndex < secondCount; secondIndex++) {
double secondValue = second[secondIndex];
if (secondValue < 0d) {
writer.__nb37deacc37298ade0c624e89(secondValue.ToString());
}
}
} finally {
secondValues.algk(null);
}}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990510795));
double? threshold = GetThreshold();
// This is a lifted comparison on double?, so a null threshold compares as false and nothing is
// written after the key.
if (threshold <= 0d) {
writer.__nb37deacc37298ade0c624e89(threshold.ToString());
}
} catch (System.Exception error) {
writer.__n5af374e949600c2c55db5594(this, error);
} finally {
algk(null);
writer.__nc727bfa483894b81e42e2a03(this);
}}
public double? GetThreshold() {
return alhf(StringTable.adwg(1990510795));
}
public void SetThreshold(double? value) {
alhg(StringTable.adwg(1990510795), value);
}
public override void ClearFields() {
base.ClearFields();
// Only these two fields are cleared here; the threshold is read through alhf and is not touched.
firstValues = null;
secondValues = null;
}}
