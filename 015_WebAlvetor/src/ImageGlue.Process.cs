using System.Collections.Generic;
using System.Xml;

#region GotoFrameCommand
internal class GotoFrameCommand:OperatorBase
{
private OperatorKind kind;
#region Constructors
public GotoFrameCommand(OperatorKind kind)
{
this.kind=kind;

}
#endregion
#region Methods
public override string ToString()
{

return StringTable.adwg(1990506634)+kind.ToString();
}
#region Getters and setters
[System.Runtime.CompilerServices.SpecialName]
public override OperatorKind Kind()
{
return this.kind;
}
#endregion
#endregion

/// <summary>
/// Evaluation always reports a failure built from the operator kind and produces no frame jump.
/// </summary>
public override ScriptValue Execute(EvalContext context)
{
return context.upg(false,StringTable.adwg(1990506650)+kind.ToString()+StringTable.adwg(1990523426));
}
}

#endregion
#region NextFrameCommand
internal sealed class NextFrameCommand:OperatorBase
{
#region Constructors
public NextFrameCommand()
{

}
#endregion
#region Methods
public override string ToString()
{

return StringTable.adwg(1990507555);
}
#region Getters and setters
[System.Runtime.CompilerServices.SpecialName]
public override OperatorKind Kind()
{
return OperatorKind.NextFrame;
}
#endregion
#endregion

public override ScriptValue Execute(EvalContext context)
{
// Before advancing one frame from the current one, the stream's flag is set to false.
ContentStream2 stream=context.uqj();
stream.aebt(false);
int frame=stream.aebq()+1;
stream.aebr(frame);
return null;
}
}
#endregion
#region LinePathElement
internal sealed class LinePathElement:amy
{
private System.Windows.Point startPoint;
private System.Windows.Point endPoint;
private double width;
private double height;
#region Constructors
/// <summary>
/// Every item is appended to the existing collection in order; a null items list throws.
/// </summary>
public LinePathElement(System.Windows.Point start,System.Windows.Point end ,double width,double height,FillElement.awb fill,System.Collections.Generic.List<bmv> items)
{
this.startPoint=start;
this.endPoint=end;
this.width=width;
this.height=height;
phl(fill);
foreach(bmv item in items)
{
phq().Add(item);
}
}

public LinePathElement(string start,string end,double width,double height ,FillElement.awb fill,System.Collections.Generic.List<bmv> items)
{
this.startPoint=NumberFormatter.aegh(start);
this.endPoint=NumberFormatter.aegh(end);
this.width=width;
this.height=height;
phl(fill);
foreach(bmv item in items)
{
phq().Add(item);
}
}
#endregion
#region Methods
/// <summary>
/// Attributes must be written before base content and child elements, since XmlWriter cannot add
/// attributes after content.
/// </summary>
public override void WriteTo(ValueSource source,System.Xml.XmlWriter writer)
{
writer.WriteStartElement(StringTable.adwg(1990334161));
writer.WriteAttributeString(StringTable.adwg(1990513628),NumberFormatter.aegf(Start()));
writer.WriteAttributeString(StringTable.adwg(1990334187),NumberFormatter.aegf(End()));
writer.WriteAttributeString(StringTable.adwg(1990333696),NumberFormatter.aegf(Width()));
writer.WriteAttributeString(StringTable.adwg(1990333718),NumberFormatter.aegf(Height()));
base.WriteTo(source,writer);
writer.WriteStartElement(StringTable.adwg(1990333732));
foreach(bmv item in phq())
{
item.__n311439ab2c8e61707d5a23c0(source,writer);
}
writer.WriteEndElement();
writer.WriteEndElement();
// Runs after both end elements, so it sees the element fully closed.
ElementBase.egb(writer);
}
#region Getters and setters
public System.Windows.Point Start()
{

return startPoint;
}

public System.Windows.Point End()
{

return endPoint;
}

public double Width()
{

return width;
}

public void SetWidth(double value)
{

width=value;
}

public double Height()
{

return height;
}

public void SetHeight(double value)
{

height=value;
}
#endregion
#endregion
}
#endregion
