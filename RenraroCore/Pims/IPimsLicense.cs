namespace Pims
{
    /// <summary>The installed license: its modules and user limits.</summary>
    public interface IPimsLicense
    {
        bool FeatureDataSecurity { get; }
        bool ItemVersioning { get; }
        /// <summary>Maximum active users (editors and readers together); 0 = no limit.</summary>
        int MaxUsers { get; }
        /// <summary>Maximum active editors; 0 = no limit.</summary>
        int MaxEditors { get; }
        /// <summary>The Content Store tenant the license grants; null when it grants none.</summary>
        System.Guid? ContentStoreTenantId { get; }
        /// <summary>The legacy-import module; a licence that does not name it does not hold it.</summary>
        bool LegacyImport
#if NETFRAMEWORK
            { get; } // .NET Framework has no default interface members.
#else
            => false;
#endif
    }
}
