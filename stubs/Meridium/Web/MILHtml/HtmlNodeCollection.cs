// Stand-in for the Meridium web library (utilities, HTML parser, link editor): nodes of a document.
using System.Collections.Generic;
using System.Linq;

namespace Meridium.Web.MILHtml
{
    public class HtmlNodeCollection
    {
        private readonly HtmlAgilityPack.HtmlNode _root;
        private readonly List<HtmlElement> _items;

        internal HtmlNodeCollection(HtmlAgilityPack.HtmlNode root)
        {
            _root = root;
            _items = root.ChildNodes.Where(n => n.NodeType == HtmlAgilityPack.HtmlNodeType.Element).Select(n => new HtmlElement(n)).ToList();
        }

        private HtmlNodeCollection(List<HtmlElement> items)
        {
            _items = items;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public HtmlElement this[int index]
        {
            get { return _items[index]; }
        }

        /// <summary>The elements with this tag name, searching all descendants.</summary>
        public HtmlNodeCollection FindByName(string name)
        {
            return FindByName(name, true);
        }

        /// <summary>The elements with this tag name; searchChildren also searches below the top level.</summary>
        public HtmlNodeCollection FindByName(string name, bool searchChildren)
        {
            IEnumerable<HtmlAgilityPack.HtmlNode> nodes = searchChildren ? _root.Descendants(name) : _root.ChildNodes.Where(n => n.Name == name);
            return new HtmlNodeCollection(nodes.Select(n => new HtmlElement(n)).ToList());
        }
    }
}
