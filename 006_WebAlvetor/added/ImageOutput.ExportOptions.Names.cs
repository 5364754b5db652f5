partial class ImageOutput
{
	internal partial struct ExportOptions
	{
		public PdfImageSupport.DisposableResource Resource => resource;
	}
}
