namespace Renraro.Model
{
    /// <summary>
    /// Values are explicit and stored; keep them fixed.
    /// </summary>
    public enum CConfigNodeType
    {
        /// <summary>
        /// Feature of a base type.
        /// </summary>
        Feature = 0,
        /// <summary>
        /// Feature of a related base type.
        /// </summary>
        RelatedFeature = 1,
        /// <summary>
        /// An item.
        /// </summary>
        Item = 2
    }
}
