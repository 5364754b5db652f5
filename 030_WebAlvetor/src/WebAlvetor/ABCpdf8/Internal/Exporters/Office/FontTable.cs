/*
 * Builds the word/fontTable.xml part of a Word package and, where it can, embeds font programs as
 * separate parts linked from it. The constructor creates the part, links it from the main document
 * and starts an empty w:fonts element. AddFont prepares each font, caches it by FullName and
 * appends a w:font entry, with an embed reference when the font was embedded. Dispose writes the
 * XML into the part and disposes every cached font. AddFont must run before Dispose, because
 * embedding adds relationships to the part that Dispose clears.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Collections.Generic;
using System.Xml;
using WebAlvetor.ABCpdf8.Internal.Render;

namespace WebAlvetor.ABCpdf8.Internal.Exporters.Office
{
    internal sealed class FontTable : IDisposable
    {
        XmlDocument mDocument;
        PackagePart mFontTablePart;
        XmlElement mFonts;
        static int mEmebeddedId = 0;

        WordExporter mExporter;

        /// <summary>
        /// Keyed by PdfFont.FullName. The table owns each stored font and disposes it in Dispose.
        /// </summary>
        Dictionary<string, PdfFont> mFontDict = new Dictionary<string, PdfFont>();

        public FontTable(WordExporter inExporter)
        {
            mExporter = inExporter;

            string contentType = "application/vnd.openxmlformats-officedocument.wordprocessingml.fontTable+xml";
            mFontTablePart = mExporter.XmlPackage.CreatePart(new Uri("/word/fontTable.xml", UriKind.Relative), contentType, mExporter.Compression);

            string relationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/fontTable";
            // The exporter's shared counter keeps relationship ids unique across the package; for
            // example, a counter value of 3 gives "rId3".
            string relationshipId = string.Format("rId{0}", mExporter.NextRelIdCounter());
            mExporter.MainDocumentPart.CreateRelationship(new Uri("fontTable.xml", UriKind.Relative), TargetMode.Internal, relationshipType, relationshipId);

            mDocument = new XmlDocument(inExporter.NameSpaceManager.NameTable);
            mFonts = mDocument.CreateElement("w:fonts", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            mFonts.SetAttribute("xmlns:r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            mDocument.AppendChild(mFonts);
        }

        /// <summary>
        /// The part is written only once, because clearing mFontTablePart makes a second call skip
        /// the write.
        /// </summary>
        public void Dispose()
        {
            if (mFontTablePart != null)
            {
                mExporter.WriteToPart(mDocument, mFontTablePart);
                mFontTablePart = null;
            }

            foreach (PdfFont charDesc in mFontDict.Values)
            {
                if (charDesc != null)
                {
                    charDesc.Dispose();
                }
            }

            mFontDict.Clear();
        }

        /// <summary>
        /// Uses the dictionary indexer, so a name that was never added throws KeyNotFoundException.
        /// The keys are FullName values.
        /// </summary>
        public PdfFont GetFont(string inName)
        {
            return mFontDict[inName];
        }

        /// <summary>
        /// Returns the cached font when one with the same FullName was already added, even if
        /// inFont is a different object. Returns null when the font cannot be used. Fonts that fail
        /// are not cached, so a later call tries them again. Only a returned inFont is stored and
        /// later disposed by this table.
        /// </summary>
        public PdfFont AddFont(OpenXmlFactory factory, PdfFont inFont)
        {
            if (inFont.FullName == null)
            {
                return null;
            }

            PdfFont addedFont;

            if (mFontDict.TryGetValue(inFont.FullName, out addedFont))
            {
                return addedFont;
            }

            string fontKey = null;
            string fontId = null;

            if (inFont.FontType == PdfFont.TFontType.Type3)
            {
                return null;
            }

            // With Always, only substitution is tried; otherwise conversion is tried first and
            // substitution is the fallback.
            if (mExporter.FontSubstitution == XSaveOptions.FontSubstitutionType.Always)
            {
                if (!inFont.Substitute())
                {
                    return null;
                }
            }
            else if (!inFont.Convert() && !inFont.Substitute())
            {
                return null;
            }

            if (!inFont.GetMetrics())
            {
                return null;
            }

            // Substituted fonts are referenced by family name and are never embedded.
            if (inFont.IsEmbeddable && !inFont.IsSubstituted)
            {
                fontId = EmbedFont(inFont, out fontKey);
            }

            // The font is cached before the XML is written, and this happens even when fontKey is
            // still null because nothing was embedded.
            mFontDict.Add(inFont.FullName, inFont);

            XmlElement fontElement = factory.NewElementWithAttributes(mDocument, mFonts, factory.NewParam("w:font"),
                factory.NewParam("w:name", FontNameInUse(inFont)));

            if (fontKey != null)
            {
                // The embed element is chosen from the style flags; for example, a bold font that
                // is not italic gets w:embedBold.
                string embedName;
                if (inFont.Bold && inFont.Italic)
                {
                    embedName = "w:embedBoldItalic";
                }
                else if (inFont.Bold)
                {
                    embedName = "w:embedBold";
                }
                else if (inFont.Italic)
                {
                    embedName = "w:embedItalic";
                }
                else
                {
                    embedName = "w:embedRegular";
                }

                // The key is wrapped in braces, giving a value of the form
                // {XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX}.
                factory.NewElementWithAttributes(mDocument, fontElement, factory.NewParam(embedName),
                    factory.NewParam("r:id", fontId, "http://schemas.openxmlformats.org/officeDocument/2006/relationships"),
                    factory.NewParam("w:fontKey", string.Format("{{{0}}}", fontKey)));
            }

            return inFont;
        }

        internal static string FontNameInUse(PdfFont inFont)
        {
            return inFont.IsSubstituted ? inFont.FamilyName : inFont.Name;
        }

        /// <summary>
        /// One counter value names both the relationship and the part; for example, 7 gives "rId7"
        /// and /word/fonts/font7.ttf for TrueType, or font7.odttf for other types. The relationship
        /// belongs to the font table part, not to the main document.
        /// </summary>
        private string EmbedFont(PdfFont inFont, out string fontKey)
        {
            int emebeddedId = mExporter.NextRelIdCounter();
            string relationshipId = string.Format("rId{0}", emebeddedId);
            Uri partUri = new Uri(string.Format("/word/fonts/font{0}{1}", emebeddedId, (inFont.FontType == PdfFont.TFontType.TrueType) ? ".ttf" : ".odttf"), UriKind.Relative);

            string contentType = (inFont.FontType == PdfFont.TFontType.TrueType) ? "application/x-font-ttf" : "application/vnd.openxmlformats-officedocument.obfuscatedFont";
            PackagePart fontPart = mExporter.XmlPackage.CreatePart(partUri, contentType, mExporter.Compression);

            string relationshipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/font";
            mFontTablePart.CreateRelationship(partUri, TargetMode.Internal, relationshipType, relationshipId);

            fontKey = WriteObfuscatedFont(inFont.Stream, fontPart.GetStream(FileMode.Create, FileAccess.Write));
            return relationshipId;
        }

        /// <summary>
        /// Writes the font to outStream with its first 32 bytes XORed against a 16-byte key taken
        /// from a new GUID. It then copies the rest of the stream through FileUtils.StreamToStream
        /// and returns that GUID in uppercase hyphenated form for w:fontKey.
        /// </summary>
        private string WriteObfuscatedFont(Stream inStream, Stream outStream)
        {
            const int GUID_LENGTH = 16;
            const int RAND_LENGTH = 32;

            Guid guid = Guid.NewGuid();
            string guidString = guid.ToString("N").ToUpperInvariant();

            byte[] keys = new byte[GUID_LENGTH];

            int indx;

            // Key bytes come from the 32-digit hex form, read two digits at a time from the end.
            // For example, if the string ends in "A1B2", keys[0] is 0xB2 and keys[1] is 0xA1.
            for (indx = 0; indx < keys.Length; indx++)
            {
                keys[indx] = Convert.ToByte(guidString.Substring(guidString.Length - (indx + 1) * 2, 2), 16);
            }

            byte[] randBytes = new byte[RAND_LENGTH];
            inStream.Read(randBytes, 0, RAND_LENGTH);

            // The key repeats, so bytes 0 to 15 and bytes 16 to 31 both use keys 0 to 15.
            for (int i = 0; i < RAND_LENGTH; i++)
            {
                int indx1 = i % keys.Length;
                randBytes[i] = (byte)(randBytes[i] ^ keys[indx1]);
            }

            outStream.Write(randBytes, 0, RAND_LENGTH);
            FileUtils.StreamToStream(inStream, outStream);
            return guid.ToString().ToUpperInvariant();
        }
    }
}
