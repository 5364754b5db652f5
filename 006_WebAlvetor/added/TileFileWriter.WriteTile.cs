using System;

internal sealed partial class TileFileWriter
{
	public void WriteTile(ElementBase2 element, System.Xml.XmlWriter writer, string urlPrefix)
	{
		throw new NotSupportedException("The image-map tile markup writer (TileFileWriter.WriteTile(element, writer, urlPrefix)) is missing in this build.");
	}
}
