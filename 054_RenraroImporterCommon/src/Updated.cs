/*
 * Two-valued outcome: updated or not updated.
 */
namespace Renraro.ImporterCommon
{
    public enum Updated
    {
        Updated, NotUpdated
    }
}
