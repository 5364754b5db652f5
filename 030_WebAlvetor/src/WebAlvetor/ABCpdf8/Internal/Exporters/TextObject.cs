/*
 * Pairs a PDF text item with a numeric id for export. It keeps its own clone of the text, which it
 * disposes, and its hash key is the id formatted as a string, so objects with the same id share a
 * hash.
 */
using System;
using WebAlvetor.ABCpdf8.Internal.Render;

namespace WebAlvetor.ABCpdf8.Internal.Exporters
{
    internal sealed class TextObject : HashableObject, IDisposable
    {
        private UInt32 mId;
        private PdfText mText;

        public TextObject(PdfText inText, UInt32 inId)
        {
            mId = inId;
            // The clone is owned here and released by Dispose; the caller keeps its own instance.
            mText = (PdfText)inText.Clone();                    
            // The hash is set once from the id, so the hash key is the id text.
            Hash = ToString();
        }

        public void Dispose()
        {
            if (mText != null) {
                mText.Dispose();
            }
        }

        public override string ToString()
        {
            return TextUtils.MakeString((double)mId);
        }

        public uint Id
        {
            get { return mId; }
        }

        public PdfText Text
        {
            get { return mText; }
        }
    }
}
