using System;
using System.Collections.Generic;
using Renraro.Model;

namespace Pims
{
    /// <summary>
    /// A connection to a remote system (table RemoteConnections), e.g. an SMTP server or a
    /// content store, as stored and as the client API's models build it.
    /// </summary>
    public class CRemoteConnection : ICRemoteConnection
    {
        public CRemoteConnection()
        {
        }

        /// <summary>Dates not given are now (UTC).</summary>
        public CRemoteConnection(Guid? id, Guid? deploymentId, RemoteOrigin type, string name, string connectionInfo, IEnumerable<IRemoteConnectionInfo> remoteConnectionInfos,
            string createdBy, DateTime? createdDate, string modifiedBy, DateTime? modifiedDate)
        {
            ID = id;
            DeploymentId = deploymentId;
            Type = type;
            Name = name;
            ConnectionInfo = connectionInfo;
            RemoteConnectionInfos = remoteConnectionInfos ?? new List<IRemoteConnectionInfo>();
            CreatedBy = createdBy;
            CreatedDate = createdDate ?? DateTime.UtcNow;
            ModifiedBy = modifiedBy;
            ModifiedDate = modifiedDate ?? DateTime.UtcNow;
        }

        public Guid? ID { get; set; }
        public Guid? DeploymentId { get; set; }
        public RemoteOrigin Type { get; set; }
        public string Name { get; set; }
        public string ConnectionInfo { get; set; }
        public IEnumerable<IRemoteConnectionInfo> RemoteConnectionInfos { get; set; } = new List<IRemoteConnectionInfo>();
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public string ModifiedBy { get; set; }
        public DateTime ModifiedDate { get; set; }
    }
}
