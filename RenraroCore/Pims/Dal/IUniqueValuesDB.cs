using System.Collections.Generic;

namespace Pims.Dal
{
    /// <summary>Checks for features used as unique values.</summary>
    public interface IUniqueValuesDB
    {
        List<string> NotUniqueValuesAtItems(int featureId, string language);
        List<string> FeaturesHasCopyMarkedAtConfig(int featureId);
        List<string> FeaturesHasDefaultValueAtConfig(int featureId);
    }
}
