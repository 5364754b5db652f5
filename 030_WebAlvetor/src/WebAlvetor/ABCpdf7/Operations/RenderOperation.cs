/*
 * Renders the page that was current when the operation was built. The render options are created
 * once in the constructor and shared by every output call. Each output method (file path, named
 * stream, byte array or Bitmap) runs the same steps. It requires the page to belong to an
 * ObjectSoup, routes native callbacks through CallbackData, runs the render inside an
 * OperationSentry, and keeps the callback data and the page alive until the native call returns.
 * Dispose releases the native options on both disposal paths but clears the page reference only on
 * explicit disposal.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf7.Objects;

namespace WebAlvetor.ABCpdf7.Operations
{

    [Category("Component"), Description("Operation to render pages in a document.")]
    internal sealed class RenderOperation : Operation
    {
        #region Lifecycle

        [Category("Settings"), Description("RenderOperation constructor.")]
        public RenderOperation(Doc doc)
        {
            // Captures whichever page doc.Page selects at construction. Changing doc.Page later
            // does not change what this operation renders.
            mPage = doc.mObjects[doc.Page] as Page;
            // The options are created from the page's own indirect object and stay owned by this
            // operation until Dispose deletes them.
            mRenderOptions = mPage.mIndirectObject.RenderInit();
            GC.KeepAlive(mPage);
        }

        [Category("Settings"), Description("Dispose of the Operation.")]
        protected override void Dispose(bool disposing)
        {
            // The native options are deleted on both the finalizer and the explicit path. The
            // field is then replaced with an empty value so it no longer refers to deleted
            // options.
            mRenderOptions.RenderDelete(new NRenderRef());
            mRenderOptions = new NRenderOpts();
            if (disposing)
            {
                mPage = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Helpers

        private bool SaveAppend
        {
            get
            {
                // Any nonzero value of the document's AppendTIFF info entry turns on the append
                // flag passed to RenderSave. Zero leaves it off.
                return mPage.Doc.GetInfoInt(0, "AppendTIFF") != 0;
            }
        }

        #endregion

        #region Implementation

        [Category("Operation"), Description("Renders the current page in the document.")]
        public void Save(string path)
        {
            ObjectSoup objectSoup = mPage.mObjects;
            // An owning soup is needed because the callback data resolves the objects reported by
            // the renderer through it.
            if (objectSoup == null)
            {
                throw PDFException.Create("Page does not exist within an ObjectSoup.");
            }

            // The callback object forwards native progress calls to this operation's events, with
            // objects resolved in the page's soup.
            Operation.CallbackData callbackData = new Operation.CallbackData(this, objectSoup);
            OperationSentry operationSentry = new OperationSentry(new OperationCallbackDelegate(callbackData.Callback));
            operationSentry.RenderSave(mPage.mIndirectObject, mRenderOptions, path, this.SaveAppend);
            // Keeps the delegate's target reachable until the native call has returned, so a
            // callback cannot arrive after it was collected.
            callbackData.KeepAlive();

            GC.KeepAlive(mPage);
        }

        [Category("Operation"), Description("Renders the current page in the document.")]
        public void Save(string name, Stream stream)
        {
            ObjectSoup objectSoup = mPage.mObjects;
            if (objectSoup == null)
            {
                throw PDFException.Create("Page does not exist within an ObjectSoup.");
            }

            Operation.CallbackData callbackData = new Operation.CallbackData(this, objectSoup);
            OperationSentry operationSentry = new OperationSentry(new OperationCallbackDelegate(callbackData.Callback));
            operationSentry.RenderSave(mPage.mIndirectObject, mRenderOptions, name, stream, this.SaveAppend);
            callbackData.KeepAlive();

            GC.KeepAlive(mPage);
        }

        [Category("Operation"), Description("Renders the current page in the document.")]
        public byte[] GetData(string name)
        {
            ObjectSoup objectSoup = mPage.mObjects;
            if (objectSoup == null)
            {
                throw PDFException.Create("Page does not exist within an ObjectSoup.");
            }

            Operation.CallbackData callbackData = new Operation.CallbackData(this, objectSoup);
            OperationSentry operationSentry = new OperationSentry(new OperationCallbackDelegate(callbackData.Callback));
            // Returns the rendered output as bytes instead of writing it out. The name is passed
            // through to the renderer alongside the page and options.
            byte[] result = operationSentry.RenderGetData(mPage.mIndirectObject, mRenderOptions, name);
            callbackData.KeepAlive();

            GC.KeepAlive(mPage);
            return result;
        }

        [Category("Operation"), Description("Renders the current page in the document.")]
        public Bitmap GetBitmap()
        {
            ObjectSoup objectSoup = mPage.mObjects;
            if (objectSoup == null)
            {
                throw PDFException.Create("Page does not exist within an ObjectSoup.");
            }

            Operation.CallbackData callbackData = new Operation.CallbackData(this, objectSoup);
            OperationSentry operationSentry = new OperationSentry(new OperationCallbackDelegate(callbackData.Callback));
            // Produces a System.Drawing Bitmap directly from the page, using the same options and
            // callback route as the other outputs.
            Bitmap result = operationSentry.RenderGetBitmap(mPage.mIndirectObject, mRenderOptions);
            callbackData.KeepAlive();

            GC.KeepAlive(mPage);
            return result;
        }
        #endregion

        #region Data

        private NRenderOpts mRenderOptions;
        private Page mPage;
        #endregion
    }
}
