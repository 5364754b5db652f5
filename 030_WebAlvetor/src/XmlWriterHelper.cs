/*
 * Builds nested XmlElement trees through an afv writer and takes every element name, attribute and
 * text from StringTable.anny lookups. Each ofk or ofm call receives the document, a parent and ofj
 * results. The element it returns becomes the parent of the next step, so each call descends one
 * level. BuildSettingsSection chains BuildDocumentHeader and AppendDefaultStyle.
 */
using System.Xml;

static class XmlWriterHelper {
	/// <summary>
	/// Creates a four-level chain under parent and returns the deepest element. The value goes only
	/// into the second level, as the last ofj argument.
	/// </summary>
	public static XmlElement BuildDocumentHeader(afv writer, XmlDocument document, XmlElement parent, string value) {
		XmlElement outer;
		XmlElement inner;
		XmlElement nested;
		XmlElement result;
		outer = writer.ofk(document, parent, writer.ofj(StringTable.anny(1402657200), (string)null, StringTable.anny(1402657165)));
		inner = writer.ofm(document, outer, writer.ofj(StringTable.anny(1402657088), (string)null, StringTable.anny(1402657118)), writer.ofj(StringTable.anny(1402657074), StringTable.anny(1402984907)), writer.ofj(StringTable.anny(1402657039), StringTable.anny(1402984907)), writer.ofj(StringTable.anny(1402671367), value));
		nested = writer.ofm(document, inner, writer.ofj(StringTable.anny(1402652378), (string)null, StringTable.anny(1402657118)), writer.ofj(StringTable.anny(1402652330), StringTable.anny(1402652326)));
		result = writer.ofk(document, nested, writer.ofj(StringTable.anny(1402652340), (string)null, StringTable.anny(1402657165)));
		return result;
	}

	public static XmlElement BuildSettingsSection(afv writer, XmlDocument document, XmlElement parent, string value) {
		XmlElement header;
		XmlElement section;
		header = BuildDocumentHeader(writer, document, parent, value);
		// Returns this section, not the style element that AppendDefaultStyle adds inside it.
		section = writer.ofk(document, header, writer.ofj(StringTable.anny(1402652312), (string)null, StringTable.anny(1402657165)));
		AppendDefaultStyle(writer, document, section);
		return section;
	}

	/// <summary>
	/// Always returns the container. When omitChildren is false, two nested levels are added
	/// beneath it, using the same first two lookups as AppendDefaultStyle.
	/// </summary>
	public static XmlElement BuildOptionalElement(afv writer, XmlDocument document, XmlElement parent, bool omitChildren) {
		XmlElement container;
		XmlElement child;
		container = writer.ofk(document, parent, writer.ofj(StringTable.anny(1402652306), (string)null, StringTable.anny(1402657165)));
		if (!omitChildren) {
			child = writer.ofk(document, container, writer.ofj(StringTable.anny(1402652268), (string)null, StringTable.anny(1402657165)));
			writer.ofk(document, child, writer.ofj(StringTable.anny(1402652280), (string)null, StringTable.anny(1402657165)));
		}
		return container;
	}

	public static string FormatCoordinates(double x, double y, double width, double height, int index) {
		// Formats with the invariant culture, so the decimal separator does not follow the current
		// culture. The index is the fifth argument to the format string.
		return string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, StringTable.anny(1402652232), x, y, width, height, index);
	}

	public static int ConvertUnits(uint value) {
		// The product is taken in uint arithmetic, then cast to int and offset; for example, 0
		// gives -25160000 and 1 gives -25158976. In the default unchecked context, large inputs
		// wrap instead of throwing.
		return -25160000 + (int)(value * 1024);
	}

	public static XmlElement AppendDefaultStyle(afv writer, XmlDocument document, XmlElement parent) {
		XmlElement style;
		XmlElement group;
		style = writer.ofk(document, parent, writer.ofj(StringTable.anny(1402652306), (string)null, StringTable.anny(1402657165)));
		group = writer.ofk(document, style, writer.ofj(StringTable.anny(1402652268), (string)null, StringTable.anny(1402657165)));
		writer.ofm(document, group, writer.ofj(StringTable.anny(1402652531), (string)null, StringTable.anny(1402657165)), writer.ofj(StringTable.anny(1402652494), StringTable.anny(1402652506), StringTable.anny(1402657165)));
		writer.ofm(document, group, writer.ofj(StringTable.anny(1402652498), (string)null, StringTable.anny(1402657165)), writer.ofj(StringTable.anny(1402652494), StringTable.anny(1402652506), StringTable.anny(1402657165)));
		// This third child sits directly under style, beside the group, and is the only element
		// here that gets text.
		writer.ofm(document, style, writer.ofj(StringTable.anny(1402652463), (string)null, StringTable.anny(1402657165)), writer.ofj(StringTable.anny(1402652473), StringTable.anny(1402652425))).InnerText = StringTable.anny(1402987483);
		return style;
	}
}
