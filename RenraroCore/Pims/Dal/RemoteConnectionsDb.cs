using System;
using System.Collections.Generic;
using Npgsql;
using Renraro.Model;

namespace Pims.Dal
{
    /// <summary>
    /// The RemoteConnections table. A connection has one ConnectionInfo (all environments share
    /// it here).
    /// </summary>
    public class RemoteConnectionsDb : DalBase
    {
        const string selectColumns = "SELECT Id, DeploymentId, Type, Name, ConnectionInfo, CreatedBy, CreatedDate, ModifiedBy, ModifiedDate FROM RemoteConnections";

        public RemoteConnectionsDb(string connectionString) : base(connectionString)
        {
        }

        public IEnumerable<ICRemoteConnection> GetAllRemoteConnections(RemoteOrigin type)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand(selectColumns + " WHERE Type = @type ORDER BY Name", connection);
            command.Parameters.AddWithValue("type", (int)type);
            return read(command);
        }

        /// <summary>The connection with this id; null when there is none.</summary>
        public ICRemoteConnection RemoteConnection(Guid id)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand(selectColumns + " WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", id);
            var list = read(command);
            return list.Count == 0 ? null : list[0];
        }

        /// <summary>Stores a new connection; one without an id gets a new one.</summary>
        public void Insert(ICRemoteConnection remoteConnection)
        {
            remoteConnection.ID ??= Guid.NewGuid();
            using var connection = Open();
            using var command = new NpgsqlCommand("INSERT INTO RemoteConnections (Id, DeploymentId, Type, Name, ConnectionInfo, CreatedBy, CreatedDate, ModifiedBy, ModifiedDate) " +
                "VALUES (@id, @deploymentId, @type, @name, @connectionInfo, @createdBy, @createdDate, @modifiedBy, @modifiedDate)", connection);
            addValues(command, remoteConnection);
            command.Parameters.AddWithValue("createdBy", (object)remoteConnection.CreatedBy ?? DBNull.Value);
            command.Parameters.AddWithValue("createdDate", remoteConnection.CreatedDate);
            command.ExecuteNonQuery();
        }

        public void Update(ICRemoteConnection remoteConnection)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("UPDATE RemoteConnections SET DeploymentId = @deploymentId, Type = @type, Name = @name, ConnectionInfo = @connectionInfo, " +
                "ModifiedBy = @modifiedBy, ModifiedDate = @modifiedDate WHERE Id = @id", connection);
            addValues(command, remoteConnection);
            command.ExecuteNonQuery();
        }

        public void Delete(Guid id)
        {
            using var connection = Open();
            using var command = new NpgsqlCommand("DELETE FROM RemoteConnections WHERE Id = @id", connection);
            command.Parameters.AddWithValue("id", id);
            command.ExecuteNonQuery();
        }

        static void addValues(NpgsqlCommand command, ICRemoteConnection remoteConnection)
        {
            command.Parameters.AddWithValue("id", remoteConnection.ID.Value);
            command.Parameters.AddWithValue("deploymentId", remoteConnection.DeploymentId.HasValue ? remoteConnection.DeploymentId.Value : DBNull.Value);
            command.Parameters.AddWithValue("type", (int)remoteConnection.Type);
            command.Parameters.AddWithValue("name", (object)remoteConnection.Name ?? DBNull.Value);
            command.Parameters.AddWithValue("connectionInfo", (object)remoteConnection.ConnectionInfo ?? DBNull.Value);
            command.Parameters.AddWithValue("modifiedBy", (object)remoteConnection.ModifiedBy ?? DBNull.Value);
            command.Parameters.AddWithValue("modifiedDate", remoteConnection.ModifiedDate);
        }

        static List<ICRemoteConnection> read(NpgsqlCommand command)
        {
            var list = new List<ICRemoteConnection>();
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                var id = reader.GetGuid(0);
                string connectionInfo = reader.IsDBNull(4) ? null : reader.GetString(4);
                list.Add(new CRemoteConnection
                {
                    ID = id,
                    DeploymentId = reader.IsDBNull(1) ? null : reader.GetGuid(1),
                    Type = (RemoteOrigin)reader.GetInt32(2),
                    Name = reader.IsDBNull(3) ? null : reader.GetString(3),
                    ConnectionInfo = connectionInfo,
                    RemoteConnectionInfos = new List<IRemoteConnectionInfo> { new RemoteConnectionInfo { RemoteConnectionId = id, ConnectionInfo = connectionInfo } },
                    CreatedBy = reader.IsDBNull(5) ? null : reader.GetString(5),
                    CreatedDate = reader.GetDateTime(6),
                    ModifiedBy = reader.IsDBNull(7) ? null : reader.GetString(7),
                    ModifiedDate = reader.GetDateTime(8)
                });
            }
            return list;
        }
    }
}
