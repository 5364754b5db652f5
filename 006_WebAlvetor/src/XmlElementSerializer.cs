/*
 * Wraps a colour, either converted from a Color32 or given as a ColorValue3, and writes it as one
 * XML element with an optional scale attribute, or as an attribute pointing at it. TryWriteLink
 * prefers a label reference, falls back to the colour's own operator text, and writes nothing when
 * neither exists.
 */
using System.Xml;

internal sealed class XmlElementSerializer : RectElementBase
	{
		private ColorValue3 m_color;

		public XmlElementSerializer(Color32 color)
		{
			m_color = ColorValue3.Create(color);
		}

		public XmlElementSerializer(ColorValue3 color)
		{
			m_color = color;
		}

		public override void WriteElement(XpsResourceCache cache, XmlWriter writer)
		{
			writer.WriteStartElement(ManifestStrings.ResolveString(-42433438));
			WriteLabel(cache, writer);
			// A scale of exactly 1 writes no attribute.
			if (GetScale() != 1d)
			{
				writer.WriteAttributeString(ManifestStrings.ResolveString(-42431162), InvariantConverter.DoubleToString(GetScale()));
			}
			GetNode().WriteElement(cache, writer);
			writer.WriteEndElement();
			XmlElement2.WriteHeader(writer);
		}

		public override bool TryWriteLink(string name, XpsResourceCache cache, XmlWriter writer)
		{
			if (GetLabel() != null)
			{
				writer.WriteAttributeString(name, ManifestStrings.ResolveString(-42431084) + GetLabel() + ManifestStrings.ResolveString(-42011302));
				return true;
			}
			if (GetNode() != null)
			{
				writer.WriteAttributeString(name, GetNode().BuildColorOperator(cache));
				return true;
			}
			return false;
		}

		public ColorValue3 GetNode()
		{
			return m_color;
		}
	}
