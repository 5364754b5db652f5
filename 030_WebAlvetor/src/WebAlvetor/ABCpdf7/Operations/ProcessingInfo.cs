using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf7.Operations
{
	/// <summary>Provides generic information related to the ProcessingObject event.</summary>
	[Description("Provides generic information related to the ProcessingObject event.")]
	[Category("Settings")]
	class ProcessingInfo
	{
		/// <summary>Initializes a new instance of the ProcessingInfo class.</summary>
		[Description("ProcessingInfo constructor.")]
		[Category("Settings")]
		public ProcessingInfo()
		{
			// A public instance has type Unknown, so every source-gated setter below ignores
			// assignments on it.
			_sourceType = ProcessingSourceType.Unknown;
		}

		internal ProcessingInfo( ProcessingSourceType sourceType )
		{
			_sourceType = sourceType;
		}

		/// <summary>
		/// Copies every field from v, then replaces only the source type.
		/// </summary>
		internal ProcessingInfo( ProcessingSourceType sourceType, ProcessingInfo v ) : this( v )
		{
			_sourceType = sourceType;
		}

		internal ProcessingInfo( ProcessingInfo v )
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

		private ProcessingSourceType _sourceType;

		/// <summary>Gets the event type.</summary>
		[Description("The event type")]
		[Category("Settings")]
		public ProcessingSourceType SourceType
		{
			get
			{
				return _sourceType;
			}
		}

		private int? _docNumber;

		/// <summary>Gets the current document being processed, null if not applicable.</summary>
		[Description("The current document being processed, null if not applicable.")]
		[Category("Settings")]
		public int? DocNumber
		{
			get
			{
				return _docNumber;
			}
			set
			{
				// Handlers may change DocNumber only for Document events; for other source types
				// the assignment is silently dropped.
				if ( _sourceType == ProcessingSourceType.Document )
					_docNumber = value;
			}
		}

		/// <summary>
		/// Internal setters bypass the source-type gate so the callback can fill in any field the
		/// native side reports.
		/// </summary>
		internal void SetDocNumber( int? v )
		{
			_docNumber = v;
		}

		private int? _docCount;

		/// <summary>Gets the total number of documents, null if not applicable.</summary>
		[Description("The total number of documents, null if not applicable.")]
		[Category("Settings")]
		public int? DocCount
		{
			get
			{
				return _docCount;
			}
		}

		internal void SetDocCount( int? v )
		{
			_docCount = v;
		}

		private int? _pageNumber;

		/// <summary>Gets the current page being processed, null if not applicable.</summary>
		[Description("The current page being processed, null if not applicable.")]
		[Category("Settings")]
		public int? PageNumber
		{
			get
			{
				return _pageNumber;
			}
			set
			{
				// PageNumber is writable by handlers only for Page events; other types ignore the
				// set.
				if ( _sourceType == ProcessingSourceType.Page )
					_pageNumber = value;
			}
		}

		internal void SetPageNumber( int? v )
		{
			_pageNumber = v;
		}

		private int? _pageCount;

		/// <summary>Gets the total number of pages, null if not applicable.</summary>
		[Description("The total number of pages, null if not applicable.")]
		[Category("Settings")]
		public int? PageCount
		{
			get
			{
				return _pageCount;
			}
		}

		internal void SetPageCount( int? v )
		{
			_pageCount = v;
		}

		private long? _frameNumber;

		/// <summary>Gets the current frame being processed, null if not applicable.</summary>
		[Description("The current frame being processed, null if not applicable.")]
		[Category("Settings")]
		public long? FrameNumber
		{
			get
			{
				return _frameNumber;
			}
			set
			{
				// FrameNumber is writable only for MultiFrameImage events.
				if ( _sourceType == ProcessingSourceType.MultiFrameImage )
					_frameNumber = value;
			}
		}

		internal void SetFrameNumber( long? v )
		{
			_frameNumber = v;
		}

		private long? _frameCount;

		/// <summary>Gets the total number of frames, null if not applicable.</summary>
		[Description("The total number of frames, null if not applicable.")]
		[Category("Settings")]
		public long? FrameCount
		{
			get
			{
				return _frameCount;
			}
		}

		internal void SetFrameCount( long? v )
		{
			_frameCount = v;
		}

		private double? _frameRate;

		/// <summary>Gets the number of frames per second, null if not applicable.</summary>
		[Description("The number of frames per second, null if not applicable.")]
		[Category("Settings")]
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

		private double? _x;

		/// <summary>Gets the object's horizontal location, null if not applicable.</summary>
		[Description("The object's horizontal location, null if not applicable.")]
		[Category("Settings")]
		public double? X
		{
			get
			{
				return _x;
			}
		}

		internal void SetX( double? v )
		{
			_x = v;
		}

		private double? _y;

		/// <summary>Gets the object's vertical location, null if not applicable.</summary>
		[Description("The object's vertical location, null if not applicable.")]
		[Category("Settings")]
		public double? Y
		{
			get
			{
				return _y;
			}
		}

		internal void SetY( double? v )
		{
			_y = v;
		}

		private double? _width;

		/// <summary>Gets the object's width, null if not applicable.</summary>
		[Description("The object's width, null if not applicable.")]
		[Category("Settings")]
		public double? Width
		{
			get
			{
				return _width;
			}
		}

		internal void SetWidth( double? v )
		{
			_width = v;
		}

		private double? _height;

		/// <summary>Gets the object's height, null if not applicable.</summary>
		[Description("The object's height, null if not applicable.")]
		[Category("Settings")]
		public double? Height
		{
			get
			{
				return _height;
			}
		}

		internal void SetHeight( double? v )
		{
			_height = v;
		}

		private string _backgroundColor;

		/// <summary>Gets the object's background color, null if not applicable.</summary>
		[Description("The object's background color, null if not applicable.")]
		[Category("Settings")]
		public XColor BackgroundColor
		{
			get
			{
				// A null stored string means no background color, so the getter returns null
				// instead of a default color.
				if ( _backgroundColor == null )
					return null;
				// A new XColor is built on each read, so changing the returned color does not
				// change this info.
				return new XColor { String = _backgroundColor };
			}
		}

		internal void SetBackgroundColor( string v )
		{
			_backgroundColor = v;
		}

		private bool _handled;

		/// <summary>Gets or sets that the source has been handled by the event handler. Handled sources will be skipped by subsequent operations.</summary>
		[Description("Indicates whether the source has been handled by the event handler.")]
		[Category("Settings")]
		public bool Handled
		{
			// Handled is writable for every source type, unlike the gated properties, and is
			// always sent back to the native side.
			get
			{
				return _handled;
			}
			set
			{
				_handled = value;
			}
		}

		internal void SetHandled( bool v )
		{
			_handled = v;
		}

		private long? _streamPosition;

		/// <summary>Gets or sets the stream position, null if not applicable.</summary>
		[Description("The stream position, null if not applicable.")]
		[Category("Settings")]
		public long? StreamPosition
		{
			get
			{
				return _streamPosition;
			}
			set
			{
				// Only content-stream sources (text, path, form XObject, shading, image) accept a
				// handler-supplied stream position.
				if ( _sourceType == ProcessingSourceType.Text ||
					_sourceType == ProcessingSourceType.Path ||
					_sourceType == ProcessingSourceType.FormXObject ||
					_sourceType == ProcessingSourceType.Shading ||
					_sourceType == ProcessingSourceType.Image )
					_streamPosition = value;
			}
		}

		internal void SetStreamPosition( long? v )
		{
			_streamPosition = v;
		}

		private long? _streamLength;

		/// <summary>Gets the stream length, null if not applicable.</summary>
		[Description("The stream length, null if not applicable.")]
		[Category("Settings")]
		public long? StreamLength
		{
			get
			{
				return _streamLength;
			}
		}

		internal void SetStreamLength( long? v )
		{
			_streamLength = v;
		}

		private string _text;

		/// <summary>Gets the object text, null if not applicable.</summary>
		[Description("The object text, null if not applicable.")]
		[Category("Settings")]
		public string Text
		{
			get
			{
				return _text;
			}
		}

		internal void SetText( string v )
		{
			_text = v;
		}

		internal ProcessingInfo CloneForFrame( ProcessingSourceType sourceType, long? frameNumber, long? frameCount, bool handled )
		{
			// Creates a copy for a single frame that overrides source type, frame position and
			// Handled while keeping all other fields.
			return new ProcessingInfo( this ) { _sourceType = sourceType, _frameNumber = frameNumber, _frameCount = frameCount, _handled = handled };
		}
	}

	/// <summary>Provides data related to an Operation about to be performed on an IndirectObject.</summary>
	[Description("Provides data related to an Operation about to be performed on an IndirectObject.")]
	[Category("Settings")]
	class ProcessingObjectEventArgs : System.ComponentModel.CancelEventArgs
	{
		/// <summary>Initializes a new instance of the ProcessingObjectEventArgs class.</summary>
		[Description("ProcessingObjectEventArgs constructor.")]
		[Category("Settings")]
		public ProcessingObjectEventArgs( WebAlvetor.ABCpdf7.Objects.IndirectObject obj ) : this( obj, null )
		{
		}

		/// <summary>Initializes a new instance of the ProcessingObjectEventArgs class.</summary>
		[Description("ProcessingObjectEventArgs constructor.")]
		[Category("Settings")]
		public ProcessingObjectEventArgs( WebAlvetor.ABCpdf7.Objects.IndirectObject obj, ProcessingInfo info )
		{
			// info may be null when built through the single-argument constructor.
			_obj = obj;
			_info = info;
		}

		private WebAlvetor.ABCpdf7.Objects.IndirectObject _obj;

		/// <summary>Gets the IndirectObject to be processed.</summary>
		[Description("Gets the IndirectObject to be processed.")]
		[Category("Settings")]
		public WebAlvetor.ABCpdf7.Objects.IndirectObject Object
		{
			get
			{
				return _obj;
			}
		}

		private object _tag;

		/// <summary>Gets or sets an object which can be used to save data about the event.</summary>
		[Description("Gets or sets an object which can be used to save data about the event.")]
		[Category("Settings")]
		public object Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}

		private ProcessingInfo _info;

		/// <summary>Gets the info relative to the operation.</summary>
		[Description("Gets the info relative to the operation.")]
		[Category("Settings")]
		public ProcessingInfo Info
		{
			get
			{
				return _info;
			}
		}
	}

	/// <summary>Provides data related to an Operation which has just been performed on an IndirectObject.</summary>
	[Description("Provides data related to an Operation which has just been performed on an IndirectObject.")]
	[Category("Settings")]
	class ProcessedObjectEventArgs : System.EventArgs
	{
		/// <summary>Initializes a new instance of the ProcessedObjectEventArgs class.</summary>
		[Description("ProcessedObjectEventArgs constructor.")]
		[Category("Settings")]
		public ProcessedObjectEventArgs( WebAlvetor.ABCpdf7.Objects.IndirectObject obj, bool successful )
		{
			_obj = obj;
			// The tag starts null; the callback copies it over from the matching ProcessingObject
			// event.
			_tag = null;
			_successful = successful;
		}

		private WebAlvetor.ABCpdf7.Objects.IndirectObject _obj;

		/// <summary>Gets the IndirectObject which has just been processed.</summary>
		[Description("Gets the IndirectObject which has just been processed.")]
		[Category("Settings")]
		public WebAlvetor.ABCpdf7.Objects.IndirectObject Object
		{
			get
			{
				return _obj;
			}
		}

		private object _tag;

		/// <summary>Gets or sets an object which can be used to save data about the event.</summary>
		[Description("Gets or sets an object which can be used to save data about the event.")]
		[Category("Settings")]
		public object Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}

		private bool _successful;

		/// <summary>Gets a value indicating whether the processing was successful.</summary>
		[Description("Gets a value indicating whether the processing was successful.")]
		[Category("Settings")]
		public bool Successful
		{
			get
			{
				return _successful;
			}
		}
	}
}
