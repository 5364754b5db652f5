namespace Pims.Dal.MediaService
{
    /// <summary>Where the media service reads binaries.</summary>
    public class BinaryHandlerSettings
    {
        public string RenraroDBConnectionString { get; set; }
    }
}
