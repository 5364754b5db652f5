using System.Globalization;
using System.Xml;

internal static class XmlWriterHelper
{
public static XmlElement WriteHeaderElement(XmlBuilder factory,XmlDocument doc,XmlElement dnsParent,string name)
{
// Builds a fixed chain of nested schema elements and returns the innermost one so callers can add
// children to it.
XmlElement dnsMapping=factory.pst(doc,dnsParent,factory.pss(StringTable.adwg(1990327327),null,StringTable.adwg(1990327340)));
// The given name is the third attribute of the namespace element; the first two share one value.
XmlElement dnsNamespace=factory.psv(doc,dnsMapping,factory.pss(StringTable.adwg(1990327407),null,StringTable.adwg(1990327421)),new XmlBuilder.XmlAttribute2[]{factory.pss(StringTable.adwg(1990327449),StringTable.adwg(1990524271)),factory.pss(StringTable.adwg(1990327470),StringTable.adwg(1990524271)),factory.pss(StringTable.adwg(1990214874),name)});

XmlElement dnsCategory=factory.psv(doc,dnsNamespace,factory.pss(StringTable.adwg(1990325489),null,StringTable.adwg(1990327421)),new XmlBuilder.XmlAttribute2[]{factory.pss(StringTable.adwg(1990322945),StringTable.adwg(1990322965))});
XmlElement dnsElements=factory.pst(doc,dnsCategory,factory.pss(StringTable.adwg(1990322971),null,StringTable.adwg(1990327340)));
return dnsElements;
}
/// <summary>
/// Same as WriteHeaderElement, plus one class element that already carries the standard empty body.
/// </summary>
public static XmlElement WriteHeaderWithBody(XmlBuilder factory,XmlDocument doc,XmlElement dnsParent,string name)
{
XmlElement dnsElements=XmlWriterHelper.WriteHeaderElement(factory,doc,dnsParent,name);
XmlElement dnsClass=factory.pst(doc,dnsElements,factory.pss(StringTable.adwg(1990322999),null,StringTable.adwg(1990327340)));
XmlWriterHelper.WriteEmptyBody(factory,doc,dnsClass);
return dnsClass;
}
/// <summary>
/// When elementOrAttribute is false, a choice holding one element is nested in the item; either way
/// the item is returned.
/// </summary>
public static XmlElement WriteOptionalElement(XmlBuilder factory,XmlDocument doc,XmlElement dnsClass,bool elementOrAttribute)
{
XmlElement dnsItem=factory.pst(doc,dnsClass,factory.pss(StringTable.adwg(1990323001),null,StringTable.adwg(1990327340)));
if ((!elementOrAttribute)) {
XmlElement dnsChoice=factory.pst(doc,dnsItem,factory.pss(StringTable.adwg(1990323011),null,StringTable.adwg(1990327340)));
XmlElement dnsElement=factory.pst(doc,dnsChoice,factory.pss(StringTable.adwg(1990323031),null,StringTable.adwg(1990327340)));
}
return dnsItem;
}
/// <summary>
/// Formats with the invariant culture, so decimal separators do not depend on the machine locale.
/// The arguments are passed height before width.
/// </summary>
public static string FormatBounds(double x,double y,double height,double width,int layer)
{
return string.Format(NumberFormatInfo.InvariantInfo,StringTable.adwg(1990323047),x,y,height,width,layer);
}
/// <summary>
/// Linear mapping: 0 gives -25160000, 1 gives -25158976. value is cast to int first, so values
/// above int.MaxValue become negative before the multiply, and the product can overflow.
/// </summary>
public static int ComputeOffset(uint value)
{
return -25160000 + (int)value * 1024;
}
/// <summary>
/// Adds an item holding a choice of group or attribute, both with the same attribute pair, plus a
/// text element with fixed content.
/// </summary>
public static XmlElement WriteEmptyBody(XmlBuilder factory,XmlDocument doc,XmlElement aliasClass)
{
XmlElement aliasItem=factory.pst(doc,aliasClass,factory.pss(StringTable.adwg(1990323001),null,StringTable.adwg(1990327340)));
XmlElement aliasChoice=factory.pst(doc,aliasItem,factory.pss(StringTable.adwg(1990323011),null,StringTable.adwg(1990327340)));
XmlElement aliasGroup=factory.psv(doc,aliasChoice,factory.pss(StringTable.adwg(1990322778),null,StringTable.adwg(1990327340)),new XmlBuilder.XmlAttribute2[]{
factory.pss(StringTable.adwg(1990322797),StringTable.adwg(1990322801),StringTable.adwg(1990327340))});
XmlElement aliasAttribute=factory.psv(doc,aliasChoice,factory.pss(StringTable.adwg(1990322809),null,StringTable.adwg(1990327340)),new XmlBuilder.XmlAttribute2[]{
factory.pss(StringTable.adwg(1990322797),StringTable.adwg(1990322801),StringTable.adwg(1990327340))});
XmlElement dc11=factory.psv(doc,aliasItem,factory.pss(StringTable.adwg(1990322830),null,StringTable.adwg(1990327340)),new XmlBuilder.XmlAttribute2[]{
factory.pss(StringTable.adwg(1990322832),StringTable.adwg(1990322848))});
dc11.InnerText=StringTable.adwg(1990514570);
return aliasItem;
}
}
