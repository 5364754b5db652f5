/*
 * Decodes one drawing record into a transform, a bounding box and managed info, and disposes all
 * three when the drawing is disposed.
 */
namespace WebAlvetor.ABCpdf8.Internal.Render
{
    internal sealed class PdfDrawing : Deserializable
    {
        PdfMatrix mTransform = new PdfMatrix();
        PdfBox mRect = new PdfBox();

        PdfManagedInfo mManagedInfo = new PdfManagedInfo();

        public override void Dispose()
        {
            if (mTransform != null)
                mTransform.Dispose();
            if (mRect != null)
                mRect.Dispose();
            if (mManagedInfo != null)
                mManagedInfo.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// The read order (managed info, then transform, then rect) is the order on the wire;
        /// changing it would misread every later field.
        /// </summary>
        public override void Deserialize(MessageReader reader)
        {
            this.mManagedInfo.Deserialize(reader);

            this.mTransform.Deserialize(reader);
            this.mRect.Deserialize(reader);
        }

        public PdfMatrix Transform
        {
            get { return this.mTransform; }
        }

        public PdfBox Rect
        {
            get { return this.mRect; }
        }

        public PdfManagedInfo ManagedInfo { get { return mManagedInfo; } }
    }
}
