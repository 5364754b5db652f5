using System;

partial class PageRef
{
    internal int CountObjects(bool includeAll)
    {
        throw new NotSupportedException("PageRef.CountObjects: the page form inlining (012 Page.RenameFields / 015 Page2.MergeDuplicateResources) is not available: its hidden texts are not shown in this copy.");
    }

    internal int qqj(bool includeAll)
    {
        throw new NotSupportedException("PageRef.qqj: the page form inlining (012 Page.RenameFields / 015 Page2.MergeDuplicateResources) is not available: its hidden texts are not shown in this copy.");
    }
}
