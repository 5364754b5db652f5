/*
 * Wraps each page command that a native renderer emits as a message object. For types that carry
 * data, Decode fills that data from a native buffer through a MessageReader, and Do then passes it
 * to an IPageContentSink. Decode must therefore run before Do. Types without data inherit the
 * empty base Decode and only call the sink. Do returns the sink's own result for AddText and
 * SubstituteFont, and returns true in every other type.
 */
using System;

namespace WebAlvetor.ABCpdf7.Internal.Render
{
    /// <summary>
    /// Base for all page commands; each subclass holds at most one data object, which Do forwards
    /// to the sink.
    /// </summary>
    abstract class Message
    {
        /// <summary>
        /// Default for commands whose buffer carries nothing to read; both arguments are ignored.
        /// </summary>
        public virtual void Decode(IntPtr data, int length)
        { }

        /// <summary>
        /// Applies the decoded command to the sink; subclasses decide whether to return the sink's
        /// result or a fixed true.
        /// </summary>
        public abstract bool Do(IPageContentSink contentInterface);

    }

    class StartPageMessage : Message
    {
        /// <summary>
        /// Created with the message, so Do still passes a matrix object if Decode is never called.
        /// </summary>
        private PdfMatrix _pageMatrix = new PdfMatrix();

        public override void Decode(IntPtr data, int length)
        {
			// The matrix reads itself from the buffer in the order the reader supplies the values.
			_pageMatrix.Deserialize( new MessageReader( data, length));
        }

        public override bool Do(IPageContentSink contentInterface)
        {
            contentInterface.StartPage(_pageMatrix);
            return true;
        }
    }

    class EndPageMessage : Message
    {

        public override bool Do(IPageContentSink contentInterface)
        {
            contentInterface.EndPage();
            return true;
        }
    }

    class AddTextMessage : Message
    {
        private PdfText _text = new PdfText();

        public override void Decode(IntPtr data, int length)
        {
            _text.Deserialize(new MessageReader(data, length));
        }

        public override bool Do(IPageContentSink contentInterface)
        {
	        // Unlike most commands, the sink's own result for the text is passed back to the
	        // caller.
	        return contentInterface.AddText(_text);
        }
    }

    class AddPathMessage : Message
    {
        private PdfPath _path = new PdfPath();

        public override void Decode(IntPtr data, int length)
        {
            _path.Deserialize(new MessageReader(data, length));
        }

        public override bool Do(IPageContentSink contentInterface)
        {
	        contentInterface.AddPath(_path);
	        return true;
        }
    }

    class AddBitmapMessage : Message
    {
        private PdfBitmap _bitmap = new PdfBitmap();

        public override void Decode(IntPtr data, int length)
        {
            _bitmap.Deserialize(new MessageReader(data, length));
        }

        public override bool Do(IPageContentSink contentInterface)
        {
	        contentInterface.AddBitmap(_bitmap);
	        return true;
        }

    }

    class AddCachedBitmapMessage : Message
    {
        private PdfCachedBitmap _bitmap = new PdfCachedBitmap();

        public override void Decode(IntPtr data, int length)
        {
            _bitmap.Deserialize(new MessageReader(data, length));
        }

        public override bool Do(IPageContentSink contentInterface)
        {
	        contentInterface.AddCachedBitmap(_bitmap);
	        return true;
        }
    }

    class AddClipMessage : Message
    {
        /// <summary>
        /// The clip region is deserialized here and applied by the sink in Do.
        /// </summary>
        PdfRegion _region = new PdfRegion();

        public override void Decode(IntPtr data, int length)
        {
            _region.Deserialize(new MessageReader(data, length));
        }

        public override bool Do(IPageContentSink contentInterface)
        {
	        contentInterface.AddClip(_region);
	        return true;
        }
    }

	class SaveGSMessage : Message
	{
		public override bool Do(IPageContentSink contentInterface)
		{
			contentInterface.SaveGraphicsState();
			return true;
		}

	}

	class RestoreGSMessage : Message
	{
		public override bool Do(IPageContentSink contentInterface)
		{
			contentInterface.RestoreGraphicsState();
			return true;
		}

	}

	class SubstituteFontMessage : Message
	{
		PdfFont _font = new PdfFont();
		
		public override void Decode(IntPtr data, int length)
		{
			_font.Deserialize( new MessageReader( data , length) );
		}

		public override bool Do(IPageContentSink contentInterface)
		{
			// As with AddText, the sink's result is returned rather than a fixed true.
			return contentInterface.SubstituteFont( _font );
		}
	}

    class PaintShadeMessage : Message
    {
        private PdfPatternBitmap _pattern = new PdfPatternBitmap();

        public override void Decode(IntPtr data, int length)
        {
            _pattern.Deserialize(new MessageReader(data, length));
        }

        public override bool Do(IPageContentSink contentInterface)
        {
	        contentInterface.PaintShade(_pattern);
	        return true;
        }
    }

    class RefreshColorMessage : Message
    {
        private PdfColor _color = new PdfColor();

        public override void Decode(IntPtr data, int length)
        {
            _color.Deserialize(new MessageReader(data, length));
        }

        public override bool Do(IPageContentSink contentInterface)
        {
	        contentInterface.RefreshColor(_color);
	        return true;
        }
    }

	class PushTransparencyGroupMessage : Message
	{
		PdfTransparencyGroup _transparencyGroup = new PdfTransparencyGroup();

		public override void Decode(IntPtr data, int length)
		{
			_transparencyGroup.Deserialize( new MessageReader( data , length) );
		}

		public override bool Do(IPageContentSink contentInterface)
		{
			contentInterface.PushTransparencyGroup(_transparencyGroup);
			return true;
		}
	}

	class PopTransparencyGroupMessage : Message
	{
		/// <summary>
		/// The blend data for the popped group arrives with the pop command, not with the push.
		/// </summary>
		PdfBlendInfo _blendInfo = new PdfBlendInfo();

		public override void Decode(IntPtr data, int length)
		{
			_blendInfo.Deserialize( new MessageReader( data , length ) );
		}

		public override bool Do(IPageContentSink contentInterface)
		{
			contentInterface.PopTransparencyGroup( _blendInfo );
			return true;
		}


	}

	class RecycleSoftMaskMessage : Message
	{
		/// <summary>
		/// The only data in this message is an identifier read straight from the buffer rather than
		/// a data object.
		/// </summary>
		int _softMaskId;

		public override void Decode(IntPtr data, int length)
		{
			MessageReader reader = new MessageReader( data , length );
			// Reads a single Int32 from the start of the buffer; any further bytes up to length
			// are not read.
			_softMaskId = reader.ReadInt32();
		}

		public override bool Do(IPageContentSink contentInterface)
		{
			contentInterface.RecycleSoftMask( _softMaskId );
			return true;
		}
	}
}
