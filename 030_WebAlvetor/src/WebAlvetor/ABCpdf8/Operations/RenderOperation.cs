using System;
using System.Drawing;
using System.IO;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Internal;
using ComponentModel = System.ComponentModel;
namespace WebAlvetor.ABCpdf8.Operations
{
	/// <summary>
	/// Operation to render pages in a document.
	/// </summary>
    [ComponentModel.Description("Operation to render pages in a document.")]
    [ComponentModel.Category("Component")]
	internal sealed class RenderOperation : Operation
	{
		/// <summary>
		/// RenderOperation constructor.
		/// </summary>
        [ComponentModel.Description("RenderOperation constructor.")]
        [ComponentModel.Category("Settings")]
		public RenderOperation(Doc doc)
		{
			// store page for lifetime of op
			mPage = doc.mObjects[doc.Page] as Page;
			// set render metadata
			XUtils.ApplyMetadata(doc.mDoc,doc.Rendering.Metadata);
			// Keeps the Doc reachable until its native document has had the metadata applied, so
			// the finalizer cannot release it mid-call.
			GC.KeepAlive(doc);
			// initiate a render
			mRenderOptions = mPage.mIndirectObject.RenderInit();
			// The native render handle belongs to the page's indirect object, so the page must
			// stay alive until RenderInit returns.
			GC.KeepAlive(mPage);
		}

        /// <summary>
		/// Dispose of the Operation.
		/// </summary>
        [ComponentModel.Description("Dispose of the Operation.")]
        [ComponentModel.Category("Settings")]
		protected override void Dispose(bool disposing)
		{
			// end the render
			mRenderOptions.RenderDelete(new NRenderRef());
			// Replaces the options with an empty value after deletion so a second Dispose deletes
			// an empty render rather than the old one.
			mRenderOptions = new NRenderOpts();
			// tidy up if possible
			if (disposing)
			{
				// Managed references are dropped only on an explicit dispose; the native render
				// above is ended on both the dispose and finalizer paths.
				mPage = null;
			}
			// let base tidy up
			base.Dispose(disposing);
		}

		/// <summary>
		/// True when the document's "AppendTIFF" info value is nonzero, letting a save add to an
		/// existing TIFF rather than overwrite it.
		/// </summary>
		bool SaveAppend
		{
			get
			{
				return (mPage.Doc.GetInfoInt(0, "AppendTIFF")!=0);
			}
		}

		/// <summary>
		/// Renders the current page in the document.
		/// </summary>
        [ComponentModel.Description("Renders the current page in the document.")]
        [ComponentModel.Category("Operation")]
		public void Save(string path)
		{
			// get soup
			ObjectSoup soup = mPage.mObjects;
			// A page detached from any ObjectSoup cannot supply objects to the render callbacks,
			// so the render is refused before starting.
			if (soup == null)
			{
				throw PDFException.Create("Page does not exist within an ObjectSoup.");
			}
			// initialise callbacks
			CallbackData callback = new CallbackData(this,soup);
			// The sentry routes native callbacks through the callback data, which must outlive the
			// render; KeepAlive below pins it until then.
			OperationSentry sentry = new OperationSentry(callback.Callback);
			// run the render
			sentry.RenderSave(mPage.mIndirectObject,mRenderOptions,path,SaveAppend);
			// tidy up
			callback.KeepAlive();
			GC.KeepAlive(mPage);
		}

		/// <summary>
		/// Renders the current page in the document.
		/// </summary>
        [ComponentModel.Description("Renders the current page in the document.")]
        [ComponentModel.Category("Operation")]
        public void Save(string name, Stream stream)
		{
			// get soup
			ObjectSoup soup = mPage.mObjects;
			if (soup == null)
			{
				throw PDFException.Create("Page does not exist within an ObjectSoup.");
			}
			// initialise callbacks
			CallbackData callback = new CallbackData(this,soup);
			// Same callback setup as the path overload; the stream receives the output under the
			// given name.
			OperationSentry sentry = new OperationSentry(callback.Callback);
			// run the render
			sentry.RenderSave(mPage.mIndirectObject,mRenderOptions,name,stream,SaveAppend);
			// tidy up
			callback.KeepAlive();
			GC.KeepAlive(mPage);
		}

		/// <summary>
		/// Renders the current page in the document.
		/// </summary>
        [ComponentModel.Description("Renders the current page in the document.")]
        [ComponentModel.Category("Operation")]
        public byte[] GetData(string name)
		{
			// get soup
			ObjectSoup soup = mPage.mObjects;
			if (soup == null)
			{
				throw PDFException.Create("Page does not exist within an ObjectSoup.");
			}
			// initialise callbacks
			CallbackData callback = new CallbackData(this,soup);
			// Same callback setup; the rendered output comes back as bytes in the format implied
			// by the name.
			OperationSentry sentry = new OperationSentry(callback.Callback);
			// run the render
			byte[] data = sentry.RenderGetData(mPage.mIndirectObject,mRenderOptions,name);
			// tidy up
			callback.KeepAlive();
			GC.KeepAlive(mPage);
			return data;
		}

		/// <summary>
		/// Renders the current page in the document.
		/// </summary>
        [ComponentModel.Description("Renders the current page in the document.")]
        [ComponentModel.Category("Operation")]
        public Bitmap GetBitmap()
		{
			// get soup
			ObjectSoup soup = mPage.mObjects;
			if (soup == null)
			{
				throw PDFException.Create("Page does not exist within an ObjectSoup.");
			}
			// initialise callbacks
			CallbackData callback = new CallbackData(this,soup);
			// Same callback setup; the output comes back as a System.Drawing bitmap which the
			// caller then owns.
			OperationSentry sentry = new OperationSentry(callback.Callback);
			// run the render
			Bitmap bmp = sentry.RenderGetBitmap(mPage.mIndirectObject,mRenderOptions);
			// tidy up
			callback.KeepAlive();
			GC.KeepAlive(mPage);
			return bmp;
		}

		/// <summary>
		/// Created by RenderInit in the constructor and ended by RenderDelete in Dispose; shared by
		/// every save on this operation.
		/// </summary>
		NRenderOpts mRenderOptions;
		Page mPage;
	}
}
