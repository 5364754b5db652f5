using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf8.Operations
{
	/// <summary>
	///		<para>Provides generic information related to the ProcessingObject event.</para>
	/// </summary>
	[Description("Provides generic information related to the ProcessingObject event."), Category("Settings")]
	internal class ProcessingInfo 
	{
		/// <summary>
		/// Every nullable field stays null until an internal setter or a copy fills it, so null
		/// means the value does not apply to this source.
		/// </summary>
		private ProcessingSourceType	_sourceType;
		private int?					_docNumber;
		private int?					_docCount;
		private int?					_pageNumber;
		private int?					_pageCount;
		private long?					_frameNumber;
		private long?					_frameCount;
		private double?					_frameRate;
		private double?					_x;
		private double?					_y;
		private double?					_width;
		private double?					_height;
		private string					_backgroundColor;
		private bool					_handled;
		private long?					_streamPosition;
		private long?					_streamLength;
		private string					_text;

		/// <summary>
		///		<para>ProcessingInfo constructor.</para>
		/// </summary>
		[Description("ProcessingInfo constructor."), Category("Settings")]
		public ProcessingInfo()
		{
			// Unknown matches no case in the public setters, so on an instance built this way
			// DocNumber, PageNumber, FrameNumber and StreamPosition ignore writes.
			_sourceType = ProcessingSourceType.Unknown;
		}

		internal ProcessingInfo(ProcessingSourceType sourceType)
		{
			_sourceType = sourceType;
		}

		/// <summary>
		/// The copy runs first and the source type is overwritten afterwards, so every other field
		/// keeps the value taken from v.
		/// </summary>
		internal ProcessingInfo(ProcessingSourceType sourceType, ProcessingInfo v) : this(v)
		{
			_sourceType = sourceType;
		}

		/// <summary>
		/// Copies every field one by one; a field added to the class must also be added here and in
		/// CloneForFrame's copy, or clones silently drop it.
		/// </summary>
		internal ProcessingInfo(ProcessingInfo v)
		{
			_sourceType = v._sourceType;
			_docNumber = v._docNumber;
			_docCount = v._docCount;
			_pageNumber = v._pageNumber;
			_pageCount = v._pageCount;
			_frameNumber = v._frameNumber;
			_frameCount = v._frameCount;
			_frameRate = v._frameRate;
			_x = v._x;
			_y = v._y;
			_width = v._width;
			_height = v._height;
			_backgroundColor = v._backgroundColor;
			_handled = v._handled;
			_streamPosition = v._streamPosition;
			_streamLength = v._streamLength;
			_text = v._text;
		}

		/// <summary>
		///		<para>The event type</para>
		/// </summary>
		[Category("Settings"), Description("The event type")]
		public ProcessingSourceType SourceType
		{
			get
			{
				return _sourceType;
			}
		}

		/// <summary>
		///		<para>The current document being processed, null if not applicable.</para>
		/// </summary>
		[Category("Settings"), Description("The current document being processed, null if not applicable.")]
		public int? DocNumber
		{
			set
			{
				// Writes from outside are kept only when the source is a Document; otherwise the
				// value is dropped without error. SetDocNumber bypasses this check.
				if (_sourceType == ProcessingSourceType.Document)
				{
					_docNumber = value;
				}
			}
			get
			{
				return _docNumber;
			}
		}

		internal void SetDocNumber(int? v)
		{
			_docNumber = v;
		}

		/// <summary>
		///		<para>The total number of documents, null if not applicable.</para>
		/// </summary>
		[Category("Settings"), Description("The total number of documents, null if not applicable.")]
		public int? DocCount
		{
			get
			{
				return _docCount;
			}
		}
		internal void SetDocCount(int? v)
		{
			_docCount = v;
		}

		/// <summary>
		///		<para>The current page being processed, null if not applicable.</para>
		/// </summary>
		[Category("Settings"), Description("The current page being processed, null if not applicable.")]
		public int? PageNumber
		{
			set
			{
				// Accepted only for a Page source; any other type leaves the stored number
				// unchanged.
				if (_sourceType == ProcessingSourceType.Page)
				{
					_pageNumber = value;
				}
			}
			get
			{
				return _pageNumber;
			}
		}

		internal void SetPageNumber(int? v)
		{
			_pageNumber = v;
		}

		/// <summary>
		///		<para>The total number of pages, null if not applicable.</para>
		/// </summary>
		[Category("Settings"), Description("The total number of pages, null if not applicable.")]
		public int? PageCount
		{
			get
			{
				return _pageCount;
			}
		}
		internal void SetPageCount(int? v)
		{
			_pageCount = v;
		}

		/// <summary>
		///		<para>The current frame being processed, null if not applicable.</para>
		/// </summary>
		[Category("Settings"), Description("The current frame being processed, null if not applicable.")]
		public long? FrameNumber
		{
			set
			{
				// Accepted only for a MultiFrameImage source; SetFrameNumber and CloneForFrame set
				// it regardless of type.
				if (_sourceType == ProcessingSourceType.MultiFrameImage)
				{
					_frameNumber = value;
				}
			}
			get
			{
				return _frameNumber;
			}
		}

		internal void SetFrameNumber(long? v)
		{
			_frameNumber = v;
		}

		/// <summary>
		///		<para>The total number of frames, null if not applicable.</para>
		/// </summary>
		[Category("Settings"), Description("The total number of frames, null if not applicable.")]
		public long? FrameCount
		{
			get
			{
				return _frameCount;
			}
		}
		internal void SetFrameCount(long? v)
		{
			_frameCount = v;
		}

		/// <summary>
		///		<para>The number of frames per second, null if not applicable.</para>
		/// </summary>
		[Category("Settings"), Description("The number of frames per second, null if not applicable.")]
		public double? FrameRate
		{
			get
			{
				return _frameRate;
			}
		}
		internal void SetFrameRate(double? v)
		{
			_frameRate = v;
		}

		/// <summary>
		///		<para>The object's horizontal location, null if not applicable.</para>
		/// </summary>
		[Category("Settings"), Description("The object's horizontal location, null if not applicable.")]
		public double? X
		{
			get
			{
				return _x;
			}
		}
		internal void SetX(double? v)
		{
			_x = v;
		}

		/// <summary>
		///		<para>The object's vertical location, null if not applicable.</para>
		/// </summary>
		[Category("Settings"), Description("The object's vertical location, null if not applicable.")]
		public double? Y
		{
			get
			{
				return _y;
			}
		}
		internal void SetY(double? v)
		{
			_y = v;
		}

		/// <summary>
		///		<para>The object's width, null if not applicable.</para>
		/// </summary>
		[Category("Settings"), Description("The object's width, null if not applicable.")]
		public double? Width
		{
			get
			{
				return _width;
			}
		}
		internal void SetWidth(double? v)
		{
			_width = v;
		}

		/// <summary>
		///		<para>The object's height, null if not applicable.</para>
		/// </summary>
		[Category("Settings"), Description("The object's height, null if not applicable.")]
		public double? Height
		{
			get
			{
				return _height;
			}
		}
		internal void SetHeight(double? v)
		{
			_height = v;
		}

		/// <summary>
		///		<para>The object's background color, null if not applicable.</para>
		/// </summary>
		[Category("Settings"), Description("The object's background color, null if not applicable.")]
		public XColor BackgroundColor
		{
			get
			{
				if (_backgroundColor == null)
				{
					return null;
				}
				else
				{
					// A new XColor is built from the stored string on every read, so changing the
					// returned object does not change this info.
					return new XColor {String = _backgroundColor};
				}
			}
		}
		internal void SetBackgroundColor(string v)
		{
			_backgroundColor = v;
		}

		/// <summary>
		///		<para>Indicates whether the source has been handled by the event handler.</para>
		/// </summary>
		[Category("Settings"), Description("Indicates whether the source has been handled by the event handler.")]
		public bool Handled
		{
			// Unlike the other public setters, Handled is writable for every source type.
			set
			{
				_handled = value;
			}
			get 
			{
				return _handled;
			}
		}
		internal void SetHandled(bool v)
		{
			_handled = v;
		}

		/// <summary>
		///		<para>The stream position, null if not applicable.</para>
		/// </summary>
		[Category("Settings"), Description("The stream position, null if not applicable.")]
		public long? StreamPosition
		{
			set
			{
				// Position is accepted only for content-stream objects: Text, Path, FormXObject,
				// Shading and Image. Other types keep the previous value.
				if (_sourceType == ProcessingSourceType.Text ||
					_sourceType == ProcessingSourceType.Path ||
					_sourceType == ProcessingSourceType.FormXObject ||
					_sourceType == ProcessingSourceType.Shading ||
					_sourceType == ProcessingSourceType.Image) 
				{
					_streamPosition = value;
				}
			}
			get
			{
				return _streamPosition;
			}
		}
		internal void SetStreamPosition(long? v)
		{
			_streamPosition = v;
		}

		/// <summary>
		///		<para>The stream length, null if not applicable.</para>
		/// </summary>
		[Category("Settings"), Description("The stream length, null if not applicable.")]
		public long? StreamLength
		{
			get
			{
				return _streamLength;
			}
		}
		internal void SetStreamLength(long? v)
		{
			_streamLength = v;
		}

		/// <summary>
		///		<para>The object text, null if not applicable.</para>
		/// </summary>
		[Category("Settings"), Description("The object text, null if not applicable.")]
		public string Text
		{
			get
			{
				return _text;
			}
		}
		internal void SetText(string v)
		{
			_text = v;
		}

		/// <summary>
		/// Keeps all copied fields except source type, frame number, frame count and handled, which
		/// are replaced; a null frame number or count clears it in the clone.
		/// </summary>
		internal ProcessingInfo CloneForFrame(ProcessingSourceType sourceType, long? frameNumber, long? frameCount, bool handled)
		{
			ProcessingInfo	rslt;
			rslt = new ProcessingInfo(this);
			rslt._sourceType = sourceType;
			rslt._frameNumber = frameNumber;
			rslt._frameCount = frameCount;
			rslt._handled = handled;
			return rslt;
		}

	}

}
