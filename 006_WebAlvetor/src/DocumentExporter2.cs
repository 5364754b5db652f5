/*
 * Loads RTF into a RichTextBox's FlowDocument, sizes that document's pages, and writes it out as
 * XPS through the page viewer's paginator or as XAML. SetPageSize must run before SaveXps,
 * ToXpsBytes or SaveXaml, because only SetPageSize assigns the document to pageViewer. Streams,
 * packages and XPS documents that pass through are also recorded in toDispose, so DisposeResources
 * can dispose them later.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

internal sealed class DocumentExporter2
{
	// Fields
	private FlowDocumentPageViewer pageViewer;
	private RichTextBox rt;
	/// <summary>
	/// Filled by LoadRtf(Stream) and SaveXps(Stream); emptied only by DisposeResources.
	/// </summary>
	private List<IDisposable> toDispose;

	// Methods
	public DocumentExporter2()
	{
		this.rt = new RichTextBox();
		this.pageViewer = new FlowDocumentPageViewer();
		this.toDispose = new List<IDisposable>();
	}

	public void DisposeResources()
	{
		lock (this.toDispose)
		{
			foreach (IDisposable iDisposable in this.toDispose)
			{
				iDisposable.Dispose();
			}
			this.toDispose.Clear();
		}
	}

	public void ClearContent()
	{
		// Only the blocks are removed, so page sizes set by SetPageSize stay on the document.
		if ((this.rt.Document != null) && (this.rt.Document.Blocks != null))
		{
			this.rt.Document.Blocks.Clear();
		}
	}

	public void LoadRtf(byte[] bytes)
	{
		MemoryStream stream = new MemoryStream(bytes);
		try
		{
			this.LoadRtf(stream);
		}
		finally
		{
			((IDisposable)stream).Dispose();
		}
	}

	public void LoadRtf(string path)
	{
		FileStream stream = new FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
		try
		{
			this.LoadRtf(stream);
		}
		finally
		{
			((IDisposable)stream).Dispose();
		}
	}

	/// <summary>
	/// The whole document range is replaced by the RTF content. This overload does not close the
	/// stream but queues it for DisposeResources.
	/// </summary>
	public void LoadRtf(Stream stream)
	{
		this.toDispose.Add(stream);
		new TextRange(this.rt.Document.ContentStart, this.rt.Document.ContentEnd).Load(stream, DataFormats.Rtf);
	}

	public void SetPageSize(double width, double height)
	{
		// convert points to pixels
		this.rt.Document.PageWidth = width * 96.0 / 72.0;
		// Example: a 612 by 792 point page becomes 816 by 1056 pixels, since WPF units are 1/96
		// inch.
		this.rt.Document.PageHeight = height * 96.0 / 72.0;

		// Making the column as wide as the page keeps text in a single column per page.
		this.rt.Document.ColumnWidth = this.rt.Document.PageWidth;


		this.rt.Width = this.rt.Document.PageWidth;
		this.rt.Height = this.rt.Document.PageHeight;

		this.pageViewer.Width = this.rt.Document.PageWidth;
		this.pageViewer.Height = this.rt.Document.PageHeight;
		

		// SaveXps and SaveXaml read the document from the viewer, so they depend on this
		// assignment.
		this.pageViewer.Document = this.rt.Document;
	}

	public void SaveXps(string path)
	{
		FileStream stream = new FileStream(path, System.IO.FileMode.Create);
		try
		{
			this.SaveXps(stream);
		}
		finally
		{
			((IDisposable)stream).Dispose();
		}
	}

	[System.Security.SecuritySafeCriticalAttribute]
	public void SaveXps(Stream stream)
	{
		Package package = Package.Open(stream, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
		try
		{
			// The document is closed before the package, so the package is complete on the stream
			// when this returns; both are also queued for DisposeResources.
			this.toDispose.Add(package);

			XpsDocument doc = new XpsDocument(package);
			try
			{
				this.toDispose.Add(doc);

				System.Windows.Xps.XpsDocumentWriter writer = XpsDocument.CreateXpsDocumentWriter(doc);
				// Writing through the paginator lays the flow document out into fixed pages using
				// the sizes from SetPageSize.
				writer.Write(this.pageViewer.Document.DocumentPaginator);

				doc.Close();
			}
			finally
			{
				((IDisposable)doc).Dispose();
			}
			package.Close();
		}
		finally
		{
			((IDisposable)package).Dispose();
		}
	}

	public byte[] ToXpsBytes()
	{
		MemoryStream ms = new MemoryStream();
		try
		{
			this.SaveXps(ms);
			// SaveXps has closed the package by now, so the buffer holds the finished XPS data.
			return ms.ToArray();
		}
		finally
		{
			((IDisposable)ms).Dispose();
		}
	}

	public void SaveXaml(string path)
	{
		FileStream stream = new FileStream(path, System.IO.FileMode.Create);
		try
		{
			this.SaveXaml(stream);
		}
		finally
		{
			((IDisposable)stream).Dispose();
		}
	}

	public void SaveXaml(Stream stream)
	{
		// Serializes the document shared with pageViewer, not the RichTextBox itself.
		XamlWriter.Save(this.pageViewer.Document, stream);
	}
}
