/*
 * Wraps one native message buffer and turns it into calls on an IPageContentSink. Each public
 * handler decodes the payload as the type that handler expects and passes it to the matching sink
 * method. The caller must therefore choose the handler that matches how the buffer was written.
 * Every decode starts a new MessageReader at the beginning of the buffer. AddText and
 * SubstituteFont return the sink's result, and every other handler returns true.
 */
using System;

namespace WebAlvetor.ABCpdf8.Internal.Render
{
    /// <summary>
    /// Because this is a struct, a copy keeps the same pointer and length and reads the same
    /// buffer.
    /// </summary>
    internal struct Message
    {
        private IntPtr _data;
        private int _length;

        public Message(IntPtr data, int length)
        {
            _data = data;
            _length = length;
        }

        MessageReader NewMessageReader()
        {
            return new MessageReader(this._data, this._length);
        }

        void Deserialize(Deserializable obj)
        {
            obj.Deserialize(NewMessageReader());
        }
        /// <summary>
        /// Requires a parameterless constructor, so an empty object can be created first and then
        /// filled by its own Deserialize.
        /// </summary>
        T Deserialize<T>() where T : Deserializable, new()
        {
            var obj = new T();
            Deserialize(obj);
            return obj;
        }

        public bool StartPage(IPageContentSink contentSink)
        {
            var inPage = Deserialize<PdfPage>();
            contentSink.StartPage(inPage);
            return true;
        }

        /// <summary>
        /// An empty payload skips decoding and gives the sink a new PdfPageLayout whose HasLayout
        /// is false.
        /// </summary>
        public bool EndPage(IPageContentSink contentSink)
        {
            var inLayout = new PdfPageLayout();
            if (_length > 0)
            {
                Deserialize(inLayout);
            }
            contentSink.EndPage(inLayout);
            return true;
        }

        public bool AddText(IPageContentSink contentSink)
        {
            var inText = Deserialize<PdfText>();
            return contentSink.AddText(inText);
        }

        public bool AddPath(IPageContentSink contentSink)
        {
            var inPath = Deserialize<PdfPath>();
            contentSink.AddPath(inPath);
            return true;
        }

        public bool AddBitmap(IPageContentSink contentSink)
        {
            var inBitmap = Deserialize<PdfBitmap>();
            contentSink.AddBitmap(inBitmap);
            return true;
        }

        public bool AddCachedBitmap(IPageContentSink contentSink)
        {
            var inCachedBitmap = Deserialize<PdfCachedBitmap>();
            contentSink.AddCachedBitmap(inCachedBitmap);
            return true;
        }

        public bool AddClip(IPageContentSink contentSink)
        {
            var inClip = Deserialize<PdfRegion>();
            contentSink.AddClip(inClip);
            return true;
        }

        /// <summary>
        /// Carries no payload, so the buffer is not read.
        /// </summary>
        public bool SaveGS(IPageContentSink contentSink)
        {
            contentSink.SaveGraphicsState();
            return true;
        }

        public bool RestoreGS(IPageContentSink contentSink)
        {
            contentSink.RestoreGraphicsState();
            return true;
        }

        public bool SubstituteFont(IPageContentSink contentSink)
        {
            var inFont = Deserialize<PdfFont>();
            return contentSink.SubstituteFont(inFont);
        }

        public bool PaintShade(IPageContentSink contentSink)
        {
            var inShade = Deserialize<PdfPatternBitmap>();
            contentSink.PaintShade(inShade);
            return true;
        }

        public bool RefreshColor(IPageContentSink contentSink)
        {
            var inColor = Deserialize<PdfColor>();
            contentSink.RefreshColor(inColor);
            return true;
        }

        public bool PushTransparencyGroup(IPageContentSink contentSink)
        {
            var transpGroup = Deserialize<PdfTransparencyGroup>();
            contentSink.PushTransparencyGroup(transpGroup);
            return true;
        }

        public bool PopTransparencyGroup(IPageContentSink contentSink)
        {
            var finishObject = Deserialize<PdfBlendInfo>();
            contentSink.PopTransparencyGroup(finishObject);
            return true;
        }

        /// <summary>
        /// The payload is a single Int32 id read directly, with no object to build.
        /// </summary>
        public bool RecycleSoftMask(IPageContentSink contentSink)
        {
            var nativeId = NewMessageReader().ReadInt32();
            contentSink.RecycleSoftMask(nativeId);
            return true;
        }
    }
}
