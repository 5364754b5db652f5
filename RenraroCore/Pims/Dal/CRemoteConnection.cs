using System;
using System.Collections.Generic;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>A connection to an outside system (SMTP server, content store, ...) as stored.</summary>
    public class CRemoteConnection : ICRemoteConnection
    {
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
