/*
 * Composite element that owns its atom by default, since the parameterless constructor sets
 * ownership. The atom constructors throw ArgumentException when initialization fails. The copy
 * constructor takes only the source's document, and FromClone drops ownership.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class SoftMaskElement:CompositeElement5{
public SoftMaskElement():base(){
this.SetOwnsAtom(true);return;}
public SoftMaskElement(Atom atom,IndirectObject obj):this(){
if(!this.Initialize(atom,obj)){
throw new ArgumentException(ManifestStrings.ResolveString(-42071591));}
}
public SoftMaskElement(IndirectObject obj):this(){
if(!this.Initialize(obj)){
throw new ArgumentException(ManifestStrings.ResolveString(-42070523));}
}
public SoftMaskElement(Element source,CreateMode mode=CreateMode.InnerCopy):this(){
switch(mode){
case CreateMode.Clone:
this.SetOwnsAtom(true);break;
case CreateMode.FromClone:
this.SetOwnsAtom(false);break;
}
this.AttachDocument(source.GetDocument());return;}
public override void ResetElements(){
base.ResetElements();}
}
