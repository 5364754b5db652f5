/*
 * Installation-wide metadata: binary storage kind, key and server, the database version and the
 * minimum required version, license and settings text, and the system identity.
 */
using System;

namespace Renraro.Model
{
    public interface IMetadata
    {
        int BinaryStorage { get; set; }
        Guid? BinaryStorageAPIKey { get; set; }
        string BinaryStorageServer { get; set; }
        /// <summary>
        /// Both versions use System.Version, so they compare by major, minor, build and revision in
        /// that order.
        /// </summary>
        Version DatabaseVersion { get; set; }
        string License { get; set; }
        Version MinimumRequiredVersion { get; set; }
        string Settings { get; set; }
        Guid SystemIdentity { get; set; }
    }
}
