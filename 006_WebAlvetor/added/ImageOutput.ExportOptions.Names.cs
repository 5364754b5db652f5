// Restored for the build: the export options' target read as Page (ImageGlue.NET9.4 hands `options.Page` to
// GeometryOperation.CreateProxy(resource, width, height); XmlExportWriter to the run renderer), Format (PartWriter:
// CreateProxy(options.Format, false)) and Resource (XPS2XamlConvertor: CreateProxy(exportOptions.Resource, false)):
// the struct's one PdfImageSupport.DisposableResource field, `resource`, the parameter type CreateProxy takes.
partial class ImageOutput
{
	internal partial struct ExportOptions
	{
		public PdfImageSupport.DisposableResource Page => resource;
		public PdfImageSupport.DisposableResource Format => resource;
		public PdfImageSupport.DisposableResource Resource => resource;
	}
}
