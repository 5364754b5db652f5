internal sealed partial class ConnectionOptions
{
    public string UserName { get { return Endpoint; } set { Endpoint = value; } }
    public string Domain { get { return Account; } set { Account = value; } }
    public bool LoadProfile { get { return ValidateCertificate; } set { ValidateCertificate = value; } }
    public System.Nullable<long> IdleTimeoutMs { get { return TimeoutMilliseconds; } set { TimeoutMilliseconds = value; } }
}
