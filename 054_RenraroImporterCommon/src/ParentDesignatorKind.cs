/*
 * A parent is designated by nothing, a path, a parent, or an id.
 */
namespace Renraro.ImporterCommon
{
    public enum ParentDesignatorKind { None, ParentPath, Parent, ParentId }
}
