/*
 * Renders the document's current page through an ImageCodec to a path, a stream, a byte array or a
 * Bitmap. The constructor creates a child task group from the document's image cache, looks up the
 * current page as a PageRef, applies the PDF options and initialises the render options from the
 * page handle. Each render call pauses the task group, requires the page's object collection,
 * routes the codec's callbacks to an OperationDispatcher, and resumes the task group in finally
 * even when rendering throws. Dispose, on either path, detaches the task group and commits the
 * options.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

[Category("Component")]
internal sealed class RenderOperation : OperationBase {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TaskGroup taskGroup;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private RenderOptionsHandle options;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PageRef page;

	[Category("Settings")]
	[Description("RenderOperation constructor.")]
	public RenderOperation(Document2 document) {
		taskGroup = document.imageCache.CreateChild();
		// The current page entry must be a PageRef, since page.Handle is used right after this.
		page = document.indirectObjects[document.CurrentPage] as PageRef;
		// If a later step throws, the finalizer still runs Dispose and sees this default value.
		options = default(RenderOptionsHandle);
		document.PdfOptionsProperty.ApplySettings();
		options = page.Handle.RenderInit();
		GC.KeepAlive(page);
	}

	[Category("Settings")]
	[Description("RenderOperation destructor.")]
	~RenderOperation() {
		Dispose(false);
	}

	[Category("Settings")]
	[Description("Dispose of the Operation.")]
	protected override void Dispose(bool disposing) {
		// Runs on both the finalizer path and the Dispose path; the page reference is dropped only
		// when disposing is true.
		taskGroup.Detach();
		options.Commit();
		options = default(RenderOptionsHandle);
		if (disposing) {
			page = null;
		}
		base.Dispose(disposing);
	}

	[Category("Operation")]
	public void Render(string path) {
		// Pausing inside try and resuming in finally resumes the task group on every exit,
		// including the exception thrown when the soup is null.
		try {
			taskGroup.Pause();
			ObjectCollection soup = page.Soup;
			if (soup == null) {
				throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42376369));
			}
			// The codec calls back into dispatcher.Process. The later KeepReferencesAlive call
			// keeps the dispatcher reachable until the codec has finished.
			OperationBase.OperationDispatcher dispatcher = new OperationBase.OperationDispatcher(this, soup);
			ImageCodec codec = new ImageCodec(new ArrayOpKind(dispatcher.Process));
			codec.ExecuteCommand(page.Handle, options, path, page.Document.nativeDocument.GetBoolFlag());
			dispatcher.KeepReferencesAlive();
			GC.KeepAlive(page);
		} finally {
			taskGroup.Resume();
		}
	}

	/// <summary>
	/// Same sequence as Render(string), but the stream is passed to TransferToStream.
	/// </summary>
	[Category("Operation")]
	public void Render(string path, Stream stream) {
		try {
			taskGroup.Pause();
			ObjectCollection soup = page.Soup;
			if (soup == null) {
				throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42376369));
			}
			OperationBase.OperationDispatcher dispatcher = new OperationBase.OperationDispatcher(this, soup);
			ImageCodec codec = new ImageCodec(new ArrayOpKind(dispatcher.Process));
			codec.TransferToStream(page.Handle, options, path, stream, page.Document.nativeDocument.GetBoolFlag());
			dispatcher.KeepReferencesAlive();
			GC.KeepAlive(page);
		} finally {
			taskGroup.Resume();
		}
	}

	/// <summary>
	/// Same sequence, but returns the bytes from GetBytes; the native document flag is not passed
	/// here.
	/// </summary>
	[Category("Operation")]
	public byte[] RenderToBytes(string path) {
		try {
			taskGroup.Pause();
			ObjectCollection soup = page.Soup;
			if (soup == null) {
				throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42376369));
			}
			OperationBase.OperationDispatcher dispatcher = new OperationBase.OperationDispatcher(this, soup);
			ImageCodec codec = new ImageCodec(new ArrayOpKind(dispatcher.Process));
			byte[] data = codec.GetBytes(page.Handle, options, path);
			dispatcher.KeepReferencesAlive();
			GC.KeepAlive(page);
			return data;
		} finally {
			taskGroup.Resume();
		}
	}

	/// <summary>
	/// Same sequence, returning the codec's Bitmap; no path and no flag are passed.
	/// </summary>
	[Category("Operation")]
	public System.Drawing.Bitmap RenderToBitmap() {
		try {
			taskGroup.Pause();
			ObjectCollection soup = page.Soup;
			if (soup == null) {
				throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42376369));
			}
			OperationBase.OperationDispatcher dispatcher = new OperationBase.OperationDispatcher(this, soup);
			ImageCodec codec = new ImageCodec(new ArrayOpKind(dispatcher.Process));
			System.Drawing.Bitmap bitmap = codec.GetBitmap(page.Handle, options);
			dispatcher.KeepReferencesAlive();
			GC.KeepAlive(page);
			return bitmap;
		} finally {
			taskGroup.Resume();
		}
	}
}
