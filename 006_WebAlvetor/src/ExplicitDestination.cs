/*
 * Models a destination stored as an array atom: a page reference, a fit name and numeric
 * parameters at fixed indices. Initialize accepts only array atoms, and an instance created from
 * another element starts with an empty ArrayAtom in that element's document. BuildDestinationArray
 * lays out the entries that the indexed accessors read. The static ParseFit overloads peel an atom
 * down to its fit name and map it to a DestinationFit, falling back to None at every step that
 * does not match.
 */
using System;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
internal sealed partial class ExplicitDestination : Element
{
 [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
 protected Element Destination ;
 private static class DestinationCache 
{
 public static Element.ElementFactory Cache ;
}
 /// <summary>
 /// Leaves atom ownership at the base class default.
 /// </summary>
 public ExplicitDestination () : base ()
 {
 }

 public ExplicitDestination (Atom atom , IndirectObject obj) : this ()
 {
 if (!Initialize (atom , obj))
 throw new ArgumentException (ManifestStrings .ResolveString (-42071591)) ;
}
public ExplicitDestination (IndirectObject obj) : this ()
 {
 if (!Initialize (obj))
 throw new ArgumentException (ManifestStrings .ResolveString (-42070523)) ;
}
/// <summary>
/// Owned and Shared set ownership explicitly; Default leaves it as the parameterless constructor
/// left it.
/// </summary>
public ExplicitDestination (Element element , CreateMode mode = CreateMode .Default) : this ()
 {
 if (mode == CreateMode .Owned) 
SetOwnsAtom (true) ;


if (mode == CreateMode .Shared) 
SetOwnsAtom (false) ;


AttachDocument (element .GetDocument ()) ;
}

protected override void AttachDocument (IndirectObject document) 
{
 // Binds to a new, empty ArrayAtom within the given document.
 Initialize (new ArrayAtom () , document) ;
}
public override bool Initialize (Atom atom , IndirectObject obj) 
{
 // Rejects any atom that is not an array, checked only after the base binding succeeds.
 return (base .Initialize (atom , obj) &&(GetAtom ()is ArrayAtom )) ;
}
public override void Accept (ContentVisitor visitor) 
{
 try 
{
if (!visitor .BeginElement (this))
return ;
base .Accept (visitor) ;
visitor .BeginKey (ManifestStrings .ResolveString (-42012664)) ;
// When a destination is present, its kind is recorded before it visits itself: Direct for a
// StyleRule, Any otherwise. When none is present, a block is opened.
Element destination =GetDestination ();
if (destination ==null)
visitor .BeginBlock () ;
if (destination !=null)
{
visitor .SetProperty (ManifestStrings .ResolveString (-42012664) ,destination is StyleRule ?ElementFlags .Direct :ElementFlags .Any) ;
destination .Accept (visitor) ;
}
// The visitor is attached only after the destination walk, and finally clears it again.
SetVisitor (visitor) ;
}
catch (Exception ex)
{
visitor .ReportError (this ,ex) ;
}
finally 
{
SetVisitor (null) ;
visitor .EndElement (this) ;
}
}

/// <summary>
/// Rebuilds the array from scratch; None leaves it empty. Layout is page reference, fit name, then
/// zero placeholders: XYZ gets three, FitR four, the H and V fits one, Fit and FitB none. A null page
/// keeps a reference with no object number set.
/// </summary>
public void BuildDestinationArray (StyleRule page , DestinationFit fit) 
{
// Existing entries are discarded first, so a repeated call never leaves parameters from an earlier
// fit behind.
GetArray () .Clear () ;
if (fit ==DestinationFit .None)
return ;
ReferenceAtom2 reference =new ReferenceAtom2 () ;
if (page !=null)
reference .ObjectNumber =page .GetOwningDocument () .ObjectId ;
GetArray () .Append (reference) ;
// The name atom uses the enum member's identifier text, so FitBH becomes the name FitBH.
GetArray () .Append (new NameAtom (fit .ToString ())) ;
switch (fit) 
{
// FitR adds one zero and jumps into the XYZ case for three more. That gives six entries in total:
// reference, name and four zeros.
case DestinationFit .FitR :
GetArray () .Append (new NumberAtom (0)) ;
goto case DestinationFit .XYZ ;
case DestinationFit .XYZ :
GetArray () .Append (new NumberAtom (0)) ;
GetArray () .Append (new NumberAtom (0)) ;
GetArray () .Append (new NumberAtom (0)) ;
return ;
case DestinationFit .FitH :
case DestinationFit .FitV :
case DestinationFit .FitBH :
case DestinationFit .FitBV :
GetArray () .Append (new NumberAtom (0)) ;
return ;
// Any fit without a case of its own ends with two entries.
default :
return ;
}
}
public string GetPageName () 
{
// Index 1 is the slot BuildDestinationArray fills with the fit name.
return GetStringValueAt (GetArray () ,1) ;
}
public void SetPageName (string value) 
{
SetStringValueAt (GetArray () ,1 ,value) ;
}
public double ?GetLeftCoordinate () 
{
// In the XYZ layout, indices 2 to 4 hold the three zeros; index 5 exists only in the six-entry
// FitR layout.
return GetDoubleValueAt (GetArray () ,2) ;
}
public void SetLeftCoordinate (double ?value) 
{
SetDoubleValueAt (GetArray () ,2 ,value) ;
}
public double ?GetTopCoordinate () 
{
return GetDoubleValueAt (GetArray () ,3) ;
}
public void SetTopCoordinate (double ?value) 
{
SetDoubleValueAt (GetArray () ,3 ,value) ;
}
public double ?GetRightCoordinate () 
{
return GetDoubleValueAt (GetArray () ,4) ;
}
public void SetRightCoordinate (double ?value) 
{
SetDoubleValueAt (GetArray () ,4 ,value) ;
}
public double ?GetZoomValue () 
{
return GetDoubleValueAt (GetArray () ,5) ;
}
public void SetZoomValue (double ?value) 
{
SetDoubleValueAt (GetArray () ,5 ,value) ;
}
public override void ResetElements () 
{
base .ResetElements () ;
// Drops the cached destination wrapper after the base reset.
Destination =null ;
}
internal static DestinationFit ParseFit (Atom atom , IndirectObject obj) 
{
// Non-array atoms have no fit.
if (atom is ArrayAtom )
return ParseFit (atom as ArrayAtom ,obj) ;
return DestinationFit .None ;
}
internal static DestinationFit ParseFit (ArrayAtom array , IndirectObject obj) 
{
// A fit needs at least two entries. Entry 1 goes through obj.ResolveAtom before the type check,
// and anything that does not come back as a NameAtom yields None.
if (array !=null &&array .Count >=2)
{
Atom fitAtom =obj .ResolveAtom (array [1]) ;
if (fitAtom is NameAtom )
return ParseFit ((NameAtom )fitAtom ,obj) ;
}
return DestinationFit .None ;
}
internal static DestinationFit ParseFit (NameAtom name , IndirectObject obj) 
{
string text =Atom .GetNameText (name) ;
if (text !=null)
return ParseFit (text) ;
return DestinationFit .None ;
}
internal static DestinationFit ParseFit (string name) 
{
// Null or empty text yields None. Otherwise the name is compared case-sensitively against eight
// fit names, and the first exact match wins.
if (!string .IsNullOrEmpty (name) &&name !=null)
{
if (name ==ManifestStrings .ResolveString (-42012667))
return DestinationFit .XYZ ;
if (name ==ManifestStrings .ResolveString (-42012653))
return DestinationFit .Fit ;
if (name ==ManifestStrings .ResolveString (-42012567))
return DestinationFit .FitH ;
if (name ==ManifestStrings .ResolveString (-42012572))
return DestinationFit .FitV ;
if (name ==ManifestStrings .ResolveString (-42012557))
return DestinationFit .FitR ;
if (name ==ManifestStrings .ResolveString (-42012594))
return DestinationFit .FitB ;
if (name ==ManifestStrings .ResolveString (-42012603))
return DestinationFit .FitBH ;
if (name ==ManifestStrings .ResolveString (-42012591))
return DestinationFit .FitBV ;
}
return DestinationFit .None ;
}
}
