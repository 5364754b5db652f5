/*
 * Wraps a stream-backed element whose key set combines its own keys with those of an optional
 * inner action, and walks it for a ContentVisitor. Construction either binds to an existing atom,
 * throwing ArgumentException if Initialize refuses it, or creates a fresh StreamObject in the
 * given element's document. GetKeyKind asks the base class first, then the inner action, then its
 * own key list. Accept attaches the element's visitor during the walk, and its finally block
 * clears it and calls EndElement even after an error has been reported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
internal sealed partial class BorderedAnnotation : DoubleArrayElement
{
 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 protected AtomicArrayElement<double > Coordinates ;
 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 protected ArrayElement <SampleElement >Samples ;
 private static class CoordinateCache 
{
 public static Element.ElementFactory Cache ;
}
 /// <summary>
 /// Marks the atom as owned; the other constructors chain here, so Default mode keeps that
 /// ownership.
 /// </summary>
 public BorderedAnnotation () : base ()
 {
 SetOwnsAtom (true) ;
 }

 public BorderedAnnotation (Atom atom , IndirectObject obj) : this ()
 {
 if (!Initialize (atom , obj))
 throw new ArgumentException (ManifestStrings .ResolveString (-42071591)) ;
}
public BorderedAnnotation (IndirectObject obj) : this ()
 {
 if (!Initialize (obj))
 throw new ArgumentException (ManifestStrings .ResolveString (-42070523)) ;
}
/// <summary>
/// Owned and Shared set ownership explicitly; with Default the value set by the parameterless
/// constructor stands.
/// </summary>
public BorderedAnnotation (Element element , CreateMode mode = CreateMode .Default) : this ()
 {
 if (mode == CreateMode .Owned) 
SetOwnsAtom (true) ;


if (mode == CreateMode .Shared) 
SetOwnsAtom (false) ;


// Binds to a new stream in the element's document rather than to the element itself.
AttachDocument (element .GetDocument ()) ;
}

protected override void AttachDocument (IndirectObject document) 
{
 // Builds a fresh StreamObject from the document's ObjectSoup and binds to it instead of to the
 // document.
 Initialize (new StreamObject (document .ObjectSoup)) ;
}
public override bool Initialize (Atom atom , IndirectObject obj) 
{
 // The base binding runs first, and the type check applies only if it succeeds. A non-stream owner
 // makes the call return false, which the binding constructors turn into ArgumentException.
 return (base .Initialize (atom , obj) &&(GetOwningDocument ()is StreamObject )) ;
}
internal override void CollectKeys (List<string> keys) 
{
 base .CollectKeys (keys) ;
// Own keys are appended after the base keys.
keys .AddRange (new string []{ManifestStrings .ResolveString (-42064030),ManifestStrings .ResolveString (-42031742),ManifestStrings .ResolveString (-42065582),ManifestStrings .ResolveString (-42018245),ManifestStrings .ResolveString (-42031638)}) ;
}

/// <summary>
/// A nonzero base result wins, then a nonzero result from the inner action, and only then this
/// class's own keys, which all map to Direct. An unknown key returns 0.
/// </summary>
public override ElementFlags GetKeyKind (string key) 
{
 ElementFlags kind =base .GetKeyKind (key) ;
if (kind != 0)
{
return kind ;
}
TypedArrayElement innerAction =GetInnerAction ();
if (innerAction !=null)
{
kind =innerAction .GetKeyKind (key) ;
if (kind != 0)
{
return kind ;
}
}
if (key == ManifestStrings .ResolveString (-42064030)
 || key == ManifestStrings .ResolveString (-42031742)
 || key == ManifestStrings .ResolveString (-42065582)
 || key == ManifestStrings .ResolveString (-42018245)
 || key == ManifestStrings .ResolveString (-42041916)
 || key == ManifestStrings .ResolveString (-42031638))
{
kind =ElementFlags .Direct ;
}
return kind ;
}

public override void Accept (ContentVisitor visitor) 
{
 try 
{
// When BeginElement declines, the return still passes through finally, so EndElement is called and
// the visitor cleared.
if (!visitor .BeginElement (this))
return ;
base .Accept (visitor) ;
SetVisitor (visitor) ;
TypedArrayElement innerAction =GetInnerAction ();
if (innerAction !=null)
innerAction .Accept (visitor) ;
// Without an inner action the visitor gets a BeginBlock in its place.
if (innerAction ==null)
visitor .BeginBlock () ;
visitor .BeginKey (ManifestStrings .ResolveString (-42064030)) ;
{
// Example: bit depth 8 is reported as the operator "8", 7 is not reported, and a missing value
// only opens a block.
int ?bitDepth =GetBitDepth ();
if (!bitDepth .HasValue)
{
visitor .BeginBlock () ;
}
if (bitDepth .HasValue &&bitDepth .GetValueOrDefault () !=7)
{
visitor .ProcessOperator (bitDepth .ToString ()) ;
}
}
visitor .BeginKey (ManifestStrings .ResolveString (-42031742)) ;
if (!GetLeft () .HasValue)
{
visitor .BeginBlock () ;
}
visitor .BeginKey (ManifestStrings .ResolveString (-42065582)) ;
if (!GetTop () .HasValue)
{
visitor .BeginBlock () ;
}
visitor .BeginKey (ManifestStrings .ResolveString (-42018245)) ;
IList<double> coordinates =GetCoordinates ();
if (coordinates ==null)
{
visitor .BeginBlock () ;
}
if (coordinates !=null)
{
int count =coordinates .Count ;
try 
{
// The loop only reads each coordinate. The reads happen while Coordinates carries this element's
// visitor, and finally clears it even if a read throws.
Coordinates .SetVisitor (GetVisitor ()) ;
for (int index =0;index <count ;index ++)
{
_ =coordinates [index ];
}
}
finally 
{
Coordinates .SetVisitor (null) ;
}
}
visitor .BeginKey (ManifestStrings .ResolveString (-42041916)) ;
ArrayElement <SampleElement >samples =GetSamples ();
if (samples !=null)
{
int count =samples .Count ;
try 
{
Samples .SetVisitor (GetVisitor ()) ;
for (int index =0;index <count ;index ++)
{
// Null entries are skipped; each present sample visits itself with the same visitor.
SampleElement sample =samples [index ];
if (sample !=null)
sample .Accept (visitor) ;
}
}
finally 
{
Samples .SetVisitor (null) ;
}
}
visitor .BeginKey (ManifestStrings .ResolveString (-42031638)) ;
{
int ?borderStyle =GetBorderStyle ();
if (!borderStyle .HasValue)
{
visitor .BeginBlock () ;
}
// Lifted comparisons on a null style are false, so only values outside 0 to 3 are reported. For
// example, 5 or -1 produce an operator, while 0 through 3 and null do not.
if (borderStyle <0)
visitor .ProcessOperator (borderStyle .ToString ()) ;
if (borderStyle >3)
visitor .ProcessOperator (borderStyle .ToString ()) ;
}
}
catch (Exception ex)
{
// Any exception in the walk is reported against this element instead of propagating.
visitor .ReportError (this ,ex) ;
}
finally 
{
SetVisitor (null) ;
visitor .EndElement (this) ;
}
}

public TypedArrayElement GetInnerAction () 
{
return GetBindingElement () ;
}
public int ?GetLeft () 
{
return GetIntValue (ManifestStrings .ResolveString (-42031742)) ;
}
public void SetLeft (int ?value) 
{
SetIntValue (ManifestStrings .ResolveString (-42031742) ,value) ;
}
public int ?GetTop () 
{
return GetIntValue (ManifestStrings .ResolveString (-42065582)) ;
}
public void SetTop (int ?value) 
{
SetIntValue (ManifestStrings .ResolveString (-42065582) ,value) ;
}
 public int ?GetBorderStyle () 
{
return GetIntValue (ManifestStrings .ResolveString (-42031638)) ;
}
 public void SetBorderStyle (int ?value) 
{
SetIntValue (ManifestStrings .ResolveString (-42031638) ,value) ;
}
 public override void ResetElements () 
{
base .ResetElements () ;
// Drops both cached array wrappers together with the base reset.
Coordinates =null ;
Samples =null ;
}
}
