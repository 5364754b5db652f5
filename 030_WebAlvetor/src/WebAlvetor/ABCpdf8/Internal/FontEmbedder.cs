/*
 * Finds fonts in page resources that lack embedded font data and points those resources at
 * embedded copies. `UnembeddedFonts` lazily yields the key and object ID of each such font on one
 * page. `EmbedFontsInAllPages` visits every page in turn, embeds each distinct font object at most
 * once through a shared cache, rewrites the page's font reference, and restores the current page
 * when done.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf8.Objects;

namespace WebAlvetor.ABCpdf8.Internal
{
    internal static class FontEmbedder
    {
        private static readonly char[] _comma = new char[] { ',' };

        /// <summary>
        /// A font counts as embedded when its descriptor has any of the three font-file entries
        /// with a non-empty value.
        /// </summary>
        private static bool IsFontEmbedded(Doc doc, int fontId)
        {
            return !string.IsNullOrEmpty(doc.GetInfo(fontId, "/FontDescriptor/FontFile")) ||
                   !string.IsNullOrEmpty(doc.GetInfo(fontId, "/FontDescriptor/FontFile2")) ||
                   !string.IsNullOrEmpty(doc.GetInfo(fontId, "/FontDescriptor/FontFile3"));
        }

        private static string[] FontKeysInPage(Doc doc, int pageId)
        {
            // Font keys come back as one comma-separated string; empty entries are dropped, so
            // stray commas give no blank keys.
            return doc.GetInfo(pageId, "/Resources/Font:Keys").Split(_comma, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Runs only as the result is enumerated, reading the page's font resources at that time.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, int>> UnembeddedFonts(Doc doc, int pageId)
        {
            foreach (string fontKey in FontKeysInPage(doc, pageId))
            {
                int fontId = doc.GetInfoInt(pageId, "/Resources/Font/" + fontKey + ":Ref");
                if (IsFontEmbedded(doc, fontId))
                {
                    continue;
                }

                yield return new KeyValuePair<string, int>(fontKey, fontId);
            }
            yield break;
        }

        private static void RedirectFontRez(Doc doc, int pageId, string fontKey, int fontId)
        {
            doc.SetInfo(pageId, "/Resources/Font/" + fontKey + ":Ref", fontId);
        }

        /// <summary>
        /// Returns 0, meaning "no replacement", when the font's encoding cannot be output.
        /// Otherwise it embeds by base font name, using the encoding's language and vertical flag,
        /// and returns the new font's ID.
        /// </summary>
        private static int TryEmbedFontFromFontId(Doc doc, int fontId, bool isSubset)
        {
            EncodingInfo eInfo = EncodingInfo.GetInfo(doc.GetInfo(fontId, "/Encoding:Name"));
            if (!eInfo.CanAbcPdfOutput)
            {
                return 0;
            }

            return doc.EmbedFont(doc.GetInfo(fontId, "/BaseFont:Name"), eInfo.Language, eInfo.IsVertical, isSubset);
        }

        public static void EmbedFontsInAllPages(Doc doc, System.Predicate<string> filter, bool isSubset)
        {
            int restorePage = doc.PageNumber;
            // Maps each original font ID to its replacement, storing 0 for failures. If pages 1
            // and 3 both use font 12, it is embedded once (say as 40), both pages are redirected
            // to 40, and a failed font is not retried.
            Dictionary<int, int> mapOldFontIdToNewFontId = new Dictionary<int, int>();
            // The page count is read once, before the loop starts.
            for (int cc = 1, lastPage = doc.PageCount; cc <= lastPage; ++cc)
            {
                // `doc.Page` follows `PageNumber`, so this must be set before reading keys or
                // calling the filter.
                doc.PageNumber = cc;
                foreach (string fontKey in FontKeysInPage(doc, doc.Page))
                {
                    if (filter(fontKey))
                    {
                        int fontId = doc.GetInfoInt(doc.Page, "/Resources/Font/" + fontKey + ":Ref");
                        if (!mapOldFontIdToNewFontId.ContainsKey(fontId))
                        {
                            mapOldFontIdToNewFontId.Add(fontId, TryEmbedFontFromFontId(doc, fontId, isSubset));
                        }

                        if (mapOldFontIdToNewFontId[fontId] != 0)
                        {
                            RedirectFontRez(doc, doc.Page, fontKey, mapOldFontIdToNewFontId[fontId]);
                        }
                    }
                }
            }
            doc.PageNumber = restorePage;
        }

    }
}
