namespace Pims.Dal
{
    /// <summary>Whether a save refuses values outside a feature's value filter.</summary>
    public enum EnforceFilteredValues
    {
        No,
        Yes
    }
}
