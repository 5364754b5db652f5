/*
 * Walks a FieldCollection by index and yields each ElementRef in order. It refuses to continue if
 * the collection's Count changes after the enumerator was created.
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
internal sealed class ElementRefEnumerator : System.Collections.Generic.IEnumerator<ElementRef>, System.Collections.IEnumerator, System.IDisposable {
private FieldCollection fields = null;
private int index = 0;
private int count = 0;
private ElementRef current = null;
public ElementRefEnumerator(FieldCollection source) {
fields = source;
index = -1;
// Count is captured once, and Reset does not refresh it, so this snapshot lasts for the
// enumerator's whole life.
count = fields.Count;
current = null;
}
void System.IDisposable.Dispose() {
}
public ElementRef Current {
get {
// Before the first MoveNext, index is -1, and after the last it is at least count, so both cases
// throw. For two fields, MoveNext returns true at index 0 and 1 and false at 2.
if (index < 0 | index >= count) {
throw new System.InvalidOperationException();
}
return current;
}}
object System.Collections.IEnumerator.Current {
get {
return Current;
}}
public bool MoveNext() {
index++;
current = null;
// Any change in Count since construction throws, even when index is already past the end.
if (count != fields.Count) {
throw new System.InvalidOperationException(StringTable.adwg(1990458251));
}
if (index < 0 | index >= count) {
return false;
}
current = fields[index];
return true;
}
public void Reset() {
index = -1;
current = null;
}}
