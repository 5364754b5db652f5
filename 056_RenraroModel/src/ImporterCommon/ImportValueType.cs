namespace Renraro.Model.ImporterCommon
{
    /// <summary>
    /// Implicit ordinals. Empty is last, at 8.
    /// </summary>
    public enum ImportValueType
    {
        String,
        Number,
        Date,
        Boolean,
        Binary,
        Item,
        Hierarchy, // Comes in a shared business logic, but can't happen by business logic alone
        ParentId,
        Empty
    }
}
