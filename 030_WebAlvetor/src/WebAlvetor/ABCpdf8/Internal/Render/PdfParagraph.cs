/*
 * Decodes one paragraph's alignment, direction, column and fixed flag, followed by its lines, and
 * disposes the lines when the paragraph is disposed.
 */
using System;

namespace WebAlvetor.ABCpdf8.Internal.Render
{
    internal sealed class PdfParagraph : Deserializable
    {
        public enum AlignmentType : byte
        {
            AlignmentNone,
            AlignmentLeft,
            AlignmentRight,
            AlignmentJustified,
            AlignmentCentered
        };

        public enum DirectionType : byte
        {
            DirectionHorizontal,
            DirectionVertical
        };

        private PdfLine[] mTextLines = null;

        private PdfParagraph.AlignmentType mAlignment;
        private PdfParagraph.DirectionType mDirection;
        private Boolean mFixed;
        private Int32 mColumn;

        public override void Dispose()
        {
            PdfLine.DisposeOfArray(mTextLines);
            base.Dispose();
        }

        public override void Deserialize(MessageReader reader)
        {
            // The bytes are cast without checks, so a value outside the enum, such as 7 for
            // alignment, becomes an unnamed enum value.
            this.mAlignment = (PdfParagraph.AlignmentType)reader.ReadByte();
            this.mDirection = (PdfParagraph.DirectionType)reader.ReadByte();
            // The column is sent as 16 bits and widened, so its range is -32768 to 32767.
            this.mColumn = reader.ReadInt16();
            this.mFixed = reader.ReadBoolean();

            // A zero count gives an empty array, and a negative count makes the allocation throw
            // OverflowException.
            Int32 lineCount = reader.ReadInt32();
            this.mTextLines = new PdfLine[lineCount];
            for (int li = 0; li < lineCount; ++li)
            {
                this.mTextLines[li] = new PdfLine();
                this.mTextLines[li].Deserialize(reader);
            }
        }

        public PdfLine[] TextLines
        {
            get { return this.mTextLines; }
        }

        public PdfParagraph.AlignmentType Alignment
        {
            get { return this.mAlignment; }
        }

        public PdfParagraph.DirectionType Direction
        {
            get { return this.mDirection; }
        }

        public Boolean Fixed
        {
            get { return this.mFixed; }
        }

        public Int32 Column
        {
            get { return this.mColumn; }
        }
    }
}
