/*
 * Holds an element with many keys: string, name and boolean values read through typed getters and
 * setters, plus several nested child elements. GetKeyKind lets the base class answer first. It
 * then sorts keys into Direct, Indirect, inherited-and-deprecated, Inline, Dictionary, Name,
 * Stream and Any groups. Accept walks the keys in a fixed order, reports only values that differ
 * from certain expected ones, and hands nested elements the same visitor. The element visitor is
 * set after the base walk, and finally clears it together with EndElement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
internal sealed partial class GoToAction : SimpleElement3
{
 /// <summary>
 /// Receives the visitor only while Accept reads the key list; ResetElements clears it along with
 /// the other cached child wrappers below.
 /// </summary>
 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 protected AtomicArrayElement<string> Keys ;
 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 protected SlotElement Slot ;
 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 protected ContainerElement15 Tail ;
 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 protected NoteElement Parent ;
 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 protected ImageElement2 Link ;
 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 protected TextBlockElement2 Sibling ;
 /// <summary>
 /// Marks the atom owned; chained constructors keep this unless the mode says Shared.
 /// </summary>
 public GoToAction () : base ()
 {
 SetOwnsAtom (true) ;
 }

 /// <summary>
 /// Fails with ArgumentException when Initialize rejects the atom, so a constructed instance is always
 /// bound to a value.
 /// </summary>
 public GoToAction (Atom atom , IndirectObject obj) : this ()
 {
 if (!Initialize (atom , obj))
 throw new ArgumentException (ManifestStrings .ResolveString (-42071591)) ;
}
/// <summary>
/// Binds from the object alone; a refusal is also turned into ArgumentException.
/// </summary>
public GoToAction (IndirectObject obj) : this ()
 {
 if (!Initialize (obj))
 throw new ArgumentException (ManifestStrings .ResolveString (-42070523)) ;
}
/// <summary>
/// This class has no AttachDocument override, so the base version decides what the new instance
/// binds to.
/// </summary>
public GoToAction (Element element , CreateMode mode = CreateMode .Default) : this ()
 {
 if (mode == CreateMode .Owned) 
SetOwnsAtom (true) ;


if (mode == CreateMode .Shared) 
SetOwnsAtom (false) ;


AttachDocument (element .GetDocument ()) ;
}

internal override void CollectKeys (List<string> keys) 
{
 base .CollectKeys (keys) ;
// Appends four own keys after those of the base class.
keys .AddRange (new string []{ManifestStrings .ResolveString (-42070790),ManifestStrings .ResolveString (-42021675),ManifestStrings .ResolveString (-42023050),ManifestStrings .ResolveString (-42023089)}) ;
}

public override ElementFlags GetKeyKind (string key) 
{
 // A nonzero base result always wins; a null key skips the local table and yields 0.
 ElementFlags kind = base .GetKeyKind (key) ;
if (kind != 0)
{
return kind ;
}
if (key != null)
{
// Matches are exact and case-sensitive. The literal keys F and V sit beside the resolved ones, and
// an unmatched key stays 0.
if (key == ManifestStrings .ResolveString (-42045466) || key == ManifestStrings .ResolveString (-42024931) || key == "F" || key == ManifestStrings .ResolveString (-42008893))
kind = ElementFlags .Direct ;
else if (key == ManifestStrings .ResolveString (-42021675) || key == ManifestStrings .ResolveString (-42024774))
kind = ElementFlags .Indirect ;
else if (key == ManifestStrings .ResolveString (-42021598) || key == ManifestStrings .ResolveString (-42021684) || key == ManifestStrings .ResolveString (-42021576))
kind = ElementFlags .Direct | ElementFlags .Inherited | ElementFlags .Deprecated ;
else if (key == "V")
kind = ElementFlags .Inline ;
else if (key == ManifestStrings .ResolveString (-42023050) || key == ManifestStrings .ResolveString (-42023100))
kind = ElementFlags .Dictionary ;
else if (key == ManifestStrings .ResolveString (-42072653))
kind = ElementFlags .Name ;
else if (key == ManifestStrings .ResolveString (-42024781))
kind = ElementFlags .Stream ;
else if (key == ManifestStrings .ResolveString (-42023089) || key == ManifestStrings .ResolveString (-42023075))
kind = ElementFlags .Any ;
}
return kind ;
}

public override void Accept (ContentVisitor visitor) 
{
 try 
{
// A declined BeginElement still runs the finally block, so EndElement is called after every
// BeginElement.
if (!visitor .BeginElement (this))
return ;
base .Accept (visitor) ;
SetVisitor (visitor) ;
visitor .BeginKey (ManifestStrings .ResolveString (-42045466)) ;
string typeName = GetTypeName () ;
// A type name is reported only when it is present and differs from one expected value.
if (!(typeName == ManifestStrings .ResolveString (-42022250)) && typeName != null)
{
visitor .ProcessOperator (typeName) ;
}
visitor .BeginKey (ManifestStrings .ResolveString (-42024931)) ;
// Results are discarded here; these getter calls run between BeginKey calls while the visitor is
// attached.
GetTarget () ;
visitor .BeginKey (ManifestStrings .ResolveString (-42070790)) ;
GetTitle () ;
visitor .BeginKey (ManifestStrings .ResolveString (-42021675)) ;
GetDescription () ;
visitor .BeginKey (ManifestStrings .ResolveString (-42021598)) ;
GetOwner () ;
visitor .BeginKey (ManifestStrings .ResolveString (-42021684)) ;
GetSibling () ;
visitor .BeginKey (ManifestStrings .ResolveString (-42021576)) ;
GetLabel () ;
visitor .BeginKey (ManifestStrings .ResolveString (-42008893)) ;
IList<string> keys = GetKeys () ;
if (keys != null)
{
int count = keys .Count ;
// The key list is expected to hold two entries; otherwise the expected and actual counts go to
// SetSize, e.g. three entries give SetSize(2, 3). The list is still walked afterwards.
if (count != 2)
{
visitor .SetSize (2 , count) ;
}
try 
{
// Reads run while Keys carries the visitor; finally removes it even if a read throws.
Keys .SetVisitor (GetVisitor ()) ;
for (int index = 0 ; index < count ; index ++)
{
_ = keys [index] ;
}
}
finally 
{
Keys .SetVisitor (null) ;
}
}
visitor .BeginKey (ManifestStrings .ResolveString (-42073366)) ;
GetIsEnabled () ;
visitor .BeginKey (ManifestStrings .ResolveString (-42023050)) ;
SlotElement head = GetSlot () ;
if (head != null)
head .Accept (visitor) ;
visitor .BeginKey (ManifestStrings .ResolveString (-42023100)) ;
ContainerElement15 tail = GetTail () ;
if (tail != null)
tail .Accept (visitor) ;
visitor .BeginKey (ManifestStrings .ResolveString (-42072653)) ;
GetDefaultValue () ;
visitor .BeginKey (ManifestStrings .ResolveString (-42024774)) ;
NoteElement parent = GetParent () ;
if (parent != null)
{
// A parent with no reference gets an EndBlock on this element's visitor before it visits itself; a
// referenced parent skips that step.
if (parent .GetReference () == null && GetVisitor () != null)
GetVisitor () .EndBlock () ;
parent .Accept (visitor) ;
}
visitor .BeginKey (ManifestStrings .ResolveString (-42024781)) ;
ImageElement2 link = GetLink () ;
if (link != null)
{
// The link follows the same rule as the parent above.
if (link .GetReference () == null && GetVisitor () != null)
GetVisitor () .EndBlock () ;
link .Accept (visitor) ;
}
visitor .BeginKey (ManifestStrings .ResolveString (-42023089)) ;
TextBlockElement2 sibling = GetSiblingElement () ;
if (sibling != null)
sibling .Accept (visitor) ;
visitor .BeginKey (ManifestStrings .ResolveString (-42023075)) ;
string destinationName = GetDestinationName () ;
// Any non-null destination name outside the seven listed values is reported; null or a listed
// value reports nothing.
if (destinationName != null
 && destinationName != ManifestStrings .ResolveString (-42011984)
 && destinationName != ManifestStrings .ResolveString (-42073106)
 && destinationName != ManifestStrings .ResolveString (-42024416)
 && destinationName != ManifestStrings .ResolveString (-42023014)
 && destinationName != ManifestStrings .ResolveString (-42023002)
 && destinationName != ManifestStrings .ResolveString (-42022988)
 && destinationName != ManifestStrings .ResolveString (-42072705))
{
visitor .ProcessOperator (destinationName) ;
}
}
catch (Exception ex)
{
// Exceptions are reported against this element and not rethrown.
visitor .ReportError (this , ex) ;
}
finally 
{
SetVisitor (null) ;
visitor .EndElement (this) ;
}
}

public string GetTypeName () 
{
return GetStringValue (ManifestStrings .ResolveString (-42045466)) ;
}
public void SetTypeName (string value) 
{
SetStringValue (ManifestStrings .ResolveString (-42045466) , value) ;
}
public string GetTarget () 
{
return GetStringValue (ManifestStrings .ResolveString (-42024931)) ;
}
public void SetTarget (string value) 
{
SetStringValue (ManifestStrings .ResolveString (-42024931) , value) ;
}
/// <summary>
/// Title, description, owner, sibling, label and default value are stored as names, while type,
/// target and destination are strings. Each setter writes through the same kind as its getter.
/// </summary>
public string GetTitle () 
{
return GetNameValue (ManifestStrings .ResolveString (-42070790)) ;
}
public void SetTitle (string value) 
{
SetNameValue (ManifestStrings .ResolveString (-42070790) , value) ;
}
public string GetDescription () 
{
return GetNameValue (ManifestStrings .ResolveString (-42021675)) ;
}
public void SetDescription (string value) 
{
SetNameValue (ManifestStrings .ResolveString (-42021675) , value) ;
}
public string GetOwner () 
{
return GetNameValue (ManifestStrings .ResolveString (-42021598)) ;
}
public void SetOwner (string value) 
{
SetNameValue (ManifestStrings .ResolveString (-42021598) , value) ;
}
public string GetSibling () 
{
return GetNameValue (ManifestStrings .ResolveString (-42021684)) ;
}
public void SetSibling (string value) 
{
SetNameValue (ManifestStrings .ResolveString (-42021684) , value) ;
}
public string GetLabel () 
{
return GetNameValue (ManifestStrings .ResolveString (-42021576)) ;
}
public void SetLabel (string value) 
{
SetNameValue (ManifestStrings .ResolveString (-42021576) , value) ;
}
public bool ?GetIsEnabled () 
{
return GetBoolValue (ManifestStrings .ResolveString (-42073366)) ;
}
public void SetIsEnabled (bool ?value) 
{
SetBoolValue (ManifestStrings .ResolveString (-42073366) , value) ;
}
public string GetDefaultValue () 
{
return GetNameValue (ManifestStrings .ResolveString (-42072653)) ;
}
public void SetDefaultValue (string value) 
{
SetNameValue (ManifestStrings .ResolveString (-42072653) , value) ;
}
public string GetDestinationName () 
{
return GetStringValue (ManifestStrings .ResolveString (-42023075)) ;
}
public void SetDestinationName (string value) 
{
SetStringValue (ManifestStrings .ResolveString (-42023075) , value) ;
}
public override void ResetElements () 
{
base .ResetElements () ;
// Clears every cached child wrapper so none of them outlives a base reset.
Keys =null ;
Slot =null ;
Tail =null ;
Parent =null ;
Link =null ;
Sibling =null ;
}
}
