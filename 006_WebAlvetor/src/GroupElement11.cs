/*
 * Wraps a dictionary atom as an element with one extra child key whose value is a
 * CollectionElement2. Constructors throw ArgumentException when initialization fails. Accept
 * visits the base keys before that child.
 */
using System;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class GroupElement11:Element{
[DebuggerBrowsable(DebuggerBrowsableState.Never)]
protected CollectionElement2 Content;
public GroupElement11():base(){
}
public GroupElement11(Atom atom,IndirectObject obj):this(){
if(!this.Initialize(atom,obj)){
throw new ArgumentException(ManifestStrings.ResolveString(-42071591));}
}
public GroupElement11(IndirectObject obj):this(){
if(!this.Initialize(obj)){
throw new ArgumentException(ManifestStrings.ResolveString(-42070523));}
}
/// <summary>
/// Only the source's document is taken over. Clone and FromClone set atom ownership, and InnerCopy
/// leaves it unchanged.
/// </summary>
public GroupElement11(Element source,CreateMode mode=CreateMode.InnerCopy):this(){
switch(mode){
case CreateMode.Clone:
this.SetOwnsAtom(true);break;
case CreateMode.FromClone:
this.SetOwnsAtom(false);break;
}
this.AttachDocument(source.GetDocument());return;}
public override bool Initialize(Atom atom,IndirectObject obj){
bool valid=base.Initialize(atom,obj);
// Initialization fails unless the atom is a dictionary.
return valid&&this.GetAtom() is DictAtom;}
public override ElementFlags GetKeyKind(string key){
ElementFlags kind=base.GetKeyKind(key);
if(kind!=0){{
return kind;}
}
if(key==ManifestStrings.ResolveString(-42070798)){
kind=ElementFlags.Element;}
return kind;}
public override void Accept(ContentVisitor visitor){
try{
// Returning here still runs the finally block, so EndElement is called and the visitor is cleared
// even when the visitor declines the element.
if(!visitor.BeginElement(this)){
return;}
base.Accept(visitor);
this.SetVisitor(visitor);
visitor.BeginKey(ManifestStrings.ResolveString(-42070798));
CollectionElement2 content=this.GetContent();
if(content!=null){
content.Accept(visitor);}
}catch(Exception exception){
visitor.ReportError(this,exception);
}finally{
this.SetVisitor(null);
visitor.EndElement(this);}
return;}
public override void ResetElements(){
base.ResetElements();
this.Content=null;}
}
