/*
 * Stores a form's name and screen rectangle as the XML children Name, Left, Top, Width and Height.
 * It does this through the ISettingStorage members: Initialize reads the children back, ToXml
 * writes them, GetKey returns the name as the lookup key, and Validate decides whether the stored
 * values are usable.
 */
using System.Drawing;
using System.Xml.Linq;

namespace Renraro.Model
{
    public class FormStorageSetting : ISettingStorage
    {
        #region Properties

        public string formName { get; set; }

        public Rectangle? Rectangle { get; set; }

        #endregion

        public FormStorageSetting()
        {
        }

        public FormStorageSetting(string formName, Rectangle rectangle)
        {
            this.formName = formName;
            Rectangle = rectangle;
        }

        /// <summary>
        /// Name is read even when the numbers fail. Rectangle is replaced only when all four
        /// numbers parse. If any one is missing or not an integer, Rectangle keeps its current
        /// value, which is null for a new instance.
        /// </summary>
        public void Initialize(XElement element)
        {
            formName = element.Element("Name")?.Value;
            if (int.TryParse(element.Element("Left")?.Value, out int left))
            {
                if (int.TryParse(element.Element("Top")?.Value, out int top))
                {
                    if (int.TryParse(element.Element("Width")?.Value, out int width))
                    {
                        if (int.TryParse(element.Element("Height")?.Value, out int height))
                        {
                            Rectangle = new Rectangle(left, top, width, height);
                        }
                    }
                }
            }
        }

        public string GetXmlElementName()
        {
            return "Form";
        }

        public string GetKey()
        {
            return formName;
        }

        public System.Collections.Generic.IEnumerable<XElement> ToXml()
        {
            // When Rectangle is null, each of the four elements is written with no content, for
            // example <Left />. On reload, int.TryParse("") fails, so Initialize leaves Rectangle
            // unset and the round trip stays null.
            var result = new System.Collections.Generic.List<XElement>()
            {
                new XElement("Name", formName),
                new XElement("Left", Rectangle?.Left),
                new XElement("Top", Rectangle?.Top),
                new XElement("Width", Rectangle?.Width),
                new XElement("Height", Rectangle?.Height)
            };
            return result;
        }

        /// <summary>
        /// Requires a non-empty key and a size of at least 100 by 100. For example, 800 by 99 is
        /// rejected. Left and Top are not checked, so negative positions pass.
        /// </summary>
        public bool Validate()
        {
            if (string.IsNullOrEmpty(GetKey())) { return false; }
            if (Rectangle == null) { return false; }
            if (Rectangle.Value.Width < 100) { return false; }
            if (Rectangle.Value.Height < 100) { return false; }
            return true;
        }
    }
}
