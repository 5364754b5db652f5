namespace Renraro.ClientAPI.Controllers
{
    /// <summary>
    /// Simple class to hold information about a license error that should be converted to JSON.
    /// </summary>
    public class NoLicenseError
    {
        /// <summary>
        /// HTTP error code, this is always 403 for now.
        /// </summary>
        public readonly int status = 403;

        /// <summary>
        /// Error type, this is always "https://vendor.example/error/licensing/not-licensed" for now.
        /// </summary>
        public readonly string type = "https://vendor.example/error/licensing/not-licensed";

        /// <summary>
        /// Error title, this is always "Caller is not licensed." for now.
        /// </summary>
        public readonly string title = "Caller is not licensed.";

        /// <summary>
        /// Error detail, this is always "The calling application is not licensed for calling the API." for now.
        /// </summary>
        public readonly string detail = "The calling application is not licensed for calling the API.";
    }
}
