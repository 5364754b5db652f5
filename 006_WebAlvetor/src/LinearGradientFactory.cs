/// <summary>
/// Record set whose rows are exposed as linear-gradient shading nodes. GetChild builds a new row
/// object for the index on every call, and each row reports the factory as its parent.
/// </summary>
internal sealed class LinearGradientFactory:RecordSet{
private sealed class LinearGradientShading:RecordSet.RecordRow,IShading,IDocumentNode,IHierarchyNode,IPaintable{
private LinearGradientFactory owner;

public LinearGradientShading(LinearGradientFactory factory,ushort index):base(factory,index){
this.owner=factory;}
public override PaintKind GetPaintKind(){
return PaintKind.LinearGradient;}
public override IPaintable GetParent(){
return this.owner;}
}
public LinearGradientFactory(){
}
public override PaintKind GetPaintKind(){
return PaintKind.LinearGradient;}
public override IHierarchyNode GetChild(ushort index){
return new LinearGradientFactory.LinearGradientShading(this,index);}
}
