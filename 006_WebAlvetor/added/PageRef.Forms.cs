using System;

// Restored for the build: CountObjects(true) (PageRenderer2.DrawPath, before Flatten) and qqj(false) (sv.ex LoadContent,
// before qqp(true, false)) are, by their places, the newer copies' form inlining (012 Page.RenameFields(all) / 015
// Page2.MergeDuplicateResources(includeAll): inline the page's form XObjects into its content and return how many
// were inlined). That code's wrapper/format texts and operator names are hidden strings whose ids this generation
// does not show, and no other copy of it exists here: so both refuse plainly, naming the missing code (no fake count).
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
