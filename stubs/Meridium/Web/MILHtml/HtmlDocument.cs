// Stand-in for the Meridium web library (utilities, HTML parser, link editor): a parsed document; HTML gives its markup back.
namespace Meridium.Web.MILHtml
{
    public class HtmlDocument
    {
        private readonly HtmlAgilityPack.HtmlDocument _document;

        internal HtmlDocument(HtmlAgilityPack.HtmlDocument document)
        {
            _document = document;
        }

        public HtmlNodeCollection Nodes
        {
            get { return new HtmlNodeCollection(_document.DocumentNode); }
        }

        public string HTML
        {
            get { return _document.DocumentNode.OuterHtml; }
        }
    }
}
