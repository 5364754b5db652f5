/*
 * A remote connection record: nullable id and deployment id, origin type, name, connection text, a
 * set of connection infos, and created and modified audit fields. Every field is settable.
 */
using System;
using System.Collections.Generic;

namespace Renraro.Model
{
    public interface ICRemoteConnection
    {
        Guid? ID { get; set; }
        Guid? DeploymentId { get; set; }
        RemoteOrigin Type { get; set; }
        string Name { get; set; }
        string ConnectionInfo { get; set; }
        IEnumerable<IRemoteConnectionInfo> RemoteConnectionInfos { get; set; }

        string CreatedBy { get; set; }
        DateTime CreatedDate { get; set; }

        string ModifiedBy { get; set; }
        DateTime ModifiedDate { get; set; }
    }
}
