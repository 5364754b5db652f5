/*
 * Recolors pages into a destination color space through the native RecolorPage method and raises
 * the inherited events for each object it touches. The Page and Pages overloads check that a
 * destination is set and make sure the color space is in each page's soup. They then pass a flag
 * word and the callback string of an OperationSentry wrapping CallbackData.Callback. Both keep the
 * sentry and callback data alive until the native calls return. The Doc overload recolors the
 * catalog's page tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf7.Objects;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf7.Operations
{
    /// <summary>Operation to recolor pages in a document.</summary>
    [Category("Component")]
    [Description("Operation to recolor pages in a document.")]
    sealed class RecolorOperation : Operation
    {
        /// <summary>
        /// Must be set before any Recolor call; it is added to each page's soup so its ID resolves
        /// there.
        /// </summary>
        private WebAlvetor.ABCpdf7.Objects.ColorSpace _destSpace;
        /// <summary>
        /// Defaults to true; GetFlags maps it to bit 0x02.
        /// </summary>
        private bool _convertAnnotations = true;

        /// <summary>Initializes a new instance of the RecolorOperation class.</summary>
        [Description("RecolorOperation constructor.")]
        [Category("Settings")]
        public RecolorOperation()
            : base()
        {
        }

        /// <summary>Gets or sets a value indicating whether annotations are to be recolored.</summary>
        [Description("Gets or sets a value indicating whether annotations are to be recolored.")]
        [Category("Settings")]
        public bool ConvertAnnotations
        {
            get
            {
                return _convertAnnotations;
            }
            set
            {
                _convertAnnotations = value;
            }
        }

        /// <summary>Gets or sets the destination ColorSpace.</summary>
        [Description("Gets or sets the destination ColorSpace.")]
        [Category("Settings")]
        public WebAlvetor.ABCpdf7.Objects.ColorSpace DestinationColorSpace
        {
            get
            {
                return _destSpace;
            }
            set
            {
                _destSpace = value;
            }
        }

        /// <summary>Recolors a document.</summary>
        [Description("Recolors a document.")]
        [Category("Operation")]
        public void Recolor(Doc doc)
        {
            Recolor(doc.ObjectSoup.Catalog.Pages);
        }

        /// <summary>Recolors a page.</summary>
        [Description("Recolors a page.")]
        [Category("Operation")]
        public void Recolor(Page page)
        {
            if (_destSpace == null)
                throw PDFException.Create("Destination color space undefined.");

            ObjectSoup soup = page.mObjects;
            if (soup == null)
                throw PDFException.Create("Page does not exist within an ObjectSoup.");

            // Adding it here lets the native method resolve the destination ID inside this page's
            // soup.
            if (!soup.Contains(_destSpace))
                soup.Add(_destSpace);

            int flags = GetFlags();
            // This CallbackData is bound to this page's soup, so object IDs in events resolve
            // against it.
            CallbackData clbk = new CallbackData(this, soup);

            OperationSentry clbkarg = new OperationSentry(
                new OperationCallbackDelegate(clbk.Callback));
            string clbkdata = clbkarg.GetCallbackDataString();
            // The native method calls clbk.Callback through the sentry's string for each object it
            // processes.
            page.mIndirectObject.InvokeMethod(XMethod.RecolorPage, _destSpace.ID, flags, clbkdata);

            // Kept alive past the native call so the delegate behind the callback string cannot be
            // collected during it.
            clbkarg.KeepAlive();
            clbk.KeepAlive();

            GC.KeepAlive(page);
        }

        /// <summary>Recolors the pages referenced by a Pages IndirectObjects.</summary>
        [Description("Recolors the pages referenced by a Pages IndirectObjects.")]
        [Category("Operation")]
        public void Recolor(Pages pages)
        {
            if (_destSpace == null)
                throw PDFException.Create("Destination color space undefined.");

            List<Page> descendants = pages.GetDescendantPageList();
            // An empty page tree returns quietly; the loop below checks every page before any is
            // recolored, so a page outside a soup throws with nothing changed.
            if (descendants.Count <= 0)
                return;
            foreach (Page p in descendants)
                if (p.mObjects == null)
                    throw PDFException.Create("Page does not exist within an ObjectSoup.");

            int flags = GetFlags();
            // Created without a soup, because SetSoup binds each page's soup inside the loop.
            CallbackData clbk = new CallbackData(this);

            OperationSentry clbkarg = new OperationSentry(
                new OperationCallbackDelegate(clbk.Callback));
            string clbkdata = clbkarg.GetCallbackDataString();

            foreach (Page p in descendants)
            {
                ObjectSoup soup = p.mObjects;
                if (!soup.Contains(_destSpace))
                    soup.Add(_destSpace);
                clbk.SetSoup(soup);

                // The same callback string and flags are reused for every page in the tree.
                p.mIndirectObject.InvokeMethod(XMethod.RecolorPage, _destSpace.ID, flags, clbkdata);
                GC.KeepAlive(p);
            }

            clbkarg.KeepAlive();
            clbk.KeepAlive();
        }

        private int GetFlags()
        {
            int ret = 0;
            // ConvertAnnotations true gives 2 and false gives 0; no other bit is ever set.
            if (_convertAnnotations) ret |= 0x02;
            return ret;
        }
    }
}
