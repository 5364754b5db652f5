using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>The stored remote connections, by id and (case-insensitive) name.</summary>
    public class CRemoteConnections : ICRemoteConnections
    {
        private readonly List<ICRemoteConnection> connections;

        public CRemoteConnections(IEnumerable<ICRemoteConnection> connections)
        {
            this.connections = connections.ToList();
        }

        public bool TryGetValue(Guid id, out ICRemoteConnection remoteConnection)
        {
            remoteConnection = connections.FirstOrDefault(c => c.ID == id);
            return remoteConnection != null;
        }

        public bool TryGetValueByName(string name, out ICRemoteConnection connection)
        {
            connection = connections.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
            return connection != null;
        }

        public IEnumerator<ICRemoteConnection> GetEnumerator() => connections.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
