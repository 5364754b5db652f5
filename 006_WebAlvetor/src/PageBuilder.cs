/*
 * Holds a page's size and its content, which is either text or bytes but never both, and Finish
 * disposes the attached Writer if one is set. Both constructors overwrite the default width and
 * height.
 */
using System;
using System.IO;

internal sealed class PageBuilder {
	public string ContentText;
	public byte[] ContentBytes;
	public string ContentName;
	public DocumentExporter2 Writer;
	public double PageWidth = 595.2239999999999;
	public double PageHeight = 841.8240000000001;
	public PageBuilder(double width, double height) {
		PageWidth = width;
		PageHeight = height;
	}

	public PageBuilder(DoublePoint size)
			: this(size.X, size.Y) { }

	public PageBuilder SetContent(string text) {
		ContentText = text;
		ContentBytes = null;
		return this;
	}

	public PageBuilder SetContent(byte[] data) {
		ContentText = null;
		ContentBytes = data;
		return this;
	}

	/// <summary>
	/// The stream is copied from its current position to its end and converted to bytes. The
	/// caller's stream stays open, and only the temporary buffer is disposed.
	/// </summary>
	public PageBuilder SetContent(Stream stream) {
		MemoryStream buffer = new MemoryStream();
		try {
			stream.CopyTo(buffer);
			SetContent(buffer.ToArray());
		} finally {
			buffer.Dispose();
		}

		return this;
	}

	public void Finish() {
		DocumentExporter2 writer = Writer;
		if (writer != null)
			writer.DisposeResources();
	}
}
