// Stand-in for the Meridium web library (utilities, HTML parser, link editor): an attribute; setting Value changes the document.
namespace Meridium.Web.MILHtml
{
    public class HtmlAttribute
    {
        private readonly HtmlAgilityPack.HtmlAttribute _attribute;

        internal HtmlAttribute(HtmlAgilityPack.HtmlAttribute attribute)
        {
            _attribute = attribute;
        }

        public string Name
        {
            get { return _attribute.Name; }
        }

        public string Value
        {
            get { return _attribute.Value; }
            set { _attribute.Value = value; }
        }
    }
}
