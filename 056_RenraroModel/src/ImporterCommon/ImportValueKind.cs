namespace Renraro.Model.ImporterCommon
{
    /// <summary>
    /// ExplicitValue is 0 and is the default value.
    /// </summary>
    public enum ImportValueKind
    {
        ExplicitValue,
        ItemId,     // Hack, replaces ExplicitValue if it's an ItemId column, and any stage column name does not start with "P-#-"
        ParentId,   // Hack, replaces ExplicitValue if it's a ParentId column
        Id = ItemId
    }
}
