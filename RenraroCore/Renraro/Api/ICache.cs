using System.Collections.Generic;
using Pims.Dal;
using Renraro.Model;

namespace Renraro.Api
{
    /// <summary>The cached definitions and settings of a session's database.</summary>
    public interface ICache
    {
        ICFeatures Features { get; }
        ICConfigs Configs { get; }
        ICLanguages Languages { get; }
        IEnumerable<ICLanguage> ActiveLanguages { get; }
        ISettingsCache Settings { get; }
        /// <summary>The feature groups, by id.</summary>
        IDictionary<System.Guid, ICFeatureGroup> Groups { get; }
        ICRemoteConnections RemoteConnections { get; }
        /// <summary>The environments (deployments) the database knows, with the active one.</summary>
        IEnvironmentDefinitions Environments { get; }
        ISupplierPortalCache SupplierPortal { get; }
        ISupplierPortalExposedBaseFeaturesCache SupplierPortalExposedBaseFeatures { get; }
        /// <summary>Where the database keeps its binaries.</summary>
        BinaryStorageCache BinaryStorage { get; }
        /// <summary>The organizations (suppliers), by id.</summary>
        IOrganizationsCache Organizations
#if NETFRAMEWORK
            { get; } // .NET Framework has no default interface members.
#else
            => null;
#endif
    }
}
