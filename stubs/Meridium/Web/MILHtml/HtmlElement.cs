// Stand-in for the Meridium web library (utilities, HTML parser, link editor): an element of a document.
namespace Meridium.Web.MILHtml
{
    public class HtmlElement
    {
        private readonly HtmlAgilityPack.HtmlNode _node;

        internal HtmlElement(HtmlAgilityPack.HtmlNode node)
        {
            _node = node;
        }

        public string Name
        {
            get { return _node.Name; }
        }

        public HtmlAttributeCollection Attributes
        {
            get { return new HtmlAttributeCollection(_node); }
        }
    }
}
