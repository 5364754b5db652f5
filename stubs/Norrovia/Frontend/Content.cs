// Stand-in for the Norrovia host API: renders content of a page into the page being shown (grids are placeholders
// the host fills when it outputs the page).

namespace Norrovia.Frontend
{
    public class Content
    {
        private readonly PageView pageView;

        public Content(PageView pageView)
        {
            this.pageView = pageView;
        }

        public string RenderExternalGrid(int pageId, string container)
        {
            return string.Format("<!--@Global:Page.Grid({0},{1})-->", pageId, container ?? string.Empty);
        }
    }
}
