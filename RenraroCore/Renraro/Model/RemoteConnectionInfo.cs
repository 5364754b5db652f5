using System;

namespace Renraro.Model
{
    /// <summary>A remote connection's connection info for one environment.</summary>
    public class RemoteConnectionInfo : IRemoteConnectionInfo
    {
        public int? Id { get; set; }
        public int? EnvironmentId { get; set; }
        public Guid? EnvironmentDeploymentId { get; set; }
        public Guid? RemoteConnectionId { get; set; }
        public string ConnectionInfo { get; set; }
    }
}
