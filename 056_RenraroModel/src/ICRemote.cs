/*
 * A remote query definition with a name, select text, cluster flag, processor and last run time.
 * It is linked to its connection by ConnectionID, and CreateRelationToConnections takes a
 * connection collection to relate it to.
 */
using System;

namespace Renraro.Model
{
    public interface ICRemote
    {
        int ID { get; set; }
        string Name { get; }
        string Select { get; }
        bool IsClusterQuery { get; }
        string QueryInfo { get; }
        string QueryProcessor { get; set; }
        ICRemoteConnection Connection { get; }
        Guid ConnectionID { get; set; }
        DateTime LastExecutedDate { get; set; }
        void CreateRelationToConnections(ICRemoteConnections remoteConnections);
    }
}
