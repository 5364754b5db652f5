namespace Pims.Dal.MediaService.Driver
{
    public class DriverForDbSettings
    {
        public DriverForDbSettings(BinaryHandlerSettings binaryHandlerSettings, RequestType requestType)
        {
            BinaryHandlerSettings = binaryHandlerSettings;
            RequestType = requestType;
        }

        public BinaryHandlerSettings BinaryHandlerSettings { get; }

        public RequestType RequestType { get; }
    }
}
