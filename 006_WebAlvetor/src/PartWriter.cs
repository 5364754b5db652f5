/*
 * Writes a rendered image into a package as a new part and links it from the main part by a
 * relationship. The constructor gives the geometry operation the layout transform, marks it
 * mirrored and takes ownership, so Dispose releases it once. The first WritePart call takes a
 * relationship id and creates the part with the proxy's extension and MIME type. It then adds the
 * relationship and streams the image in. SetTransform from the drawing context triggers that
 * write, and the scale getters return the geometry's bounds.
 */
using System;
using System.IO;
using System.IO.Packaging;

internal sealed class PartWriter<T0, T1> : IDrawingContext, IDisposable where T0 : PdfImageSupport.ICodec<T0, T1>, new() {
	private PackagePart part;

	private static int counter;

	private int partIndex;

	private string partName;

	private ElementWriter<T0, T1> writer;

	private GeometryOperation geometry;

	private bool ownsGeometry;

	public PartWriter(ElementWriter<T0, T1> elementWriter, GeometryOperation operation) {
		writer = elementWriter;
		geometry = operation;
		geometry.SetTransform(elementWriter.GetLayout().GetTransform());
		geometry.SetMirrored(true);
		ownsGeometry = true;
	}

	public void WritePart(in ImageOutput.ExportOptions options) {
		// partName serves as the written flag, so repeated calls create no duplicate part or
		// relationship.
		if (partName != null) {
			return;
		}
		partIndex = writer.GetStore().NextRelationId();
		partName = string.Format(ManifestStrings.ResolveString(-42244294), partIndex);
		using ImageOutput output = geometry.CreateProxy(options.Resource, false);
		string path = string.Format(ManifestStrings.ResolveString(-42244297), partIndex, output.GetFileExtension(in options));
		part = writer.GetStore().GetPackage().CreatePart(new Uri(path, UriKind.Relative), output.GetMimeType(in options));
		writer.GetStore().GetMainPart().CreateRelationship(new Uri(path.Substring(6), UriKind.Relative), TargetMode.Internal, ManifestStrings.ResolveString(-42244335), partName);
		using Stream stream = part.GetStream(FileMode.Create, FileAccess.ReadWrite);
		output.WriteTo(stream, in options);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public double GetScaleX() {
		return geometry.GetBoundsWidth();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public double GetScaleY() {
		return geometry.GetBoundsHeight();
	}

	void IDrawingContext.SetClipBounds(double left, double top, double width, double height) {
	}

	public void Dispose() {
		if (geometry != null) {
			if (ownsGeometry) {
				geometry.Dispose();
			}
			geometry = null;
		}
	}

	public string PartName() {
		return partName;
	}

	public int PartIndex() {
		return partIndex;
	}

	void IDrawingContext.SetTransform(in ImageOutput.ExportOptions options) {
		WritePart(in options);
	}
}
