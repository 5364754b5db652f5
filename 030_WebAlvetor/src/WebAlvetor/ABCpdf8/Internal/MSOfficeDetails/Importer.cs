/*
 * Turns an Office file into PDF pages of `doc`. It validates the input, then has a pooled Office
 * application export the file to a temporary PDF on a worker thread with a timeout. That PDF is
 * read into `doc`, and its Type1 fonts are embedded as subsets. A post-processing pass uses the
 * export's `PostProcessInfo` to create form fields, and to replace command-URI link annotations
 * with comments, links, bookmarks or text fields. Changes to annotations and AcroForm fields are
 * queued in a `PostProcessor` and applied only after every page has been scanned.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using WebAlvetor.ABCpdf8.Objects;

namespace WebAlvetor.ABCpdf8.Internal.MSOfficeDetails
{
    internal static class Importer
    {
        private const string kCommentDefaultSubject = "Comments";

        /// <summary>
        /// Preconditions, each throwing a `PDFException`: the path is non-empty, the timeout is
        /// positive, and the pool can handle the file type.
        /// </summary>
        public static void Import(Doc doc, string path, XReadOptions opts)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw PDFException.Create("Invalid path: " + path, new System.ArgumentException());
            }

            if (opts.Timeout <= 0)
            {
                throw PDFException.Create("Timeout must be positive.", new System.ArgumentException());
            }

            if (!MSOfficeApplicationPool.CanHandleFile(path))
            {
                throw PDFException.Create("The MSOffice read module does not support importing file '" + path + "'.");
            }

            // A nonzero "MSOfficeShow" setting switches the global diagnostic mode on. Nothing
            // here switches it off again.
            if (doc.GetInfoInt(0, "MSOfficeShow") != 0)
            {
                Settings.IsDiagnosticMode = true;
            }

            PostProcessInfo ppi = ImportImplExportFromApp(doc, path, opts);

            // Only fonts whose Subtype is Type1 pass the filter, and they are embedded as subsets.
            // The filter reads `doc.Page`, which is correct because `EmbedFontsInAllPages` sets
            // the page before calling it.
            FontEmbedder.EmbedFontsInAllPages(doc, delegate(string fontKey)
            {
                return doc.GetInfo(doc.Page, "/Resources/Font/" + fontKey + "/Subtype:Name") == "Type1";
            }, true);

            // Post-processing is skipped when the export returned no `PostProcessInfo`.
            if (ppi != null)
            {
                ImportImplPostProcess(doc, ppi, opts);
            }
        }

        /// <summary>
        /// Always optimizes for print and never requests PDF/A. Bookmarks are created from headings
        /// when `Bookmarks` is `Heading` or `DontCare`, and `Frame` is passed straight through as
        /// the sheet number.
        /// </summary>
        private static ExportOptions ToExportOptions(XReadOptions ro)
        {
            return new ExportOptions()
            {
                OptimizeFor = MSOfficeValues.OptimizeFor.Print,
                MakeIso19005_1 = false,
                AddForms = ro.AddForms,
                CreateBookmarks = ro.Bookmarks == BookmarkType.Heading || ro.Bookmarks == BookmarkType.DontCare,
                SheetNumber = (int) ro.Frame
            };
        }

        /// <summary>
        /// Makes up to 5 attempts. An attempt whose application process is dead disposes that
        /// application and tries again, and 5 dead processes end in the final exception. A live
        /// application is used once: success breaks out, and any error or timeout throws with no
        /// retry.
        /// </summary>
        private static PostProcessInfo ImportImplExportFromApp(Doc doc, string path, XReadOptions opts)
        {
            int iBootstrapCount = 0;
            bool isImportSuccessful = false;
            PostProcessInfo ret = null;

            // Hack, globals are yuck.
            MSOfficeApplicationPool.BootstrapOptions.Timeout = opts.Timeout;
            // These pool options are static, so they are set before `GetAppForFile` and apply to
            // any process that call launches.
            MSOfficeApplicationPool.BootstrapOptions.PreferDcomLaunch = doc.GetInfoInt(0, "PreferDcomLaunch") != 0;

            while (iBootstrapCount < 5)
            {
                IMSOfficeApplication app = MSOfficeApplicationPool.GetAppForFile(path);
                if (app == null)
                {
                    throw PDFException.Create("Could not spawn application process for file '" + path + "'.");
                }

                // The password check comes after getting the application because it depends on
                // which application handles the file.
                bool isPowerPoint = app is PowerPointApplication;
                if (isPowerPoint && !string.IsNullOrEmpty(opts.Password))
                {
                    throw PDFException.Create("Importing password protected PowerPoint documents is currently not supported by the MSOffice read module.");
                }

                // Only one import drives a given application at a time. The lock stays held while
                // this thread waits on the worker.
                lock (app.GetSyncRoot())
                {
                    if (!app.IsProcessAlive())
                    {
                        MSOfficeApplicationPool.DisposeApp(app);
                        ++iBootstrapCount;
                        continue;
                    }

                    System.Exception failure = null;
                    // Running the work on its own thread lets the caller stop waiting after the
                    // timeout. `failure` and `ret` are set inside the delegate and read after
                    // `Join`.
                    Thread t = new Thread(new ThreadStart(delegate
                    {
                        IMSOfficeDocument msDoc = null;
                        try
                        {
                            if (opts.EnableMSOfficeMacros)
                            {
                                app.EnableMacros();
                            }

                            try
                            {
                                // The two-argument overload is used only when a password was
                                // supplied.
                                msDoc = string.IsNullOrEmpty(opts.Password) ? app.OpenDocument(path) : app.OpenDocument(path, opts.Password);
                            }
                            catch (System.Exception e)
                            {
                                throw new System.Exception("Error opening document '" + path + "'.", e);
                            }

                            using (TempFile tempFile = new TempFile(".pdf"))
                            {
                                // `ReadPDFDoc` returns null on success or an error message, which
                                // is rethrown as a `PDFException` and caught below into `failure`.
                                ret = msDoc.ExportToPdf(tempFile.Path, ToExportOptions(opts));
                                string ret2p = doc.ReadPDFDoc(tempFile.Detach(), null, true, opts);
                                if (ret2p != null)
                                {
                                    throw PDFException.Create(ret2p);
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            failure = e;
                        }
                        finally
                        {
                            // Cleanup errors are swallowed so they cannot replace an earlier
                            // failure. Macros are disabled even when they were never enabled.
                            try
                            {
                                if (msDoc != null) { msDoc.Dispose(); }
                                app.DisableMacros();
                            }
                            catch(System.Exception)
                            {
                            }
                        }
                    }));
                    t.Start();

                    // Waits at most `Timeout` milliseconds. A captured exception is reported
                    // before the timeout case, and on timeout the application is disposed.
                    bool joinRet = t.Join(opts.Timeout);
                    if (failure != null)
                    {
                        throw PDFException.Create("Application threw an exception.", failure);
                    }

                    if (!joinRet)
                    {
                        MSOfficeApplicationPool.DisposeApp(app);
                        throw PDFException.Create("Application did not respond within timeout.");
                    }
                }

                // Reached only when the worker finished in time without an exception.
                isImportSuccessful = true;
                break;
            }

            if (!isImportSuccessful)
            {
                throw PDFException.Create("MSOffice read module failed to import '" + path + "'.");
            }

            return ret;
        }

        /// <summary>
        /// Queues annotation additions, annotation deletions and AcroForm field registrations.
        /// `Commit` applies them in that order: additions first, then deletions, then field
        /// registrations.
        /// </summary>
        private sealed class PostProcessor
        {
            private List<KeyValuePair<int, int>> _annotsToAdd = new List<KeyValuePair<int, int>>();
            private List<int> _annotsToRemove = new List<int>();
            private List<int> _acroFormFieldsToAdd = new List<int>();

            public void AddAnnot(int pageId, int annotId)
            {
                _annotsToAdd.Add(new KeyValuePair<int, int>(pageId, annotId));
            }

            /// <summary>
            /// A form field is both a widget on its page and an entry in the AcroForm Fields array,
            /// so it goes into both lists.
            /// </summary>
            public void AddField(int pageId, int annotId)
            {
                _annotsToAdd.Add(new KeyValuePair<int, int>(pageId, annotId));
                _acroFormFieldsToAdd.Add(annotId);
            }

            public void RemoveAnnot(int annotId)
            {
                _annotsToRemove.Add(annotId);
            }

            public void Commit(Doc doc)
            {
                foreach (KeyValuePair<int, int> ktv in _annotsToAdd)
                {
                    int pageId = ktv.Key;
                    int annotId = ktv.Value;
                    // Appends the annotation's reference to the page's Annots array.
                    doc.SetInfo(pageId, "/Annots[]:Ref", annotId);
                }

                foreach (int id in _annotsToRemove)
                {
                    doc.Delete(id);
                }

                foreach (int id in _acroFormFieldsToAdd)
                {
                    doc.SetInfo(doc.Root, "/AcroForm/Fields[]:Ref", id);
                }
            }
        }

        /// <summary>
        /// With uniqueness off, given names pass through unchanged. With it on, an empty or
        /// already-used name is replaced by a generated one, so "A", "A", "" become "A",
        /// "ABCpdf_Field0", "ABCpdf_Field1". Generated names are recorded too, so a later given
        /// name that equals one of them is also replaced.
        /// </summary>
        private sealed class FieldNameLogic
        {
            private bool _needsUnique;
            private int _counter;
            private List<string> _history = new List<string>();

            public FieldNameLogic(bool needsUnique)
            {
                _needsUnique = needsUnique;
            }

            public string GetName(string given)
            {
                if (!_needsUnique)
                {
                    return given;
                }

                string ret = (string.IsNullOrEmpty(given) || _history.Contains(given)) ? GetNextInSequence() : given;
                _history.Add(ret);
                return ret;
            }

            private string GetNextInSequence()
            {
                return "ABCpdf_Field" + (_counter++).ToString(NumberFormatInfo.InvariantInfo);
            }
        }

        /// <summary>
        /// Yields (annotation ID, command index) for each Link annotation whose URI action is a
        /// command URI. Null references, non-link annotations and empty URIs are skipped.
        /// </summary>
        private static IEnumerable<KeyValuePair<int, int>> GetCommandUrisFromAnnots(Doc doc, int pageId)
        {
            int annotCount = doc.GetInfoInt(pageId, "/Annots:Count");
            for (int cc = 0; cc < annotCount; ++cc)
            {
                int annotId = doc.GetInfoInt(pageId, "/Annots[" + cc.ToString(NumberFormatInfo.InvariantInfo) + "]:Ref");
                if (annotId == 0)
                {
                    continue;
                }

                string subType = doc.GetInfo(annotId, "/Subtype");
                if (subType != "/Link")
                {
                    continue;
                }

                // Links can be Uris or CommandUris
                string uri = doc.GetInfo(annotId, "/A/URI:Text");
                if (string.IsNullOrEmpty(uri))
                {
                    continue;
                }

                if (!CommandUri.IsCommandUri(uri))
                {
                    continue;
                }

                var ret = new KeyValuePair<int, int>(annotId, CommandUri.IDFromString(uri));
                yield return ret;
            }
            yield break;
        }

        /// <summary>
        /// Makes two passes over all pages: form fields from `ppi.Annotations`, then command-URI
        /// conversion. Both commit the queued changes and restore the original page.
        /// </summary>
        private static void ImportImplPostProcess(Doc doc, PostProcessInfo ppi, XReadOptions opts)
        {
            int restorePage = doc.PageNumber;

            PostProcessor post = new PostProcessor();
            FieldNameLogic fieldNamer = new FieldNameLogic(opts.MakeFieldNamesUnique);

            // CheckBox needs special init.
            AnnotationBuilder.CheckBoxAppearance appear = null;

            // For every page, the whole annotation list is scanned and only entries for that page
            // with a rectangle are used. Each rectangle is converted with the current page's
            // MediaBox height, which is why `PageNumber` is set first.
            if (ppi.Annotations != null && ppi.Annotations.Count > 0)
            {
                // Own copy of all annots is available from doc (potentially converted
                // by CommandUri handling later on). Also, doc owns the pdf name handles.

                // Process annots per page, big, ugly, slow.
                for (int pageNumber = 1, lastPage = doc.PageCount; pageNumber <= lastPage; ++pageNumber)
                {
                    doc.PageNumber = pageNumber;

                    foreach (AnnotationsWithPosition ap in ppi.Annotations)
                    {
                        if (ap.PageNumber != pageNumber || ap.Rect == null)
                        {
                            continue;
                        }

                        // Each entry produces at most one field: a checkbox is checked first, then
                        // a drop-down, then a text field.
                        if (ap.CheckBox != null)
                        {
                            // The checkbox appearance is created once, on first use, and shared by
                            // all later checkboxes.
                            if (appear == null)
                            {
                                appear = new AnnotationBuilder.CheckBoxAppearance(doc);
                            }

                            int id = AnnotationBuilder.MakeCheckBox(doc, ap.Rect.ToPdfRectString(doc.MediaBox.Height), doc.Page, fieldNamer.GetName(ap.CheckBox.Name), ap.CheckBox.IsChecked, appear);
                            post.AddField(doc.Page, id);
                        }
                        else if (ap.DropDownList != null)
                        {
                            post.AddField(doc.Page, AnnotationBuilder.MakeComboBox(doc, ap.Rect.ToPdfRectString(doc.MediaBox.Height), (int) ap.DropDownList.FontSize, doc.Page, fieldNamer.GetName(ap.DropDownList.Name), ap.DropDownList.Entries));
                        }
                        else if (ap.TextField != null)
                        {
                            post.AddField(doc.Page, AnnotationBuilder.MakeTextField(doc, doc.Page, ap.Rect.ToPdfRectString(doc.MediaBox.Height), (int) ap.TextField.FontSize, fieldNamer.GetName(ap.TextField.Name), ap.TextField.Value));
                        }
                    }
                }
            }

            var uris = ppi.CommandUris;
            // Without command URIs, only the fields from the first pass are committed.
            if (uris == null || uris.Count == 0)
            {
                post.Commit(doc);
                doc.PageNumber = restorePage;
                return;
            }
            
            // Now CommandUris / invisible markup points.
            // DOC has read all annots and candidates for CommandUri conversion.
            // Go, find them and convert them. Ugly, slow.
            List<int> completed = new List<int>();
            for (int pageNumber = 1, lastPage = doc.PageCount; pageNumber <= lastPage; ++pageNumber)
            {
                doc.PageNumber = pageNumber;

                foreach (KeyValuePair<int, int> tup in GetCommandUrisFromAnnots(doc, doc.Page))
                {
                    int annotId = tup.Key;
                    int commandUriIndex = tup.Value;

                    // Each command index is handled once. A later link carrying an index already
                    // done is skipped entirely and is not queued for removal.
                    if (completed.Contains(commandUriIndex))
                    {
                        continue;
                    }

                    // Overlay on top of link annotation.
                    completed.Add(commandUriIndex);
                    // The index decoded from the link's URI is used directly as a position in
                    // `CommandUris`.
                    CommandUri ci = uris[commandUriIndex];
                    // The link's rectangle is reused for every overlay built from this command.
                    string rect = doc.GetInfo(annotId, "/Rect:Rect");

                    // Make Annotations (from inline comments support - EXPERIMENTAL)
                    if (ci.Annotations.Comment != null)
                    {
                        post.AddAnnot(doc.Page, AnnotationBuilder.MakeComment(doc, doc.GetInfo(annotId, "/Rect:Rect"), ci.Annotations.Comment.Author, kCommentDefaultSubject, ci.Annotations.Comment.Text, ci.Annotations.Comment.Date));
                    }

                    // Make Link if any.
                    if (ci.Uri != null)
                    {
                        post.AddAnnot(doc.Page, AnnotationBuilder.MakeUriLink(doc, rect, ci.Uri));
                    }

                    if (ci.Annotations.FileLink != null)
                    {
                        post.AddAnnot(doc.Page, AnnotationBuilder.MakeFileLink(doc, rect, ci.Annotations.FileLink));
                    }

                    if (ci.Annotations.Bookmark != null)
                    {
                        // The bookmark is added to the document right away rather than queued, and
                        // it targets the current page.
                        BookmarkBuilder.MakeAndAddBookmark(doc, rect, ci.Annotations.Bookmark, doc.Page);
                    }

                    if (ci.Annotations.TextField != null)
                    {
                        post.AddField(doc.Page, AnnotationBuilder.MakeTextField(doc, doc.Page, rect, (int) ci.Annotations.TextField.FontSize, fieldNamer.GetName(ci.Annotations.TextField.Name), ""));
                    }

                    // The original link annotation is deleted at commit time, after its overlays
                    // have been queued.
                    post.RemoveAnnot(annotId);
                }
            }

            post.Commit(doc);
            doc.PageNumber = restorePage;
        }
    }
}
