/*
 * Writes an XML element that holds a width attribute and one child node. The child is either
 * supplied directly or made from a color through ContentNode4.akzf. WriteTo closes the element
 * after the child has written itself, then calls ElementBase.egb on the writer.
 */
using System.Xml;

#pragma warning disable

internal sealed class StrokeWidthElement : ElementBase {
	
	private double width;
	
	private ContentNode4 child;
	
	public StrokeWidthElement(ContentNode4 child, double width) {
		this.child = child;
		this.width = width;
	}
	
	public StrokeWidthElement(ColorValue2 color, double width) {
		this.child = ContentNode4.akzf(color);
		this.width = width;
	}
	
	public override void WriteTo(ValueSource source, XmlWriter writer) {
		writer.WriteStartElement(StringTable.adwg(1990332812));
		writer.WriteAttributeString(StringTable.adwg(1990332831), NumberFormatter.aegf(this.GetWidth()));
		// The child is written after the attribute and before WriteEndElement, because XmlWriter
		// rejects attributes once element content has begun.
		this.child.WriteTo(source, writer);
		writer.WriteEndElement();
		ElementBase.egb(writer);
	}
	
	public double GetWidth() {
		return this.width;
	}
	
	public void SetWidth(double value) {
		this.width = value;
	}
	
	public ContentNode4 GetChild() {
		return this.child;
	}
}
