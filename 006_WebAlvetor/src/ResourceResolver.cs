/*
 * Resolves named page resources by category and describes where each one was found. Subclasses
 * supply lookup, dereferencing and parent-scope switching. The public methods look a name up and
 * let ToResourceObject replace the atom through its ref argument. They then identify the result by
 * its indirect object's ObjectId, or else by an index plus a path built with ResourceName.
 * ResolveParent hands out a SavedResolverState whose Restore gives the saved state back to the
 * same resolver.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;

internal abstract class ResourceResolver{
[StructLayout(LayoutKind.Auto)]
internal struct ResourceName{
public int Index;
public string Path;
public string PendingSegment;

public ResourceName(int index){
this.Index=index;
this.Path=null;
this.PendingSegment=null;}
public ResourceName(int index,string path,string pendingSegment){
this.Index=index;
this.Path=path;
this.PendingSegment=pendingSegment;}
/// <summary>
/// Mutates this value by folding PendingSegment into Path, so repeated calls on the same variable
/// do not append it twice. For example, Path "a", PendingSegment "[2]" and name "b" give "a[2]",
/// then the separator, then "b". With no Path and no pending segment, the name is returned
/// unchanged.
/// </summary>
public string ResolveName(string name){
if(this.Path!=null){
if(this.PendingSegment!=null){
this.Path=this.PendingSegment.Length>0&&this.PendingSegment[0]=='['?this.Path+this.PendingSegment:this.Path+ManifestStrings.ResolveString(-42045708)+this.PendingSegment;
this.PendingSegment=null;}
}else{
if(this.PendingSegment==null){{
return name;}
}this.Path=this.PendingSegment;
this.PendingSegment=null;}
if(name!=null){
if(name.Length>0&&name[0]=='['){{
return this.Path+name;}
}
return this.Path+ManifestStrings.ResolveString(-42045708)+name;}
return this.Path;}
/// <summary>
/// Returns a new value and leaves this one unchanged. A null segment keeps the name as it is.
/// Otherwise the segment is merged into any pending one, becomes pending when a Path exists, or
/// else becomes the Path.
/// </summary>
public ResourceResolver.ResourceName WithSegment(string segment){
if(segment==null){{
return this;}
}
if(this.PendingSegment!=null){{
return new ResourceResolver.ResourceName(this.Index,this.Path,(segment.Length>0&&segment[0]=='[')?this.PendingSegment+segment:this.PendingSegment+ManifestStrings.ResolveString(-42045708)+segment);}
}
if(this.Path!=null){{
return new ResourceResolver.ResourceName(this.Index,this.Path,segment);}
}
return new ResourceResolver.ResourceName(this.Index,segment,null);}
}
[StructLayout(LayoutKind.Auto)]
internal struct SavedResolverState{
public ResourceResolver Owner;
public object State;

public SavedResolverState(ResourceResolver owner,object state){
this.Owner=owner;
this.State=state;}
public ResourceResolver Restore(){
this.Owner.RestoreState(this.State);
return this.Owner;}
}
[StructLayout(LayoutKind.Auto)]
protected struct ResourceEntry{
public DictAtom Target;
public int Index;
public string Label;
}
public abstract ResourceResolver ResolveParent(IndirectObject obj,out ResourceResolver.SavedResolverState state);
protected abstract void RestoreState(object state);
protected abstract IndirectObject ToResourceObject(ref Atom atom);
protected abstract Atom LookupResource(PdfResourceKind kind,string name,out ResourceResolver.ResourceName resourceName);
protected ResourceResolver(){
}
/// <summary>
/// Unlisted kinds fall back to the enum member's name.
/// </summary>
protected static string GetCategoryName(PdfResourceKind kind){
PdfResourceKind category=kind;
switch(category){
case PdfResourceKind.ExtGState:{{
return ManifestStrings.ResolveString(-42021927);}
}
case PdfResourceKind.ColorSpace:{{
return ManifestStrings.ResolveString(-42065587);}
}
case PdfResourceKind.Pattern:{{
return ManifestStrings.ResolveString(-42067327);}
}
case PdfResourceKind.Shading:{{
return ManifestStrings.ResolveString(-42064112);}
}
case PdfResourceKind.XObject:{{
return ManifestStrings.ResolveString(-42064151);}
}
case PdfResourceKind.Font:{{
return ManifestStrings.ResolveString(-42072043);}
}
case PdfResourceKind.ProcSet:{{
return ManifestStrings.ResolveString(-42064256);}
}
case PdfResourceKind.Properties:{{
return ManifestStrings.ResolveString(-42030458);}
}
default:{{
return kind.ToString();}
}
}
}
public Atom GetResource(PdfResourceKind kind,string name){
ResourceResolver.ResourceName resourceName;
Atom atom=this.LookupResource(kind,name,out resourceName);
if(atom!=null){{
return this.GetResource(atom);}
}
return null;}
public Atom GetResource(PdfResourceKind kind,string name,out ResourceResolver.ResourceName resourceName){
Atom atom=this.LookupResource(kind,name,out resourceName);
if(atom==null){{
return null;}
}
IndirectObject obj=this.ToResourceObject(ref atom);
if(obj!=null){
// An indirect object replaces the path-based name with one holding just its ObjectId.
resourceName=new ResourceResolver.ResourceName(obj.ObjectId);}
return atom;}
public IndirectObject ToResourceObject(PdfResourceKind kind,string name){
ResourceResolver.ResourceName resourceName;
Atom atom=this.LookupResource(kind,name,out resourceName);
if(atom!=null){{
return this.ToResourceObject(atom);}
}
return null;}
public AtomReference GetResourceInfo(PdfResourceKind kind,string name){
ResourceResolver.ResourceName resourceName;
Atom atom=this.LookupResource(kind,name,out resourceName);
IndirectObject obj=atom==null?null:this.ToResourceObject(ref atom);
if(atom==null){{
return null;}
}
if(obj!=null){{
return new AtomReference(obj);}
}
// Directly embedded resources are described by the lookup's index and the full path ending in the
// name.
return new AtomReference(atom,resourceName.Index,resourceName.ResolveName(name));}
public Atom GetResource(Atom atom){
this.ToResourceObject(ref atom);
return atom;}
public Atom GetResource(Atom atom,ref ResourceResolver.ResourceName resourceName,string segment){
IndirectObject obj=this.ToResourceObject(ref atom);
if(obj!=null){
// A result that is not indirect extends the caller's name by the segment; a null atom leaves the
// name untouched.
resourceName=new ResourceResolver.ResourceName(obj.ObjectId);
}else if(atom!=null){
resourceName=resourceName.WithSegment(segment);}
return atom;}
public IndirectObject ToResourceObject(Atom atom){{
return this.ToResourceObject(ref atom);}
}
public AtomReference GetResourceInfo(Atom atom,ResourceResolver.ResourceName resourceName,string name){
IndirectObject obj=this.ToResourceObject(ref atom);
// The null check comes after dereferencing, so an atom that ToResourceObject turns into null
// yields null.
if(atom!=null){
if(obj==null){{
return new AtomReference(atom,resourceName.Index,resourceName.ResolveName(name));}
}
return new AtomReference(obj);}
return null;}
}
