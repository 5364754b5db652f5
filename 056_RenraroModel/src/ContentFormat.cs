/*
 * Three content formats with explicit values 0 to 2: names, ids, and id with excluded container.
 */
namespace Renraro.Model
{
    public enum ContentFormat
    {
        Names = 0,
        Ids = 1,
        AsIdWithExcludedContainer = 2
    }
}
