// Stand-in for the Meridium web library (utilities, HTML parser, link editor): the tree-building parser (over HtmlAgilityPack).
namespace Meridium.Web.MILHtml
{
    public class HtmlDomainTreeParser : HtmlParser
    {
        public HtmlDomainTreeParser(bool removeEmptyElements, bool convertToXhtml)
        {
        }

        public override HtmlDocument Parse(string html)
        {
            HtmlAgilityPack.HtmlDocument document = new HtmlAgilityPack.HtmlDocument();
            document.OptionOutputOriginalCase = true;
            document.LoadHtml(html);
            return new HtmlDocument(document);
        }
    }
}
