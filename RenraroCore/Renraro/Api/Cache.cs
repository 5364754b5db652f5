using System;
using System.Collections.Generic;
using System.Linq;
using Pims.Dal;
using Renraro.Model;

namespace Renraro.Api
{
    /// <summary>The cached definitions and settings of a session's database, as loaded at connect.</summary>
    public class Cache : ICache
    {
        public Cache(ICFeatures features, ICLanguages languages, ISettingsCache settings)
        {
            Features = features;
            Languages = languages;
            Settings = settings;
        }

        public ICFeatures Features { get; }
        public ICConfigs Configs { get; set; }
        public ICLanguages Languages { get; }
        public IEnumerable<ICLanguage> ActiveLanguages => Languages.Where(l => l.IsActive);
        public ISettingsCache Settings { get; }
        public IDictionary<System.Guid, ICFeatureGroup> Groups { get; set; } = new Dictionary<System.Guid, ICFeatureGroup>();
        public ICRemoteConnections RemoteConnections { get; set; }
        public IEnvironmentDefinitions Environments { get; set; }
        public ISupplierPortalCache SupplierPortal { get; set; }
        public ISupplierPortalExposedBaseFeaturesCache SupplierPortalExposedBaseFeatures { get; set; }
        public IOrganizationsCache Organizations { get; set; }
        public BinaryStorageCache BinaryStorage { get; set; }

        /// <summary>
        /// The cache of the database: its features, its settings (read from table Settings when
        /// asked), its remote connections, the supplier portal's settings and where it keeps its
        /// binaries. The database keeps no language list, so the languages are empty.
        /// </summary>
        public static Cache Load(string connectionString)
        {
            var features = new CFeaturesDb(connectionString).Load();
            var remoteConnectionsDb = new RemoteConnectionsDb(connectionString);
            var remoteConnections = new List<ICRemoteConnection>();
            foreach (RemoteOrigin origin in (RemoteOrigin[])Enum.GetValues(typeof(RemoteOrigin)))
                remoteConnections.AddRange(remoteConnectionsDb.GetAllRemoteConnections(origin));
            return new Cache(features, new CLanguages(new List<ICLanguage>()), new Pims.Dal.Settings.SettingsDb(connectionString))
            {
                RemoteConnections = new CRemoteConnections(remoteConnections),
                SupplierPortal = new SupplierPortalCache((SupplierPortalGeneralSettings)new SupplierPortalDb(connectionString).GetOrCreate(features)),
                BinaryStorage = BinaryStorageCache.Load(connectionString)
            };
        }
    }
}
