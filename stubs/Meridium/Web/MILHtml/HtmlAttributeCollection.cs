// Stand-in for the Meridium web library (utilities, HTML parser, link editor): attributes of an element, by name.
namespace Meridium.Web.MILHtml
{
    public class HtmlAttributeCollection
    {
        private readonly HtmlAgilityPack.HtmlNode _node;

        internal HtmlAttributeCollection(HtmlAgilityPack.HtmlNode node)
        {
            _node = node;
        }

        /// <summary>Null when the element has no such attribute.</summary>
        public HtmlAttribute this[string name]
        {
            get
            {
                HtmlAgilityPack.HtmlAttribute attribute = _node.Attributes[name];
                return attribute == null ? null : new HtmlAttribute(attribute);
            }
        }
    }
}
