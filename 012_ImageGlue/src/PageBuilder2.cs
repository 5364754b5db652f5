using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

/// <summary>
/// PageBuilder2 holds the content and size of a page to be rendered.
/// </summary>
internal sealed class PageBuilder2 {
	public string TextContent;
	public byte[] BinaryContent;
	public string ContentName;
	public Renderer Renderer;

	/// <summary>
	/// Defaults are A4 in points: 210 mm × 72/25.4 ≈ 595.22 wide, 297 mm ≈ 841.82 high; the
	/// constructors always overwrite them.
	/// </summary>
	public double Width = 595.2239999999999;
	public double Height = 841.8240000000001;

	public PageBuilder2(double width, double height) {
		this.Width = width;
		this.Height = height;
	}

	public PageBuilder2(PageSize pageSize) : this(pageSize.aags, pageSize.aagt) { }

	/// <summary>
	/// Text and binary content are exclusive: setting one clears the other.
	/// </summary>
	public PageBuilder2 SetContent(string text) {
		this.TextContent = text;
		this.BinaryContent = null;
		return this;
	}

	public PageBuilder2 SetContent(byte[] data) {
		this.TextContent = null;
		this.BinaryContent = data;
		return this;
	}

	public PageBuilder2 SetContent(Stream stream) {
		MemoryStream memoryStream = new MemoryStream();
		try {
			// Copies from the stream's current position to its end; the caller's stream is left
			// open.
			stream.CopyTo(memoryStream);
			this.SetContent(memoryStream.ToArray());
		} finally {
			if (memoryStream != null) {
				memoryStream.Dispose();
			}
		}
		return this;
	}

	/// <summary>
	/// Renders the page with the attached renderer, if any.
	/// </summary>
	public void Render() {
		// Does nothing when no renderer is attached.
		Renderer?.fsl();
	}
}
