/*
 * A FillElement holding a ContentNode4, built from a color through akzf or passed in directly.
 * WriteXml emits it as an element and WriteAttribute emits it as an attribute value.
 */
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;

internal sealed class XmlAttributeWriter : FillElement {
		private ContentNode4 content;

		public XmlAttributeWriter (ColorValue2 color) {
			content = ContentNode4.akzf (color);
		}

		public XmlAttributeWriter (ContentNode4 node) {
			content = node;
		}

		public override void WriteXml (ValueSource source, System.Xml.XmlWriter writer) {
			writer.WriteStartElement (StringTable.adwg (1990333772));
			ega (source, writer);
			// The attribute is omitted when ege() is exactly 1.
			if (ege () != 1) {
				writer.WriteAttributeString (StringTable.adwg (1990335592), NumberFormatter.aegf (ege ()));
			}
			GetContent ().__n311439ab2c8e61707d5a23c0 (source, writer);
			writer.WriteEndElement ();
			ElementBase.egb (writer);
		}

		/// <summary>
		/// Tries egc() first, wrapped in two string-table pieces, then the content's akzg text. It
		/// returns false and writes nothing when both are null.
		/// </summary>
		public override bool WriteAttribute (string name, ValueSource source, System.Xml.XmlWriter writer) {
			if (egc () != null) {
				writer.WriteAttributeString (name, StringTable.adwg (1990335674) + egc () + StringTable.adwg (1990485108));
				return true;
			}
			if (GetContent () != null) {
				writer.WriteAttributeString (name, GetContent ().akzg (source));
				return true;
			}
			return false;
		}

		public ContentNode4 GetContent () {
			return content;
		}
	
}
