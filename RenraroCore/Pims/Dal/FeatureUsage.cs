namespace Pims.Dal
{
    /// <summary>What a feature name is checked for; None = a plain feature definition.</summary>
    public enum FeatureUsage
    {
        None,
        CalculatedField,
        CalculatedChildField
    }
}
