// Restored for the build: EngineSettingsAccessor exposes the worker-process settings as UserName, Domain,
// Password, LoadProfile, IdleTimeoutMs, RetryCount ("the user name", "the domain or server containing the user",
// "whether to load the user profile", "the maximum time ... idle (ms)") and reads them from this class by those
// names. The class's first six fields are, in the same order and with the same types, Endpoint (string),
// Account (string), Password (SecureString), ValidateCertificate (bool), TimeoutMilliseconds (long?), RetryCount
// (int); Password and RetryCount carry the same names in both lists. Properties over those fields.
internal sealed partial class ConnectionOptions
{
    public string UserName { get { return Endpoint; } set { Endpoint = value; } }
    public string Domain { get { return Account; } set { Account = value; } }
    public bool LoadProfile { get { return ValidateCertificate; } set { ValidateCertificate = value; } }
    public System.Nullable<long> IdleTimeoutMs { get { return TimeoutMilliseconds; } set { TimeoutMilliseconds = value; } }
}
