/*
 * Wraps a stream-backed element with two string keys and an optional inner action. Binding must
 * end with a StreamObject owner, or the binding constructors throw ArgumentException. Key kinds
 * come from the base class first, then from the inner action, then from the two own keys. Accept
 * walks the inner action before its own keys, and finally always clears the visitor and calls
 * EndElement.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
internal sealed class UriAction : Element
{
 public UriAction () : base ()
 {
 SetOwnsAtom (true) ;
 }

 public UriAction (Atom atom , IndirectObject obj) : this ()
 {
 if (!Initialize (atom , obj))
 throw new ArgumentException (ManifestStrings .ResolveString (-42071591)) ;
}
public UriAction (IndirectObject obj) : this ()
 {
 if (!Initialize (obj))
 throw new ArgumentException (ManifestStrings .ResolveString (-42070523)) ;
}
public UriAction (Element element , CreateMode mode = CreateMode .Default) : this ()
 {
 if (mode == CreateMode .Owned) 
SetOwnsAtom (true) ;


if (mode == CreateMode .Shared) 
SetOwnsAtom (false) ;


AttachDocument (element .GetDocument ()) ;
}

protected override void AttachDocument (IndirectObject document) 
{
 // Binds to a fresh StreamObject built from the document's ObjectSoup.
 Initialize (new StreamObject (document .ObjectSoup)) ;
}
public override bool Initialize (Atom atom , IndirectObject obj) 
{
 // Returns false when the base binding fails or the owner is not a StreamObject; the binding
 // constructors then throw.
 return (base .Initialize (atom , obj) &&(GetOwningDocument ()is StreamObject )) ;
}
internal override void CollectKeys (List<string> keys) 
{
 base .CollectKeys (keys) ;
keys .AddRange (new string []{ManifestStrings .ResolveString (-42045466),ManifestStrings .ResolveString (-42070989)}) ;
}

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
// Both own keys are Direct; any other unmatched key returns 0.
if (key == ManifestStrings .ResolveString (-42045466) || key == ManifestStrings .ResolveString (-42070989))
{
kind =ElementFlags .Direct ;
}
return kind ;
}

public override void Accept (ContentVisitor visitor) 
{
 try 
{
if (!visitor .BeginElement (this))
return ;
base .Accept (visitor) ;
SetVisitor (visitor) ;
TypedArrayElement innerAction =GetInnerAction ();
if (innerAction !=null)
innerAction .Accept (visitor) ;
// With no inner action, a block is opened in its place.
if (innerAction ==null)
visitor .BeginBlock () ;
visitor .BeginKey (ManifestStrings .ResolveString (-42045466)) ;
{
string uri =GetUri ();
if (uri ==null)
{
visitor .BeginBlock () ;
}
// A missing value opens a block, and a value equal to one expected default is not reported. Any
// other value is passed to ProcessOperator, and the mode key below follows the same three cases.
if (!(uri ==ManifestStrings .ResolveString (-42073780)) &&uri !=null)
{
visitor .ProcessOperator (uri) ;
}
}
visitor .BeginKey (ManifestStrings .ResolveString (-42070989)) ;
{
string mode =GetMode ();
if (mode ==null)
{
visitor .BeginBlock () ;
}
if (!(mode ==ManifestStrings .ResolveString (-42044578)) &&mode !=null)
{
visitor .ProcessOperator (mode) ;
}
}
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

public TypedArrayElement GetInnerAction () 
{
return GetBindingElement () ;
}
public string GetUri () 
{
return GetStringValue (ManifestStrings .ResolveString (-42045466)) ;
}
public void SetUri (string value) 
{
SetStringValue (ManifestStrings .ResolveString (-42045466) ,value) ;
}
public string GetMode () 
{
return GetStringValue (ManifestStrings .ResolveString (-42070989)) ;
}
public void SetMode (string value) 
{
SetStringValue (ManifestStrings .ResolveString (-42070989) ,value) ;
}
public override void ResetElements () 
{
// No cached child wrappers exist here, so only the base reset runs.
base .ResetElements () ;
}
}
