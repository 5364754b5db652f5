// Stand-in for the OpenAI HTTP API: a file uploaded through POST /v1/files.
namespace OpenAiStandIn
{
	public class UploadedFile
	{
		public string Id { get; set; }
		public string FileName { get; set; }
		public string Purpose { get; set; }
		public byte[] Data { get; set; }
	}
}
