/*
 * Send starts a request through the Poster delegate and keeps the task in PendingResponse.
 * ReadResponse blocks on that task, parses the body and caches the single annotation result until
 * the next Send. Feature must be set before Send, because PostImageAsync reads it as soon as it is
 * called. The two static helpers turn a returned bounding polygon into an axis-aligned rectangle,
 * or into an origin, edge lengths and a rotation angle.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;


/// <summary>
/// The VisionClient class sends an image to the Google Vision API and reads
/// the annotations it returns.
/// </summary>
internal sealed class VisionClient
{
    /// <summary>
    /// One client is shared by all instances, and pooled connections are recycled after ten minutes
    /// so DNS changes are picked up.
    /// </summary>
    public static HttpClient SharedClient = new HttpClient(new SocketsHttpHandler() { PooledConnectionLifetime = TimeSpan.FromMinutes(10) });

    private string image;
    private string token;

    /// <summary>
    /// Task yielding the raw response body text; it stays null until Send is called, so
    /// ReadResponse needs Send first.
    /// </summary>
    public Task<string> PendingResponse;

    /// <summary>
    /// Cached parse of the last response; null means it has not been read since the last Send.
    /// </summary>
    private AnnotateImageResponse result = null;

    public FeatureKind Feature;

    /// <summary>
    /// Takes the image fragment and returns the response body; it defaults to PostImageAsync and
    /// can be replaced before Send.
    /// </summary>
    public Func<string, Task<string>> Poster;

    /// <summary>
    /// Initializes a new instance of the VisionClient class.
    /// </summary>
    /// <param name="image">Image data.</param>
    /// <param name="token">Authorization token.</param>
    public VisionClient(string image, string token)
    {
        this.image = image;
        this.token = token;
        Poster = PostImageAsync;
    }

    public void Send()
    {
        // Clearing the cache makes the next ReadResponse parse the new reply instead of returning
        // the previous one.
        result = null;
        PendingResponse = Poster(image);
    }

    public AnnotateImageResponse ReadResponse()
    {
        if (result != null)
        {
            return result;
        }

        BatchResponse container;
        try
        {
            // Wait blocks the caller; a failed request surfaces here as an AggregateException,
            // which is wrapped with a localized message.
            PendingResponse.Wait();
        }
        catch (Exception ex)
        {
            // Named to let you know where the exception was raised
            throw new Exception(AppCommon.LOC("DetectLabels.BadResult"), ex);
        }

        // The default serializer matches property names case-sensitively, which is why the model
        // classes use the lowercase JSON names.
        container = JsonSerializer.Deserialize<BatchResponse>(PendingResponse.Result);

        // Check if google api is throwing an error
        if (container == null || container.responses == null)
        {
            // A body without a responses array is parsed again as an error payload; if that
            // carries no message, the count check below throws instead.
            var errorContainer = JsonSerializer.Deserialize<ErrorResponse>(PendingResponse.Result);

            // This is an unusual case where google is returning an error status of
            // 200 but including error status in the payload
            // https://cloud.google.com/apis/design/errors#http_mapping
            if (errorContainer != null && errorContainer.error != null && !String.IsNullOrEmpty(errorContainer.error.message))
            {
                throw new Exception(errorContainer.error.message);
            }
        }

        // The request holds one image, so exactly one response is accepted.
        if (container == null || container.responses == null || container.responses.Count != 1)
        {
            // Named to let you know why an exception was raised
            throw new Exception(AppCommon.LOC("DetectLabels.ResultCount"));
        }

        result = container.responses[0];
        return result;
    }

    private async Task<string> PostImageAsync(string image)
    {
        // Any value other than Text selects web detection.
        string featureType = Feature == FeatureKind.Text ? "TEXT_DETECTION" : "WEB_DETECTION";
        // The image string is inserted raw, so it must open the request object and end with a
        // comma, as in {"image": {...}, after which the appended features list and }]} close the
        // request, the array and the body.
        StringBuilder bodyBuilder = new StringBuilder(@"{""collectionName"": """","
            + @"""requests"": [");

        bodyBuilder.Append(image);
        bodyBuilder.Append(@"""features"": [{""type"": """ + featureType + @""", ""maxResults"": 30}]}]}");

        // The token goes in the access_token query parameter, and the status code is not checked,
        // so error bodies reach ReadResponse as ordinary text.
        string url = Constants.GOOGLE_SERVICE_URL + "?access_token=" + token;
        var response = await SharedClient.PostAsync(url, new StringContent(bodyBuilder.ToString(),
            System.Text.Encoding.UTF8, "application/json"));

        return await response.Content.ReadAsStringAsync();
    }

    /// <summary>
    /// Takes the minimum and maximum of each coordinate over all vertices; corners (10,20),
    /// (50,20), (50,40), (10,40) give x 10, y 20, width 40, height 20. With no vertices the
    /// extremes stay at their start values and no real box results.
    /// </summary>
    public static RectangleD GetBoundingRect(BoundingPoly poly)
    {
        float minX = float.MaxValue;
        float minY;
        float maxX = float.MinValue;
        minY = float.MaxValue;
        float maxY = float.MinValue;
        foreach (Vertex vertex in poly.vertices)
        {
            minX = Math.Min(minX, vertex.x);
            maxX = Math.Max(maxX, vertex.x);
            minY = Math.Min(minY, vertex.y);
            maxY = Math.Max(maxY, vertex.y);
        }
        return new RectangleD(minX, minY, maxX - minX, maxY - minY);
    }

    /// <summary>
    /// Needs at least four vertices, read as corners in order: width is the edge from vertex 0 to
    /// 1, height the edge from 1 to 2, and the origin is vertex 3.
    /// </summary>
    public static Tuple<Point2D, Point2D3, int> MeasureOrientation(BoundingPoly poly, int? step)
    {
        IList<Vertex> vertices = poly.vertices;
        double dx1 = vertices[1].x - vertices[0].x;
        double dy1 = vertices[1].y - vertices[0].y;
        double width = Math.Sqrt(dx1 * dx1 + dy1 * dy1);
        double dx2 = vertices[2].x - vertices[1].x;
        double dy2 = vertices[2].y - vertices[1].y;
        double height = Math.Sqrt(dx2 * dx2 + dy2 * dy2);
        Point2D origin = new Point2D(vertices[3].x, vertices[3].y);
        Point2D3 size = new Point2D3((float)width, (float)height);
        // Atan2 gives the direction of the first edge, converted from radians to degrees in the
        // range -180 to 180 and rounded to an integer.
        int angle = Convert.ToInt32(Math.Atan2(dy1, dx1) * 360d / (2 * Math.PI));
        if (step.HasValue)
        {
            // Snaps the angle to the nearest multiple of a non-zero step; Convert.ToInt32 rounds
            // halves to even, so 45 degrees with a step of 90 gives 45/90 = 0.5, which rounds to
            // 0, and the result is 0.
            angle = Convert.ToInt32(angle / (double)step.Value) * step.Value;
        }
        return new Tuple<Point2D, Point2D3, int>(origin, size, angle);
    }

    #region Private Internal Classes

    /// <summary>
    /// Text sends TEXT_DETECTION; Web sends WEB_DETECTION.
    /// </summary>
    internal enum FeatureKind
    {
        Text,
        Web
    }

    internal sealed class Vertex
    {
        public float x { get; set; }
        public float y { get; set; }
    }

    /// <summary>
    /// Shape of an error body, used only when the batch parse finds no responses array.
    /// </summary>
    internal sealed class ErrorResponse
    {
        public ErrorStatus error { get; set; }
    }

    /// <summary>
    /// Top-level reply; ReadResponse requires its responses list to hold exactly one entry.
    /// </summary>
    internal sealed class BatchResponse
    {
        public IList<AnnotateImageResponse> responses { get; set; }
    }

    internal sealed class WebEntity
    {
        private string entityId;
        private float? score;
        private string description;

        private string GetEntityId()
        {
            return entityId;
        }

        private void SetEntityId(string value)
        {
            entityId = value;
        }

        private float? GetScore()
        {
            return score;
        }

        private void SetScore(float? value)
        {
            score = value;
        }

        private string GetDescription()
        {
            return description;
        }

        private void SetDescription(string value)
        {
            description = value;
        }
    }

    internal sealed class Block2
    {
        public TextProperty property { get; set; }
        public BoundingPoly boundingBox { get; set; }
        public IList<Paragraph> paragraphs { get; set; }
        public string blockType { get; set; }
        public double? confidence { get; set; }
    }

    internal sealed class PageMatch
    {
        private string url;
        private float? score;
        private string pageTitle;

        public string GetUrl()
        {
            return url;
        }

        public void SetUrl(string value)
        {
            url = value;
        }

        public float? GetScore()
        {
            return score;
        }

        public void SetScore(float? value)
        {
            score = value;
        }

        public string GetPageTitle()
        {
            return pageTitle;
        }

        public void SetPageTitle(string value)
        {
            pageTitle = value;
        }

        public IList<ImageMatch> FullMatches { get; set; }
        public IList<ImageMatch> PartialMatches { get; set; }
    }

    internal sealed class EntityAnnotation
    {
        public string mid { get; set; }
        public string locale { get; set; }
        public string description { get; set; }
        public double? score { get; set; }
        public double? confidence { get; set; }
        public double? topicality { get; set; }
        public BoundingPoly boundingPoly { get; set; }
        public IList<string> locations { get; set; }
        public IList<string> properties { get; set; }
    }

    internal sealed class WebDetection
    {
        public IList<WebEntity> webEntities { get; set; }
        public IList<ImageMatch> fullMatchingImages { get; set; }
        public IList<ImageMatch> partialMatchingImages { get; set; }
        public IList<LabelAnnotation> pagesWithMatchingImages { get; set; }
        public IList<ImageMatch> visuallySimilarImages { get; set; }
        public IList<LabelAnnotation> bestGuessLabels { get; set; }
    }

    internal sealed class ImageMatch
    {
        public string url { get; set; }
        public float? score { get; set; }
    }

    /// <summary>
    /// The static helpers read only vertices, not normalizedVertices.
    /// </summary>
    internal sealed class BoundingPoly
    {
        public IList<Vertex> vertices { get; set; }
        public IList<Vertex> normalizedVertices { get; set; }
    }

    internal sealed class LabelAnnotation
    {
        public string label { get; set; }
        public string languageCode { get; set; }
    }

    internal sealed class Paragraph
    {
        public TextProperty property { get; set; }
        public BoundingPoly boundingBox { get; set; }
        public IList<Word> words { get; set; }
        public double? confidence { get; set; }
    }

    internal sealed class Symbol
    {
        public TextProperty property { get; set; }
        public BoundingPoly boundingBox { get; set; }
        public string text { get; set; }
        public double? confidence { get; set; }
    }

    /// <summary>
    /// Which member is filled depends on the feature that was requested: text detection fills the
    /// text members, web detection fills webDetection.
    /// </summary>
    internal sealed class AnnotateImageResponse
    {
        public IList<EntityAnnotation> textAnnotations { get; set; }
        public FullTextAnnotation fullTextAnnotation { get; set; }
        public WebDetection webDetection { get; set; }
    }

    internal sealed class Word
    {
        public TextProperty property { get; set; }
        public BoundingPoly boundingBox { get; set; }
        public IList<Symbol> symbols { get; set; }
        public double? confidence { get; set; }
    }

    internal sealed class Page
    {
        public TextProperty property { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        public IList<Block2> blocks { get; set; }
        public double? confidence { get; set; }
    }

    internal sealed class DetectedLanguage
    {
        public string languageCode { get; set; }
        public double? confidence { get; set; }
    }

    internal sealed class FullTextAnnotation
    {
        public IList<Page> pages { get; set; }
        public string text { get; set; }
    }

    internal sealed class ErrorStatus
    {
        public int? code { get; set; }
        public string message { get; set; }
        public string status { get; set; }
        public IList<ErrorDetail> details { get; set; }
    }

    internal sealed class TextProperty
    {
        public IList<DetectedLanguage> detectedLanguages { get; set; }
        public DetectedBreak detectedBreak { get; set; }
    }

    internal sealed class DetectedBreak
    {
        public string type { get; set; }
        public bool? isPrefix { get; set; }
    }

    internal sealed class ServiceInfo
    {
        public string service { get; set; }
    }

    internal sealed class ErrorDetail
    {
        public string type { get; set; }
        public string reason { get; set; }
        public string domain { get; set; }
        public ServiceInfo metadata { get; set; }
    }

    #endregion
}
