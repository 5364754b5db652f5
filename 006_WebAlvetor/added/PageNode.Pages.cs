using System;
using System.Collections.Generic;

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

    internal PageRef GetPage(int pageNumber) { return CollectPages()[pageNumber - 1]; }
}
