// Restored for the build: VisionClient posts its batch request to Constants.GOOGLE_SERVICE_URL with the access token
// as a query parameter; the request body is the Vision API's images:annotate batch (requests, image, features with
// TEXT_DETECTION / WEB_DETECTION), whose documented endpoint this is. The client's Poster is replaceable (the
// importers set the configured text resolver in its place).
internal static class Constants
{
    internal const string GOOGLE_SERVICE_URL = "https://vision.googleapis.com/v1/images:annotate";
}
