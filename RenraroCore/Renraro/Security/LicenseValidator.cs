namespace Renraro.Security
{
    /// <summary>Checks an action against the installed license's limits.</summary>
    public static class LicenseValidator
    {
        /// <summary>
        /// True when one more editor (or reader) stays within the license's editors (readers): the
        /// active users who edit are its editors, the other active users its readers.
        /// </summary>
        public static bool CanCreateUserAccount(IPimsLicense license, bool isEditorUser, int activeUsers, int activeEditors)
        {
            if (isEditorUser)
                return license.UnlimitedEditors || activeEditors + 1 <= license.NumberOfRenraroEditors;
            return license.UnlimitedReaders || activeUsers - activeEditors + 1 <= license.NumberOfRenraroReaders;
        }

        /// <summary>True when the license grants a Content Store tenant.</summary>
        public static bool IsContentStoreEnabled(IPimsLicense license)
        {
            return license != null && license.ContentStoreTenantId.HasValue;
        }
    }
}
