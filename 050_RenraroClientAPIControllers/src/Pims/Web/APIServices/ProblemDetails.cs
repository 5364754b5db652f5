namespace Pims.Web.APIServices
{
    /// <summary>An error answer (RFC 7807 problem details).</summary>
    public class ProblemDetails
    {
        public string Type { get; set; }
        public string Title { get; set; }
        public int? Status { get; set; }
        public string Detail { get; set; }
    }
}
