/*
 * Connection details for a remote source, with optional ids for the environment, deployment and
 * connection, and the details held as one string.
 */
using System;

namespace Renraro.Model
{
    public interface IRemoteConnectionInfo
    {
        int? Id { get; set; }
        int? EnvironmentId { get; set; }
        Guid? EnvironmentDeploymentId { get; set; }
        Guid? RemoteConnectionId { get; set; }
        string ConnectionInfo { get; set; }
    }
}
