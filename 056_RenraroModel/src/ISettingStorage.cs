/*
 * A setting that loads itself from an XML element, names its element and key, validates itself and
 * writes itself back as XML.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Renraro.Model
{
    public interface ISettingStorage
    {
        void Initialize(XElement xElement);
        string GetXmlElementName();
        string GetKey();
        bool Validate();
        /// <summary>
        /// Returns a sequence, so one setting may write several elements.
        /// </summary>
        IEnumerable<XElement> ToXml();
    }
}
