/*
 * Holds a list of languages and a ShowSelectableLanguages flag. They are read from and written to
 * a Languages element that has one Language child per entry and carries the flag as an attribute.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Renraro.Lib.Exceptions;

namespace Renraro.Model
{
    public class LanguagesClientSettings
    {
        public IEnumerable<string> LanguageList { get; set; } = Enumerable.Empty<string>();
        public bool ShowSelectableLanguages { get; set; } = false;

        public LanguagesClientSettings()
        {
        }

        public LanguagesClientSettings(DistinctList<string> languages, bool showSelectableLanguages = false)
        {
            SetLanguages(languages, showSelectableLanguages);
        }

        public LanguagesClientSettings(XElement languagesElement)
        {
            LanguageList = new DistinctList<string>(
                languagesElement?.Elements("Language").Select(e => e.Value));

            var showSelectAttribute = languagesElement?.Attribute("ShowSelectableLanguages")?.Value;
            // A missing attribute means false. XmlConvert.ToBoolean accepts "true", "false", "1"
            // and "0", and throws FormatException for other text.
            ShowSelectableLanguages = showSelectAttribute != null && XmlConvert.ToBoolean(showSelectAttribute);
        }

        public XElement ToXml()
        {
            // A null LanguageList produces an element with no Language children. The attribute is
            // always written as lowercase "true" or "false", which XmlConvert.ToBoolean reads
            // back.
            var element = new XElement("Languages", LanguageList?.Select(l => new XElement("Language", l)));
            element.Add(new XAttribute("ShowSelectableLanguages", ShowSelectableLanguages));
            return element;
        }

        public void SetLanguages(DistinctList<string> languages, bool showSelectableLanguages)
        {
            ArgumentValidation.ThrowIfNull(languages, nameof(languages));
            // The list passed in becomes LanguageList, together with the flag.
            LanguageList = languages;
            ShowSelectableLanguages = showSelectableLanguages;
        }
    }
}
