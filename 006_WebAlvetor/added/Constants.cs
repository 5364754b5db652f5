internal static class Constants
{
    internal const string GOOGLE_SERVICE_URL = "https://vision.googleapis.com/v1/images:annotate";
}
