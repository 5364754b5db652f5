/*
 * Decodes one run of text: managed info, a write mode and a count-prefixed array of sizes for each
 * character.
 */
using System;

namespace WebAlvetor.ABCpdf8.Internal.Render
{
    internal sealed class PdfTextRun : Deserializable
    {
        public enum WriteModeType : byte
        {
            WriteModeHorizontal,
            WriteModeVertical
        };

        private WriteModeType mWriteMode;
        private Double[] mCharSizes = null;

        PdfManagedInfo mManagedInfo = new PdfManagedInfo();

        /// <summary>
        /// Only the managed info needs disposing, because the character sizes are a plain managed
        /// array.
        /// </summary>
        public override void Dispose()
        {
            if (mManagedInfo != null)
                mManagedInfo.Dispose();
            base.Dispose();
        }

        public override void Deserialize(MessageReader reader)
        {
            this.mManagedInfo.Deserialize(reader);

            // Cast without range checks, so values other than 0 and 1 give unnamed modes.
            this.mWriteMode = (WriteModeType)reader.ReadByte();

            var count = reader.ReadInt32();
            this.mCharSizes = reader.ReadDirectDoubleArray(count);
        }

        public PdfTextRun.WriteModeType WriteMode
        {
            get { return this.mWriteMode; }
        }

        public Double[] CharSizes
        {
            get { return this.mCharSizes; }
        }

        public PdfManagedInfo ManagedInfo { get { return mManagedInfo; } }
    }
}
