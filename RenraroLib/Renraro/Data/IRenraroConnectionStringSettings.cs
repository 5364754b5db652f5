namespace Renraro.Data
{
    /// <summary>
    /// Where the Renraro database is: the full connection string and its parts.
    /// </summary>
    public interface IRenraroConnectionStringSettings
    {
        string ConnectionString { get; }

        /// <summary>The same connection string, under the name the media service reads.</summary>
        string RenraroConnectionString { get; }

        RenraroConnectionParameters RenraroConnectionParameters { get; }
    }
}
