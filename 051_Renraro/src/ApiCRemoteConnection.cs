using Renraro.Model;
using System;

public class ApiCRemoteConnection
{
    /// <summary>
    /// ID, Name and the audit fields are not set here; only the connection info and origin type
    /// come from the caller.
    /// </summary>
    public ApiCRemoteConnection(string connectionInfo, RemoteOrigin type)
    {
        // Stored as passed; nothing in this constructor masks sensitive parts of the string.
        ConnectionInfo = connectionInfo;
        Type = type;
    }

    /// <summary>
    /// The ID of the integration
    /// </summary>
    public Guid ID { get; private set; }

    /// <summary>
    /// Name of the integration. It works as an unique id as well and cannot be changed
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Type of origin of this connection
    /// </summary>
    public Renraro.Model.RemoteOrigin Type { get; set; }

    /// <summary>
    /// Connection information of this connection in format defined by used integration. Sensitive information should be masked when returning to caller
    /// </summary>
    public string ConnectionInfo { get; private set; }

    /// <summary>
    /// User ID who created this entry
    /// </summary>
    public string CreatedBy { get; set; }
    /// <summary>
    /// Created date
    /// </summary>
    public DateTime CreatedDate { get; set; }

    /// <summary>
    /// User ID who modified this entry
    /// </summary>
    public string ModifiedBy { get; set; }
    /// <summary>
    /// Modified date
    /// </summary>
    public DateTime ModifiedDate { get; set; }
}
