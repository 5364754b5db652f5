/*
 * A value type holding a default namespace, with helpers that create XML elements and attributes
 * in an XmlDocument. XmlNodeSpec bundles a name, value and namespace; the CreateSpec overloads use
 * the default namespace unless one is given. CreateElement creates the element, sets its inner
 * text when a value is present and appends it to a parent when one is given. The attribute and
 * text variants build on CreateElement.
 */
using System.Runtime.InteropServices;
using System.Xml;

[StructLayout(LayoutKind.Auto)]
internal struct XmlBuilder
{
	public readonly string defaultNamespace;

	public XmlBuilder(string a)
	{
		this.defaultNamespace = a;
	}

	public XmlBuilder.XmlNodeSpec CreateSpec(string a)
	{
		return new XmlNodeSpec(a, null, this.defaultNamespace);
	}

	public XmlBuilder.XmlNodeSpec CreateSpec(string a, string b)
	{
		return new XmlNodeSpec(a, b, this.defaultNamespace);
	}

	public XmlBuilder.XmlNodeSpec CreateSpec(string a, string b, string e)
	{
		return new XmlNodeSpec(a, b, e);
	}

	public XmlElement CreateElement(XmlDocument a, XmlElement b, XmlBuilder.XmlNodeSpec e)
	{
		XmlElement xmlElement = a.CreateElement(e.name, e.namespaceUri);
		if (e.value != null)
		{
			xmlElement.InnerText = e.value;
		}
		// With a null parent the element stays detached and is returned for the caller to place.
		if (b != null)
		{
			b.AppendChild(xmlElement);
		}
		return xmlElement;
	}

	public XmlAttribute CreateAttribute(XmlDocument a, string b, string e, string g)
	{
		XmlAttribute xmlAttribute = a.CreateAttribute(b, e);
		if (g != null)
		{
			xmlAttribute.Value = g;
		}
		return xmlAttribute;
	}

	/// <summary>
	/// The attribute takes the builder's default namespace.
	/// </summary>
	public XmlAttribute CreateAttribute(XmlDocument a, string b, string e)
	{
		return this.CreateAttribute(a, b, this.defaultNamespace, e);
	}

	public XmlElement CreateElementWithAttributes(XmlDocument a, XmlElement b, XmlBuilder.XmlNodeSpec e, XmlBuilder.XmlNodeSpec[] g)
	{
		XmlElement xmlElement = this.CreateElement(a, b, e);
		// Each attribute uses its own spec's namespace, not the builder's default.
		for (int i = 0; i < g.Length; i++)
		{
			XmlNodeSpec spec = g[i];
			xmlElement.SetAttributeNode(this.CreateAttribute(a, spec.name, spec.namespaceUri, spec.value));
		}
		return xmlElement;
	}

	public XmlElement CreateElementWithText(XmlDocument a, XmlElement b, XmlBuilder.XmlNodeSpec e, XmlBuilder.XmlNodeSpec g)
	{
		XmlElement xmlElement = this.CreateElement(a, b, e);
		if (xmlElement != null)
		{
			// The text node gets the element spec's namespace and the text spec's value.
			XmlNode xmlNode = a.CreateNode(XmlNodeType.Text, g.name, e.namespaceUri);
			if (g.value != null)
			{
				xmlNode.Value = g.value;
			}
			xmlElement.AppendChild(xmlNode);
		}
		return xmlElement;
	}

	[StructLayout(LayoutKind.Auto)]
	internal struct XmlNodeSpec
	{
		public readonly string name;

		public readonly string value;

		public readonly string namespaceUri;

		public XmlNodeSpec(string a, string b, string e)
		{
			this.name = a;
			this.value = b;
			this.namespaceUri = e;
		}
	}
}
