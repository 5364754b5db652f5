/*
 * Two states for a column or feature: not mapped or mapped.
 */
namespace Renraro.ImporterCommon
{
    public enum MappingKind
    {
        NotMapped, Mapped
    }
}
