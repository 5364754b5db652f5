using System;
using System.Collections.Generic;

// Restored for the build: the page-tree node's reads, after the older copy's Pages (030 ABCpdf7 Objects/Pages.cs):
// Parent = get_PropInt32(ObjectMethod.Parent) resolved in the soup; GetPageArray() = the ids in
// get_PropString(ObjectMethod.Pages) (GetKidIDArray) resolved as pages; CollectPages() = GetDescendantPageList (every
// page under this node, walking kid nodes depth first, each node once so a cycle cannot recurse forever; the older
// Pages.Recolor walks it where RecolorOperation walks CollectPages). LookupKeys3.LookupKey001/004 = the older
// ObjectMethod Pages/Parent (see added/PageRef.Properties.cs for the list's alignment).
// Judgement: afri() / GetPageRefs() (foreach over "each page" in PageRenderer, sv.ex, Doc save, LinkIndex,
// ExportSettings4) = CollectPages(), the walk sure to reach every page; alternative GetPageArray() (the node's direct
// list). GetPage(n) = the n-th page of that walk (ElementTransformHelper passes the 1-based page number it has just
// range-checked against PageCount; a page tree lists its pages in depth-first order, ISO 32000-1 7.7.3.2).
internal partial class PageNode
{
    internal PageNode Parent
    {
        get
        {
            if (Soup == null)
            {
                return null;
            }
            int id = Handle.GetPropInt32(LookupKeys3.LookupKey004, 0);
            GC.KeepAlive(this);
            return Soup[id] as PageNode;
        }
    }

    internal int[] GetKidIds()
    {
        string ids = Handle.GetPropString(LookupKeys3.LookupKey001, 0);
        GC.KeepAlive(this);
        return Utilities.ParseCommaIntList(ids);
    }

    internal PageRef[] GetPageArray()
    {
        return ResolveAll<PageRef>(GetKidIds(), Soup);
    }

    internal List<PageRef> CollectPages()
    {
        List<PageRef> pages = new List<PageRef>();
        CollectPages(pages, new List<int>());
        return pages;
    }

    private void CollectPages(List<PageRef> pages, List<int> visited)
    {
        if (Soup == null)
        {
            return;
        }
        int id = ObjectId;
        if (visited.LastIndexOf(id) >= 0)
        {
            return;
        }
        visited.Add(id);
        int[] kids = GetKidIds();
        for (int i = 0; i < kids.Length; i++)
        {
            if (kids[i] != id)
            {
                IndirectObject kid = Soup[kids[i]];
                PageRef page = kid as PageRef;
                if (page != null)
                {
                    pages.Add(page);
                }
                else
                {
                    PageNode node = kid as PageNode;
                    if (node != null)
                    {
                        node.CollectPages(pages, visited);
                    }
                }
            }
        }
    }

    internal List<PageRef> afri() { return CollectPages(); }

    internal List<PageRef> GetPageRefs() { return CollectPages(); }

    internal PageRef GetPage(int pageNumber) { return CollectPages()[pageNumber - 1]; }
}
