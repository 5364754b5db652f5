using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class TextListElement:Element
{
/// <summary>
/// Hidden from the debugger; Reset clears this back to null, so readers must allow for that.
/// </summary>
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected AtomicArrayElement<string> textItems;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected ContentContainer content;
public TextListElement()
{
algc(true);
}
/// <summary>
/// Rejects construction when the parent check fails, so a list element never exists under an atom
/// that is not a dictionary.
/// </summary>
public TextListElement(Atom atom,ParseContext context) : this()
{
if ((!IsValidParent(atom,context))) {
throw new System.ArgumentException(StringTable.adwg(1990498551));
}
}
public TextListElement(ParseContext context) : this()
{
if ((!__nd9102399f31803ef01d79549(context))) {
throw new System.ArgumentException(StringTable.adwg(1990500139));
}
}
/// <summary>
/// InitMode.Default leaves the flag set by the parameterless constructor (true); True and False
/// override it before the source's state is copied in.
/// </summary>
public TextListElement(Element source,InitMode mode=InitMode.Default) : this()
{
if ((mode==InitMode.True)) {
algc(true);
}
if ((mode==InitMode.False)) {
algc(false);
}
__ne206b58d82add01ce440cdd3(source.algm());
}
public override bool IsValidParent(Atom atom,ParseContext context)
{
// Valid only when the base accepts the parent and the backing atom is a dictionary; every element
// in this file applies the same rule.
return base.IsValidParent(atom,context) && (algo() is AtomicDictionary);
}
internal override void CollectNames(List<string> names)
{
base.CollectNames(names);
// Only the first two names are reported here, although ResolveMember also treats two further names
// as unique members.
names.AddRange(new string[] {StringTable.adwg(1990524616),StringTable.adwg(1990487697)});
}
/// <summary>
/// Base resolution wins; a name is flagged unique only when the base returns None for it.
/// </summary>
public override ElementFlags ResolveMember(string name)
{
ElementFlags flags=base.ResolveMember(name);
if ((flags!=ElementFlags.None)) {
return flags;
}
if ((name==StringTable.adwg(1990524616)) || (name==StringTable.adwg(1990487697)) || (name==StringTable.adwg(1990478592)) || (name==StringTable.adwg(1990476504))) {
flags=ElementFlags.Unique;
}
return flags;
}
/// <summary>
/// Writes members in a fixed order; the writer may decline the element, in which case nothing is
/// written.
/// </summary>
public override void WriteTo(ElementWriter writer)
{
try {
// A false return skips the whole body, but the finally block still runs and closes the element on
// the writer.
if ((!writer.__n44b977c5a62e178b77d1971d(this))) {
return;
}
base.WriteTo(writer);
algk(writer);
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
string title=Title();
// A missing title writes the null marker, while a title equal to the default string writes nothing
// at all.
if ((title==null)) {
writer.__n939bf9a9f8b22deef6899a7c();
}
if (((title!=StringTable.adwg(1990499357)) && (title!=null))) {
writer.__nb37deacc37298ade0c624e89(title);
}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487697));
// Description is written only as the null marker when absent; a present value is never passed to
// the writer here.
if ((Description()==null)) {
writer.__n939bf9a9f8b22deef6899a7c();
}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476504));
ContentContainer container=acil();
if ((container!=null)) {
container.WriteTo(writer);
}
}  catch (System.Exception ex) {
writer.__n5af374e949600c2c55db5594(this,ex);
}  finally {
// The writer is detached before the element is closed, so a later write cannot reach a stale
// writer.
algk(null);
writer.__nc727bfa483894b81e42e2a03(this);
}
}
#region Methods
public string Title()
{
return alhb(StringTable.adwg(1990524616));
}
public void SetTitle(string title)
{
alhc(StringTable.adwg(1990524616),title);
}
public string Description()
{
return alhh(StringTable.adwg(1990487697));
}
public void SetDescription(string description)
{
alhi(StringTable.adwg(1990487697),description);
}
#endregion
public override void Reset()
{
base.Reset();
textItems=null;
content=null;
}
}
internal partial class ModeElement:Element
{
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected ColorSpaceElement colorSpaceElement;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected AtomicArrayElement<double> valueElements;
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected RectangleElement rectangleElement;
public ModeElement()
{
}
public ModeElement(Atom atom,ParseContext context) : this()
{
if ((!IsValidParent(atom,context))) {
throw new System.ArgumentException(StringTable.adwg(1990498551));
}
}
public ModeElement(ParseContext context) : this()
{
if ((!__nd9102399f31803ef01d79549(context))) {
throw new System.ArgumentException(StringTable.adwg(1990500139));
}
}
public ModeElement(Element source,InitMode mode=InitMode.Default) : this()
{
if ((mode==InitMode.True)) {
algc(true);
}
if ((mode==InitMode.False)) {
algc(false);
}
__ne206b58d82add01ce440cdd3(source.algm());
}
public override bool IsValidParent(Atom atom,ParseContext context)
{
return base.IsValidParent(atom,context) && (algo() is AtomicDictionary);
}
internal override void CollectNames(List<string> names)
{
base.CollectNames(names);
names.AddRange(new string[] {StringTable.adwg(1990506060),StringTable.adwg(1990504547)});
}
public override ElementFlags ResolveMember(string name)
{
ElementFlags flags=base.ResolveMember(name);
if ((flags!=ElementFlags.None)) {
return flags;
}
if ((name==StringTable.adwg(1990506060)) || (name==StringTable.adwg(1990504547)) || (name==StringTable.adwg(1990497705)) || (name==StringTable.adwg(1990524546)) || (name==StringTable.adwg(1990474225))) {
flags=ElementFlags.Unique;
}
return flags;
}
/// <summary>
/// Same write pattern as the text list element: open, write named members in order, report errors
/// and always close.
/// </summary>
public override void WriteTo(ElementWriter writer)
{
try {
if ((!writer.__n44b977c5a62e178b77d1971d(this))) {
return;
}
base.WriteTo(writer);
algk(writer);
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990506060));
int index;
ColorSpaceElement colorSpace;
System.Collections.Generic.IList<double> values;
RectangleElement rectangle;
int mode;int count;
// Only modes outside 1 to 7 are passed as text; for example 3 writes nothing and 9 writes "9".
int? modeValue=Mode();
if ((modeValue==null)) {
writer.__n939bf9a9f8b22deef6899a7c();
}
if ((modeValue!=null)) {
mode=modeValue.GetValueOrDefault();
if (((mode< 1) || (mode > 7))) {
writer.__nb37deacc37298ade0c624e89(modeValue.ToString());
}
}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990504547));
colorSpace=acis();
if ((colorSpace==null)) {
writer.__n939bf9a9f8b22deef6899a7c();
}
if ((colorSpace!=null)) {
colorSpace.WriteTo(writer);
}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497705));
values=aciu();
// The values are read under a temporary writer binding that the finally block always clears.
if ((values!=null)) {
count=values.Count;
try {
valueElements.algk(algj());
for (index=0; (index < count); index=(index + 1)) {
double value=values[index];
}
}  finally {
valueElements.algk(null);
}
}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524546));
rectangle=aciw();
if ((rectangle!=null)) {
rectangle.WriteTo(writer);
}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990474225));
// Enabled is read but not written; only the member name reaches the writer.
bool? enabled=Enabled();
}  catch (System.Exception ex) {
writer.__n5af374e949600c2c55db5594(this,ex);
}  finally {
algk(null);
writer.__nc727bfa483894b81e42e2a03(this);
}
}
#region Methods
public int? Mode()
{
return alhd(StringTable.adwg(1990506060));
}
public void SetMode(int? mode)
{
alhe(StringTable.adwg(1990506060),mode);
}
public bool? Enabled()
{
return alhj(StringTable.adwg(1990474225));
}
public void SetEnabled(bool? enabled)
{
alhk(StringTable.adwg(1990474225),enabled);
}
#endregion
/// <summary>
/// Holds one shared default definition for every mode element.
/// </summary>
private static class ElementDefaults
{
public static Element.ElementDefault Definition;
}
public override void Reset()
{
base.Reset();
colorSpaceElement=null;
valueElements=null;
rectangleElement=null;
}
}
internal sealed class LimitElement:Element
{
public LimitElement()
{
}
public LimitElement(Atom atom,ParseContext context) : this()
{
if ((!IsValidParent(atom,context))) {
throw new System.ArgumentException(StringTable.adwg(1990498551));
}
}
public LimitElement(ParseContext context) : this()
{
if ((!__nd9102399f31803ef01d79549(context))) {
throw new System.ArgumentException(StringTable.adwg(1990500139));
}
}
public LimitElement(Element source,InitMode mode=InitMode.Default) : this()
{
if ((mode==InitMode.True)) {
algc(true);
}
if ((mode==InitMode.False)) {
algc(false);
}
__ne206b58d82add01ce440cdd3(source.algm());
}
public override bool IsValidParent(Atom atom,ParseContext context)
{
return base.IsValidParent(atom,context) && (algo() is AtomicDictionary);
}
public override ElementFlags ResolveMember(string name)
{
ElementFlags flags=base.ResolveMember(name);
if ((flags!=ElementFlags.None)) {
return flags;
}
// The first name is shared with the title of the text list element.
if ((name==StringTable.adwg(1990524616)) || (name==StringTable.adwg(1990499613)) || (name==StringTable.adwg(1990500075)) || (name==StringTable.adwg(1990487542))) {
flags=ElementFlags.Unique;
}
return flags;
}
public override void WriteTo(ElementWriter writer)
{
try {
if ((!writer.__n44b977c5a62e178b77d1971d(this))) {
return;
}
base.WriteTo(writer);
algk(writer);
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
string name=Name();
// Name and unit are skipped when null or equal to a default string; unit has three such defaults.
if (((name!=StringTable.adwg(1990487551)) && (name!=null))) {
writer.__nb37deacc37298ade0c624e89(name);
}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
string unit=Unit();
if (((((unit!=StringTable.adwg(1990523923)) && (unit!=StringTable.adwg(1990487062))) && (unit!=StringTable.adwg(1990487067))) && (unit!=null))) {
writer.__nb37deacc37298ade0c624e89(unit);
}
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990500075));
// Precision is read, but only its member name is written.
int? precision=Precision();
writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487542));
double? limit=Limit();
// Only a present limit at or below zero is written; for example -1.5 is written, 2.0 is not, and
// null is not.
if ((((limit.GetValueOrDefault() <= 0.0) && limit.HasValue))) {
writer.__nb37deacc37298ade0c624e89(limit.ToString());
}
}  catch (System.Exception ex) {
writer.__n5af374e949600c2c55db5594(this,ex);
}  finally {
algk(null);
writer.__nc727bfa483894b81e42e2a03(this);
}
}
#region Methods
public string Name()
{
return alhb(StringTable.adwg(1990524616));
}
public void SetName(string name)
{
alhc(StringTable.adwg(1990524616),name);
}
public string Unit()
{
return alhb(StringTable.adwg(1990499613));
}
public void SetUnit(string unit)
{
alhc(StringTable.adwg(1990499613),unit);
}
public int? Precision()
{
return alhd(StringTable.adwg(1990500075));
}
public void SetPrecision(int? precision)
{
alhe(StringTable.adwg(1990500075),precision);
}
public double? Limit()
{
return alhf(StringTable.adwg(1990487542));
}
public void SetLimit(double? limit)
{
alhg(StringTable.adwg(1990487542),limit);
}
#endregion
public override void Reset()
{
base.Reset();
}
}
