/*
 * Pairs a source element with two rectangles and writes them as nested XML. An outer element holds
 * the base fill content, and an inner element wraps the source's own output. ElementBase.egb then
 * runs on the writer.
 */
using WebAlvetor;
using System.Runtime.CompilerServices;
internal sealed class RegionElement : FillElement
{
	private ElementBase source;
	public RegionElement(ElementBase a, System.Windows.Rect b, System.Windows.Rect e) : base()
	{
		this.source = a;
		this.scn(b);
		this.scr(e);
	}
	/// <summary>
	/// The string overload parses each rectangle with NumberFormatter.aegj and applies them in the
	/// same scn-then-scr order.
	/// </summary>
	public RegionElement(ElementBase a, string b, string e) : base()
	{
		this.source = a;
		this.scn(NumberFormatter.aegj(b));
		this.scr(NumberFormatter.aegj(e));
	}
	public override void __n311439ab2c8e61707d5a23c0(ValueSource a, System.Xml.XmlWriter b)
	{
		b.WriteStartElement(StringTable.adwg(1990333905));
		base.__n311439ab2c8e61707d5a23c0(a,b);
		b.WriteStartElement(StringTable.adwg(1990333923));
		// The source is dereferenced directly here, so it must be non-null before writing.
		this.GetSource().__n311439ab2c8e61707d5a23c0(a,b);
		b.WriteEndElement();
		b.WriteEndElement();
		ElementBase.egb(b);
	}
	public ElementBase GetSource()
	{
		return this.source;
	}
}
