namespace Renraro.Model
{
    /// <summary>
    /// This was previously a DB constant that we used when comparing variantStates and 
    /// assigning new variantStates in the DB-code.
    /// We could not remove the DB constant as it was publically used as a part of the API.
    /// When the need to remove a db constant appeared we tried to copy it in that section,
    /// but without luck as we were not able to make it compile when usages of definitions 
    /// that refer to itself are needed. So we skipped importing it and just copied the values
    /// to this enum. The DB constant is valid for SP only and can be removed after
    /// we remove all SP code from code repo.
    /// </summary>
    public enum BinaryVariantState
    {
        /// <summary>
        /// Negative values mark transient or removed states and positive values mark other
        /// variants; 0 is the current version. The numbers match the stored state values, so do not
        /// renumber them.
        /// </summary>
        CurrentVersion = 0,
        Updating = -1,
        Deleted = -2,
        Updated = -3,

        Versioned = 1,
        ApplicationServer = 2,

        Original = 3,
    }
}
