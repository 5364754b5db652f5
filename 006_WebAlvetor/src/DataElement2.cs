/*
 * Wraps a metadata element that holds nine arrays of doubles, one text sub-element, and several
 * single name, number and flag entries, each stored under a key that ManifestStrings resolves. The
 * constructors bind the element in one of three ways: to an atom and an indirect object, to an
 * indirect object alone, or to another element's document with a chosen ownership. CollectKeys and
 * GetKeyKind report which keys the class recognises. Accept walks those keys in a fixed order with
 * a ContentVisitor. The typed getter and setter pairs read and write single values by key, and
 * ResetElements drops the cached sub-elements after the base reset.
 */
using System;

using System.Collections.Generic;

using System.Diagnostics;

using WebAlvetor.IG;

using WebAlvetor.IG.Atoms;

using WebAlvetor.IG.Elements;

internal sealed partial class DataElement2 : MetadataElement {

/// <summary>
/// Each array field is attached to the current visitor only while Accept walks its list, and a
/// finally block detaches it again.
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]

protected AtomicArrayElement<double> Minimums;

[DebuggerBrowsable(DebuggerBrowsableState.Never)]

protected AtomicArrayElement<double> Maximums;

[DebuggerBrowsable(DebuggerBrowsableState.Never)]

protected AtomicArrayElement<double> Offsets;

[DebuggerBrowsable(DebuggerBrowsableState.Never)]

protected AtomicArrayElement<double> Scales;

[DebuggerBrowsable(DebuggerBrowsableState.Never)]

protected AtomicArrayElement<double> Gains;

[DebuggerBrowsable(DebuggerBrowsableState.Never)]

protected AtomicArrayElement<double> Biases;

[DebuggerBrowsable(DebuggerBrowsableState.Never)]

protected AtomicArrayElement<double> Thresholds;

[DebuggerBrowsable(DebuggerBrowsableState.Never)]

protected AtomicArrayElement<double> Tolerances;

[DebuggerBrowsable(DebuggerBrowsableState.Never)]

protected AtomicArrayElement<double> Ranges;

[DebuggerBrowsable(DebuggerBrowsableState.Never)]

protected TextElement6 Source;

/// <summary>
/// Leaves the element unbound; the other constructors chain here before binding.
/// </summary>
public DataElement2() {

}

/// <summary>
/// Throws ArgumentException when Initialize reports failure, so an instance built this way has
/// always been initialised.
/// </summary>
public DataElement2(Atom a, IndirectObject b) : this() {

if (!Initialize(a, b)) {

throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));

}

}

public DataElement2(IndirectObject a) : this() {

if (!Initialize(a)) {

throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));

}

}

/// <summary>
/// With CreateMode.Default, ownership keeps whatever the base sets; Owned and Shared set it
/// explicitly. The document always comes from a, so a null a throws NullReferenceException.
/// </summary>
public DataElement2(Element a, CreateMode b = CreateMode.Default) : this() {

if (b == CreateMode.Owned) {

SetOwnsAtom(true);

}

if (b == CreateMode.Shared) {

SetOwnsAtom(false);

}

AttachDocument(a.GetDocument());

}

/// <summary>
/// Appends ten keys after the base keys. GetKeyKind also accepts some keys that are not in this
/// list, so the two sets differ.
/// </summary>
internal override void CollectKeys(List<string> a) {

base.CollectKeys(a);

a.AddRange(new string[] {

ManifestStrings.ResolveString(-42070989),

ManifestStrings.ResolveString(-42070976),

ManifestStrings.ResolveString(-42009505),

ManifestStrings.ResolveString(-42009516),

ManifestStrings.ResolveString(-42009427),

ManifestStrings.ResolveString(-42009414),

ManifestStrings.ResolveString(-42070712),

ManifestStrings.ResolveString(-42009421),

ManifestStrings.ResolveString(-42009464),

ManifestStrings.ResolveString(-42073366)

});

}

/// <summary>
/// Any nonzero base result wins outright, and a null key returns the base result unchanged.
/// Otherwise the key's length and then one of its characters choose which resolved strings to
/// compare. Most unknown keys are therefore rejected without resolving any string.
/// </summary>
public override ElementFlags GetKeyKind(string a) {

ElementFlags b = base.GetKeyKind(a);

if (b != 0) {

return b;

}

if (a == null) {

return b;

}

// Lengths other than 1, 2, 4 and 7 fall through and keep the base result.
switch (a.Length) {

case 1:

// A one-character key of C, P, S or V is known without any string lookup.
switch (a[0]) {

case 'C':

case 'P':

case 'S':

case 'V':

b = ElementFlags.KnownKey;

break;

}

break;

case 2:

// For two-character keys the second character only picks the candidate group. The equality test
// still compares the whole key, so a key ending in 'P' is checked against exactly two resolved
// strings.
switch (a[1]) {

case 'P':

if (a == ManifestStrings.ResolveString(-42070976) || a == ManifestStrings.ResolveString(-42070712)) {

b = ElementFlags.KnownKey;

}

break;

case '1':

if (a == ManifestStrings.ResolveString(-42009505) || a == ManifestStrings.ResolveString(-42009516) || a == ManifestStrings.ResolveString(-42009471)) {

b = ElementFlags.KnownKey;

}

break;

case '2':

if (a == ManifestStrings.ResolveString(-42009427) || a == ManifestStrings.ResolveString(-42009414) || a == ManifestStrings.ResolveString(-42009442)) {

b = ElementFlags.KnownKey;

}

break;

case 'X':

if (a == ManifestStrings.ResolveString(-42009421)) {

b = ElementFlags.KnownKey;

}

break;

case 'Y':

if (a == ManifestStrings.ResolveString(-42009464)) {

b = ElementFlags.KnownKey;

}

break;

case 'S':

if (a == ManifestStrings.ResolveString(-42009449)) {

b = ElementFlags.KnownKey;

}

break;

case 'T':

if (a == ManifestStrings.ResolveString(-42009364)) {

b = ElementFlags.KnownKey;

}

break;

case 'R':

if (a == ManifestStrings.ResolveString(-42009371)) {

b = ElementFlags.KnownKey;

}

break;

}

break;

case 4:

if (a == ManifestStrings.ResolveString(-42045466)) {

b = ElementFlags.KnownKey;

}

break;

case 7:

if (a == ManifestStrings.ResolveString(-42070989)) {

b = ElementFlags.KnownKey;

}

break;

}

return b;

}

/// <summary>
/// Any exception thrown during the walk goes to ReportError with this element instead of
/// propagating.
/// </summary>
public override void Accept(ContentVisitor a) {

try {

// A false result from BeginElement skips the whole walk. The outer finally still clears the visitor and
// calls EndElement, so EndElement is always paired with Accept.
if (!a.BeginElement(this)) {

return;

}

// The base keys are visited first. SetVisitor then makes GetVisitor return a for the array walks
// and the Source check below.
base.Accept(a);

SetVisitor(a);

a.BeginKey(ManifestStrings.ResolveString(-42045466));

{

string b = GetLabel();

// The label reaches ProcessOperator only when it is non-null and differs from one specific
// resolved string.
if (b != ManifestStrings.ResolveString(-42009358) && b != null) {

a.ProcessOperator(b);

}

}

a.BeginKey(ManifestStrings.ResolveString(-42070989));

{

string b = GetCaption();

// A missing caption calls BeginBlock on the visitor.
if (b == null) a.BeginBlock();

if (b != ManifestStrings.ResolveString(-42009406) && b != null) {

a.ProcessOperator(b);

}

}

a.BeginKey(ManifestStrings.ResolveString(-42070976));

{

IList<double> b = GetMinimums();

if (b == null) a.BeginBlock();

if (b != null) {

int d = b.Count;

// The finally block detaches the visitor from the array field even if reading an entry throws.
try {

Minimums.SetVisitor(GetVisitor());

for (int e = 0; e < d; e++) {

double f = b[e];

}

} finally {

Minimums.SetVisitor(null);

}

}

}

a.BeginKey(ManifestStrings.ResolveString(-42009505));

{

IList<double> b = GetMaximums();

if (b == null) a.BeginBlock();

if (b != null) {

int d = b.Count;

try {

Maximums.SetVisitor(GetVisitor());

for (int e = 0; e < d; e++) {

double f = b[e];

}

} finally {

Maximums.SetVisitor(null);

}

}

}

a.BeginKey(ManifestStrings.ResolveString(-42009516));

{

IList<double> b = GetOffsets();

if (b == null) a.BeginBlock();

if (b != null) {

int d = b.Count;

try {

Offsets.SetVisitor(GetVisitor());

for (int e = 0; e < d; e++) {

double f = b[e];

}

} finally {

Offsets.SetVisitor(null);

}

}

}

a.BeginKey(ManifestStrings.ResolveString(-42009471));

{

string b = GetCaption3();

}

a.BeginKey(ManifestStrings.ResolveString(-42009427));

{

IList<double> b = GetScales();

if (b == null) a.BeginBlock();

if (b != null) {

int d = b.Count;

try {

Scales.SetVisitor(GetVisitor());

for (int e = 0; e < d; e++) {

double f = b[e];

}

} finally {

Scales.SetVisitor(null);

}

}

}

a.BeginKey(ManifestStrings.ResolveString(-42009414));

{

IList<double> b = GetGains();

if (b == null) a.BeginBlock();

if (b != null) {

int d = b.Count;

try {

Gains.SetVisitor(GetVisitor());

for (int e = 0; e < d; e++) {

double f = b[e];

}

} finally {

Gains.SetVisitor(null);

}

}

}

a.BeginKey(ManifestStrings.ResolveString(-42009442));

{

string b = GetTooltip();

}

a.BeginKey(ManifestStrings.ResolveString(-42070712));

{

IList<double> b = GetBiases();

if (b == null) a.BeginBlock();

if (b != null) {

int d = b.Count;

try {

Biases.SetVisitor(GetVisitor());

for (int e = 0; e < d; e++) {

double f = b[e];

}

} finally {

Biases.SetVisitor(null);

}

}

}

a.BeginKey(ManifestStrings.ResolveString(-42009421));

{

IList<double> b = GetThresholds();

if (b == null) a.BeginBlock();

if (b != null) {

int d = b.Count;

try {

Thresholds.SetVisitor(GetVisitor());

for (int e = 0; e < d; e++) {

double f = b[e];

}

} finally {

Thresholds.SetVisitor(null);

}

}

}

a.BeginKey(ManifestStrings.ResolveString(-42009464));

{

IList<double> b = GetTolerances();

if (b == null) a.BeginBlock();

if (b != null) {

int d = b.Count;

try {

Tolerances.SetVisitor(GetVisitor());

for (int e = 0; e < d; e++) {

double f = b[e];

}

} finally {

Tolerances.SetVisitor(null);

}

}

}

a.BeginKey(ManifestStrings.ResolveString(-42009449));

{

System.Nullable<double> b = GetOpacity();

}

a.BeginKey(ManifestStrings.ResolveString(-42070798));

{

IList<double> b = GetRanges();

if (b != null) {

int d = b.Count;

// Ranges is expected to hold three entries. Any other count is reported as SetSize(3, count); for
// example, a two-item list gives SetSize(3, 2), and the walk still continues over the entries
// present.
if (d != 3) {

a.SetSize(3, d);

}

try {

Ranges.SetVisitor(GetVisitor());

for (int e = 0; e < d; e++) {

double f = b[e];

// Each entry outside 0 to 1 is passed to ProcessOperator as text. For example, 1.5 sends its
// ToString form, and -0.2 does the same. Both checks are exclusive, so 0 and 1 themselves pass
// silently.
if (f < 0.0) {

a.ProcessOperator(f.ToString());

}

if (f > 1.0) {

a.ProcessOperator(f.ToString());

}

}

} finally {

Ranges.SetVisitor(null);

}

}

}

a.BeginKey(ManifestStrings.ResolveString(-42073366));

{

System.Nullable<double> b = GetWidth();

// A width with no value calls BeginBlock, the same way the caption and arrays react to null.
if (b.HasValue == false) a.BeginBlock();

}

a.BeginKey(ManifestStrings.ResolveString(-42071027));

{

System.Nullable<int> b = GetIndex();

}

a.BeginKey(ManifestStrings.ResolveString(-42009364));

{

string b = GetFormat();

}

a.BeginKey(ManifestStrings.ResolveString(-42009371));

{

System.Nullable<bool> b = GetEnabled();

}

a.BeginKey(ManifestStrings.ResolveString(-42045496));

{

TextElement6 b = GetSource();

if (b != null) {

// When the source has no reference and a visitor is set, EndBlock runs before the source accepts
// the same visitor.
if (b.GetReference() == null && GetVisitor() != null) {

GetVisitor().EndBlock();

}

b.Accept(a);

}

}

return;

} catch (System.Exception b) {

a.ReportError(this, b);

} finally {

// Clearing the visitor here runs on every path, including the early return and the error path, so
// the element never keeps a visitor after Accept.
SetVisitor(null);

a.EndElement(this);

}

}

/// <summary>
/// Each getter and setter pair shares one resolved key. Storage and conversion belong to the base
/// name, double, int and bool helpers, so a null argument to a setter goes to those helpers
/// unchanged.
/// </summary>
public string GetCaption3() {

return GetNameValue(ManifestStrings.ResolveString(-42009471));

}

public void SetCaption3(string a) {

SetNameValue(ManifestStrings.ResolveString(-42009471), a);

}

public string GetTooltip() {

return GetNameValue(ManifestStrings.ResolveString(-42009442));

}

public void SetTooltip(string a) {

SetNameValue(ManifestStrings.ResolveString(-42009442), a);

}

public System.Nullable<double> GetOpacity() {

return GetDoubleValue(ManifestStrings.ResolveString(-42009449));

}

public void SetOpacity(System.Nullable<double> a) {

SetDoubleValue(ManifestStrings.ResolveString(-42009449), a);

}

public System.Nullable<double> GetWidth() {

return GetDoubleValue(ManifestStrings.ResolveString(-42073366));

}

public void SetWidth(System.Nullable<double> a) {

SetDoubleValue(ManifestStrings.ResolveString(-42073366), a);

}

public System.Nullable<int> GetIndex() {

return GetIntValue(ManifestStrings.ResolveString(-42071027));

}

public void SetIndex(System.Nullable<int> a) {

SetIntValue(ManifestStrings.ResolveString(-42071027), a);

}

public string GetFormat() {

return GetNameValue(ManifestStrings.ResolveString(-42009364));

}

public void SetFormat(string a) {

SetNameValue(ManifestStrings.ResolveString(-42009364), a);

}

public System.Nullable<bool> GetEnabled() {

return GetBoolValue(ManifestStrings.ResolveString(-42009371));

}

public void SetEnabled(System.Nullable<bool> a) {

SetBoolValue(ManifestStrings.ResolveString(-42009371), a);

}

/// <summary>
/// Clears all ten cached sub-element fields after the base reset; each becomes null until it is
/// assigned again.
/// </summary>
public override void ResetElements() {

base.ResetElements();

Minimums = null;

Maximums = null;

Offsets = null;

Scales = null;

Gains = null;

Biases = null;

Thresholds = null;

Tolerances = null;

Ranges = null;

Source = null;

}

}
