internal sealed partial class ConnectionOptions
{
    public string Endpoint;

    public string Account;

    public System.Security.SecureString Password;

    public bool ValidateCertificate;

    public System.Nullable<long> TimeoutMilliseconds;

    public int RetryCount;

    public System.Collections.Generic.Dictionary<string, string> Headers;

    public string ApiKey;

    public int BufferSize;

    public bool Compress;

    public bool KeepAlive;

    public BoundsRect Authenticator;

    public string Locale = string.Empty;

    public string Region = string.Empty;

    public bool TraceEnabled;

    public bool UseCache;

    public RuleBuilder Sources;

    /// <summary>
    /// Sets the timeout to 600000 ms (ten minutes) and retries to 3, and builds Sources from
    /// labels. All other fields keep their field defaults, including the empty Locale and Region.
    /// </summary>
    public ConnectionOptions(System.Collections.Generic.IEnumerable<ILabel> labels)
    {
        TimeoutMilliseconds = new System.Nullable<long>(600000L);
        RetryCount = 3;
        Sources = new RuleBuilder(labels);
    }

    /// <summary>
    /// Copies four settings onto the document options: Endpoint as the title, Account as the
    /// subject, Password, and ValidateCertificate as the encrypt flag. No other field is applied
    /// here.
    /// </summary>
    public void ApplyTo(DocumentOptions options)
    {
        options.SetTitle(Endpoint);
        options.SetSubject(Account);
        options.SetPassword(Password);
        options.SetEncrypt(ValidateCertificate);
    }

    /// <summary>
    /// Null options fall back to the same 600000 and 3 that the constructor sets.
    /// TimeoutMilliseconds is passed to SetMaxBytes and RetryCount to SetBufferSize.
    /// </summary>
    public static void ApplyDefaults<T>(ConnectionOptions options, ProxyHandle<T> proxy) where T : class
    {
        if (options != null) {
            proxy.SetMaxBytes(options.TimeoutMilliseconds);
            proxy.SetBufferSize(options.RetryCount);
        } else {
            proxy.SetMaxBytes(new System.Nullable<long>(600000L));
            proxy.SetBufferSize(3);
        }
    }
}
