using System;

// Restored for the build: ImageMapWriter writes each image tile element into its page markup with
// `((TileFileWriter)element.GetRenderer()).WriteTile(element, xmlWriter, urlPrefix)`; TileFileWriter has only the
// WriteTile that saves the tile's image file (XmlExporter's path). The markup writer (the tile element, its position
// from the element's bounds and its link to the saved file under the URL prefix) is missing from every copy, and its
// element and attribute names are texts the code does not show: it fails plainly, naming itself.
internal sealed partial class TileFileWriter
{
	public void WriteTile(ElementBase2 element, System.Xml.XmlWriter writer, string urlPrefix)
	{
		throw new NotSupportedException("The image-map tile markup writer (TileFileWriter.WriteTile(element, writer, urlPrefix)) is missing in this build.");
	}
}
