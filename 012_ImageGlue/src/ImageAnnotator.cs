/*
 * Sends one image-analysis request over HTTP, parses the JSON reply into nested schema classes,
 * and offers static geometry helpers for the bounding polygons that come back. The constructor
 * stores the file argument and key and sets RequestSender to the private HTTP method. StartRequest
 * clears any cached result and launches that delegate. GetResponse then blocks on the task, parses
 * the body as a batch, tries an error envelope when that fails, and caches the single response it
 * accepts. StartRequest must run before GetResponse, because until then PendingRequest is null and
 * GetResponse reports a processing failure.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Text.Json;

internal sealed partial class ImageAnnotator
{
    private string fname;
    private string apiKey;
    /// <summary>
    /// Null until StartRequest assigns it. GetResponse waits on it and reads its Result twice, once
    /// per parse attempt.
    /// </summary>
    public Task<string> PendingRequest;
    /// <summary>
    /// Cached parsed reply. StartRequest clears it and GetResponse fills it once it has accepted a
    /// batch.
    /// </summary>
    AnnotateImageResponse response = null;
    /// <summary>
    /// Read only when getTextForImageAsync builds the request body, so it must be set before
    /// StartRequest to take effect.
    /// </summary>
    public RequestMode Mode;
    /// <summary>
    /// Receives the stored fname and returns the raw reply text. Replacing it lets GetResponse
    /// parse text from any source, because GetResponse only sees the returned string.
    /// </summary>
    public Func<string, Task<string>> RequestSender;
    /// <summary>
    /// One static client is shared by every instance. The ten-minute pooled connection lifetime
    /// makes the pool open fresh connections periodically instead of reusing one indefinitely.
    /// </summary>
    public static HttpClient client = new HttpClient(new SocketsHttpHandler { PooledConnectionLifetime = TimeSpan.FromMinutes(10) });

    public ImageAnnotator(string fname, string apiKey)
    {
        this.fname = fname;
        this.apiKey = apiKey;
        this.RequestSender = getTextForImageAsync;
    }

    public void StartRequest()
    {
        // Clearing first stops a later GetResponse from returning the reply to an earlier request.
        this.response = null;
        PendingRequest = this.RequestSender(fname);
    }

    public AnnotateImageResponse GetResponse() 
    { 
        // Repeat calls return the cached object without waiting or parsing again.
        if(this.response != null)
            return this.response;

        try
        {
            // Wait rethrows a faulted task as an AggregateException. That exception, or a
            // NullReferenceException when no request was started, is wrapped with a fixed message
            // and the original kept as inner exception.
            this.PendingRequest.Wait();
        }
        catch (Exception x)
        {
            throw new Exception("Vision processing failed", x);
        }

        // JsonSerializer matches property names case-sensitively by default, so the lower-case
        // schema property names must match the reply's keys exactly. Malformed JSON throws here
        // and is not wrapped.
        var rRes = JsonSerializer.Deserialize<BatchResponse>(this.PendingRequest.Result);
        if (rRes == null || rRes.responses == null)
        {
            //Check for an error response
            var eRes = JsonSerializer.Deserialize<ErrorEnvelope>(this.PendingRequest.Result);
            if(eRes != null && eRes.error != null && !String.IsNullOrEmpty(eRes.error.message))
            {
                throw new Exception(eRes.error.message);
            }
        }

        // Exactly one element is required because the request body contains a single entry in its
        // requests array. Zero or two responses are both rejected.
        if (rRes == null || rRes.responses == null || rRes.responses.Count != 1)
            throw new Exception("Invalid response from server");

        this.response = rRes.responses[0];
        return this.response;
    }

    private async Task<string> getTextForImageAsync(string fname)
    {
        // Mode picks the feature type string placed in the body: Local gives one constant and any
        // other value gives the other.
        string content = (Mode == RequestMode.Local)? "LOCAL_FILE_CONTENT": "REMOTE_FILE_CONTENT";
        StringBuilder sb = new StringBuilder("{ 'requests': [ { 'image': { ");
        // fname is inserted verbatim between the braces of the image object, so the caller's
        // argument must already be the inner fields of that object, not a bare path.
        sb.Append(fname);
        sb.Append("}, 'features': [ { 'type': '" + content + "', 'maxResults': 1 } ] } ] }");
        string url = "https://southcentralus.api.cognitive.microsoft.com/vision/v2.0/analyze?subscription-key=" + apiKey;
        // The status code is not inspected, so an error reply's body is still returned and reaches
        // the error-envelope branch in GetResponse.
        HttpResponseMessage msg = await client.PostAsync(url, new StringContent(sb.ToString(), System.Text.Encoding.UTF8, "application/json"));
        string contentResult = await msg.Content.ReadAsStringAsync();
        return contentResult;
    }        

    // Get bounding rectangle around all vertices of a bounding polygon
    public static BoundsRect GetBoundingRect(BoundingPoly box)
    {
        // Minimums start at MaxValue and maximums at MinValue so the first vertex replaces all
        // four. For example, vertices (2,5), (8,5), (8,9) and (2,9) give the rectangle x 2, y 5,
        // width 6, height 4.
        float minX = float.MaxValue;
        float maxX = float.MinValue;
        float minY = float.MaxValue;
        float maxY = float.MinValue;

        foreach (var v in box.vertices)
        {
            minX = Math.Min(minX, v.x);
            maxX = Math.Max(maxX, v.x);

            minY = Math.Min(minY, v.y);
            maxY = Math.Max(maxY, v.y);
        }
        return new BoundsRect(minX, minY, maxX - minX, maxY - minY);
    }

    // Determine the orientation of a bounding box, optionally snapped to a multiple of snapToDeg degrees
    public static Tuple<Point2D, Size2D, int> ComputeOrientation(BoundingPoly box, int? snapToDeg)
    {
        // At least four vertices are indexed. The edge v0 to v1 is taken as the width, the edge v1
        // to v2 as the height, and v3 as the returned point.
        var v = box.vertices;
        var v01 = new { x = (double)(v[1].x - v[0].x), y = (double)(v[1].y - v[0].y) };
        var v12 = new { x = (double)(v[2].x - v[1].x), y = (double)(v[2].y - v[1].y) };

        var width = Math.Sqrt(v01.x * v01.x + v01.y * v01.y);
        var height = Math.Sqrt(v12.x * v12.x + v12.y * v12.y);

        var pt = new Point2D(v[3].x, v[3].y);
        var size = new Size2D((float)width, (float)height);

        // Atan2 gives radians in minus pi to pi, converted here to degrees in minus 180 to 180.
        // Convert.ToInt32 rounds half to even: with v0 (0,0) and v1 (10,10) the angle is 45.
        // Snapping to 90 then computes 45/90 = 0.5, which rounds to 0, so the result is 0.
        int anlge = Convert.ToInt32((Math.Atan2(v01.y, v01.x) * 360.0) / (Math.PI * 2.0));
        if (snapToDeg.HasValue)
            anlge = Convert.ToInt32((double)anlge / snapToDeg.Value) * snapToDeg.Value;

        return new Tuple<Point2D, Size2D, int>(pt, size, anlge);
    }



    #region "Input schema"
    /// <summary>
    /// One element of the batch. Every section is nullable and is absent when the reply lacks that
    /// key.
    /// </summary>
    internal sealed class AnnotateImageResponse
    {
        public IList<EntityAnnotation> textAnnotations { get; set; }
        public FullTextAnnotation fullTextAnnotation { get; set; }
        public WebDetection webDetection { get; set; }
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
        public IList<String> locations { get; set; }
        public IList<string> properties { get; set; }
    }
    internal sealed class FullTextAnnotation
    {
        public IList<Page> pages { get; set; }
        public string text { get; set; }
    }
    internal sealed class Page
    {
        public TextProperty property { get; set; }  //optional
        public int width { get; set; }
        public int height { get; set; }
        public IList<Block> blocks { get; set; }
        public double? confidence { get; set; }
    }
    internal sealed class Block
    {
        public TextProperty property { get; set; }
        public BoundingPoly boundingBox { get; set; }
        public IList<Paragraph> paragraphs { get; set; }
        public string blockType { get; set; }
        public double? confidence { get; set; }
    }
    internal sealed class Paragraph
    {
        public TextProperty property { get; set; }
        public BoundingPoly boundingBox { get; set; }
        public IList<Word> words { get; set; }
        public double? confidence { get; set; }
    }
    internal sealed class Word
    {
        public TextProperty property { get; set; }
        public BoundingPoly boundingBox { get; set; }
        public IList<Symbol> symbols { get; set; }
        public double? confidence { get; set; }
    }
    internal sealed class Symbol
    {
        public TextProperty property { get; set; }
        public BoundingPoly boundingBox { get; set; }
        public string text { get; set; }
        public double? confidence { get; set; }
    }
    internal sealed class TextProperty
    {
        public IList<DetectedLanguage> detectedLanguages { get; set; }
        public DetectedBreak detectedBreak { get; set; }
    }
    internal sealed class DetectedLanguage
    {
        public string languageCode { get; set; }
        public double? confidence { get; set; }
    }
    internal sealed class DetectedBreak
    {
        public string type { get; set; }
        public bool? isPrefix { get; set; }
    }
    /// <summary>
    /// The static helpers read vertices only. normalizedVertices is deserialized but not used by
    /// this class.
    /// </summary>
    internal sealed class BoundingPoly
    {
        public IList<Vertex> vertices { get; set; }
        public IList<Vertex> normalizedVertices { get; set; }
    }
    internal sealed class Vertex
    {
        public float x { get; set; }
        public float y { get; set; }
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

    internal sealed class WebEntity
    {
        private string webEntityId;
        private float? score;
        private string description;

        private string GetWebEntityId()
        {
            return webEntityId;
        }

        private void SetWebEntityId(string value)
        {
            webEntityId = value;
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

    internal sealed class ImageMatch
    {
        public string url { get; set; }
        public float? score { get; set; }
    }

    internal sealed class ImageMatches
    {
        private string matchText;
        private float? matchScore;
        private string matchLabel;

        public string GetMatchText()
        {
            return matchText;
        }

        public void SetMatchText(string value)
        {
            matchText = value;
        }

        public float? GetMatchScore()
        {
            return matchScore;
        }

        public void SetMatchScore(float? value)
        {
            matchScore = value;
        }

        public string GetMatchLabel()
        {
            return matchLabel;
        }

        public void SetMatchLabel(string value)
        {
            matchLabel = value;
        }

        public IList<ImageMatch> FullMatches { get; set; }
        public IList<ImageMatch> PartialMatches { get; set; }
    }

    internal sealed class LabelAnnotation
    {
        public string label { get; set; }
        public string languageCode { get; set; }
    }


    /// <summary>
    /// Top-level shape of a successful reply. A null responses list is what sends GetResponse to
    /// the error schema.
    /// </summary>
    internal sealed class BatchResponse
    {
        public IList<AnnotateImageResponse> responses { get; set; }
    }

    #endregion

    #region "Error schema"

    /// <summary>
    /// Only error.message is consulted by GetResponse. The code, status and details fields are
    /// parsed but not read here.
    /// </summary>
    internal sealed class ErrorEnvelope
    {
        public ErrorStatus error { get; set; }
    }

    internal sealed class ErrorStatus
    {
        public int? code { get; set; }
        public string message { get; set; }
        public string status { get; set; }
        public IList<ErrorDetail> details { get; set; }
    }
    internal sealed class ErrorDetail
    {
        public string type { get; set; }
        public string reason { get; set; }
        public string domain { get; set; }
        public ErrorMetadata metadata { get; set; }
    }
    internal sealed class ErrorMetadata
    {
        public string service { get; set; }
    }

    #endregion

}
