/*
 * Hierarchy options with aliases; UsePathFromStructure follows MustBeFlat (2), so its value is 3.
 */
namespace Renraro.Model.ImporterCommon
{
    public enum HierarchyBehavior
    {
       Indetermined,
       FullPath,
       SinglePathElement,
       AllowHierarchy = FullPath,
       MustBeFlat = SinglePathElement,
       UsePathFromStructure
    }
}
