// Stand-in for the Meridium web library (utilities, HTML parser, link editor): parses markup into a document.
namespace Meridium.Web.MILHtml
{
    public abstract class HtmlParser
    {
        public abstract HtmlDocument Parse(string html);
    }
}
