partial class ImageOutput
{
	internal partial struct ExportOptions
	{
		public PdfImageSupport.DisposableResource Page => resource;
		public PdfImageSupport.DisposableResource Format => resource;
		public PdfImageSupport.DisposableResource Resource => resource;
	}
}
