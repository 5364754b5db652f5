/*
 * Decodes one text line as a count-prefixed list of text runs followed by a count-prefixed list of
 * drawings, and disposes both lists when the line is disposed.
 */
using System;

namespace WebAlvetor.ABCpdf8.Internal.Render
{
    internal sealed class PdfLine : Deserializable
    {
        private PdfTextRun[] mTextRuns = null;
        private PdfDrawing[] mDrawings = null;

        public override void Dispose()
        {
            PdfTextRun.DisposeOfArray(mTextRuns);
            PdfDrawing.DisposeOfArray(mDrawings);
            base.Dispose();
        }

        public override void Deserialize(MessageReader reader)
        {
            // A zero or negative count reads no items and leaves the array null rather than empty,
            // so TextRuns and Drawings can be null.
            Int32 textRunCount = reader.ReadInt32();
            if (textRunCount > 0)
            {
                this.mTextRuns = new PdfTextRun[textRunCount];
                for (int ti = 0; ti < textRunCount; ++ti)
                {
                    this.mTextRuns[ti] = new PdfTextRun();
                    this.mTextRuns[ti].Deserialize(reader);
                }
            }

            // Read even when there were no text runs, because the drawing count always follows.
            Int32 drawingCount = reader.ReadInt32();
            if (drawingCount > 0)
            {
                this.mDrawings = new PdfDrawing[drawingCount];
                for (int di = 0; di < drawingCount; ++di)
                {
                    this.mDrawings[di] = new PdfDrawing();
                    this.mDrawings[di].Deserialize(reader);
                }
            }
        }

        public PdfTextRun[] TextRuns
        {
            get { return this.mTextRuns; }
        }

        public PdfDrawing[] Drawings
        {
            get { return this.mDrawings; }
        }
    }
}
