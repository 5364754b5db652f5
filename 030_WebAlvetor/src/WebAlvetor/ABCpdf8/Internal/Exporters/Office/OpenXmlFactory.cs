/*
 * Creates namespaced XML elements and attributes for the Office exporters from small triples of
 * name, value and namespace. Each factory carries one default namespace, which the shorter
 * NewParam and NewAttribute overloads fill in. The other builders take XmlParam values and attach
 * what they build to a given document and parent element, so callers can describe an element and
 * its attributes in one call.
 */
using System.Xml;

namespace WebAlvetor.ABCpdf8.Internal.Exporters.Office
{
    internal struct OpenXmlFactory
    {
        /// <summary>
        /// A struct built with default leaves this null, so the short overloads then produce params
        /// with a null namespace.
        /// </summary>
        public readonly string DefaultNamespace;

        public XmlParam NewParam(string inName)
        {
            return new XmlParam(inName, null, DefaultNamespace);
        }

        public XmlParam NewParam(string inName, string inValue)
        {
            return new XmlParam(inName, inValue, DefaultNamespace);
        }

        public XmlParam NewParam(string inName, string inValue, string inNamespace)
        {
            return new XmlParam(inName, inValue, inNamespace);
        }

        public OpenXmlFactory(string ns)
        {
            this.DefaultNamespace = ns;
        }

        /// <summary>
        /// The new element is appended only when inParent is not null; otherwise it is returned
        /// detached from any parent.
        /// </summary>
        public XmlElement NewElement(XmlDocument inDoc, XmlElement inParent, XmlParam inParam)
        {
            XmlElement newXmlElement = inDoc.CreateElement(inParam.Name, inParam.Namespace);

            if (inParam.Value != null)
            {
                newXmlElement.Value = inParam.Value;
            }

            if (inParent != null)
            {
                inParent.AppendChild(newXmlElement);
            }

            return newXmlElement;
        }

        /// <summary>
        /// The prefix comes from inName, for example "r:id" paired with the relationships
        /// namespace. The value is set only when inValue is not null.
        /// </summary>
        public XmlAttribute NewAttribute(XmlDocument inDoc, string inName, string inNamespace, string inValue)
        {
            XmlAttribute newXmlAttribute = inDoc.CreateAttribute(inName, inNamespace);

            if (inValue != null)
            {
                newXmlAttribute.Value = inValue;
            }

            return newXmlAttribute;
        }

        public XmlAttribute NewAttribute(XmlDocument inDoc, string inName, string inValue)
        {
            return this.NewAttribute(inDoc, inName, DefaultNamespace, inValue);
        }

        /// <summary>
        /// Each attribute uses its own param's namespace, so params made with the two-argument
        /// NewParam, such as "w:name" in FontTable, land in the default namespace.
        /// </summary>
        public XmlElement NewElementWithAttributes(XmlDocument inDoc, XmlElement inParent, XmlParam inParam, params XmlParam[] inAttrParams)
        {
            XmlElement newXmlElement = this.NewElement(inDoc, inParent, inParam);

            foreach (XmlParam param in inAttrParams)
            {
                newXmlElement.SetAttributeNode(this.NewAttribute(inDoc, param.Name, param.Namespace, param.Value));
            }

            return newXmlElement;
        }

        /// <summary>
        /// The text comes from inValueParam.Value and is added as a child text node of the new
        /// element, separate from any attributes.
        /// </summary>
        public XmlElement NewElementWithValue(XmlDocument inDoc, XmlElement inParent, XmlParam inParam, XmlParam inValueParam)
        {
            XmlElement newXmlElement = this.NewElement(inDoc, inParent, inParam);

            if (newXmlElement != null)
            {
                XmlNode newValue = inDoc.CreateNode(XmlNodeType.Text, inValueParam.Name, inParam.Namespace);

                if (inValueParam.Value != null)
                {
                    newValue.Value = inValueParam.Value;
                }

                newXmlElement.AppendChild(newValue);
            }

            return newXmlElement;
        }

        /// <summary>
        /// An immutable triple in which a null Value means no value is set.
        /// </summary>
        public struct XmlParam
        {
            public readonly string Name;
            public readonly string Value;
            public readonly string Namespace;

            public XmlParam(string inName, string inValue, string inNamespace)
            {
                Name = inName;
                Value = inValue;
                Namespace = inNamespace;
            }
        }
    }
}
