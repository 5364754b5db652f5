using System.ComponentModel;
using System.Diagnostics;

	/// <summary>
	/// Extracts information about the content currently being
	/// processed. Event handlers can modify some of these values 
	/// (documented below) to control future processing. 
	/// </summary>
	[Category("Settings")]
	internal sealed partial class ProcessingInfo : ISettingsStore2
	{
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		private OperationSource eventType;
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		private int? documentIndex;
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		private int? documentCount;
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		private int? pageIndex;
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		private int? pageCount;
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		private long? frameIndex;
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		private long? frameCount;
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		private double? framesPerSecond;
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		private double? locationX;
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		private double? locationY;
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		private double? width;
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		private double? height;
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		private string backgroundColor;
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		private bool handled;
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		private long? streamPosition;
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		private long? streamLength;
		[ DebuggerBrowsable(DebuggerBrowsableState.Never) ]
		private string objectText;

		#region Constructors
		/// <summary>
		/// ProcessingInfo constructor.
		/// </summary>
		[ Category("Settings"), Description("ProcessingInfo constructor.") ]
		public ProcessingInfo()
		{ eventType = OperationSource.Unknown; }

		/// <summary>
		/// initial event value
		/// </summary>
		internal ProcessingInfo( OperationSource source )
		{ eventType = source; }
		
		/// <summary>
		/// copies and modifies the event type (keeps everything else)
		/// </summary>
		internal ProcessingInfo( OperationSource source, ProcessingInfo other ) : this( other )
		{ eventType = source; }

		/// <summary>
		/// copy constructor
		/// </summary>
		internal ProcessingInfo( ProcessingInfo other )
		{
			eventType = other.eventType;
			// document
			documentIndex = other.documentIndex;
			documentCount = other.documentCount;
			// page
			pageIndex = other.pageIndex;
			pageCount = other.pageCount;
			// multiframe
			frameIndex = other.frameIndex;
			frameCount = other.frameCount;
			framesPerSecond = other.framesPerSecond;
			// position
			locationX = other.locationX;
			locationY = other.locationY;
			width = other.width;
			height = other.height;
			// background color
			backgroundColor = other.backgroundColor;
			// misc
			handled = other.handled;
			// stream
			streamPosition = other.streamPosition;
			streamLength = other.streamLength;
			// text
			objectText = other.objectText;
		}

		#endregion Constructors
		#pragma warning restore 1591 // xml comments

		// document
		/// <summary>
		/// The event type
		/// </summary>
		[ Category("Settings"), Description("The event type") ]
		public OperationSource EventType
		{ get { return eventType; } }

		/// <summary>
		/// The current document being processed, null if not applicable.
		/// </summary>
		[ Category("Settings"), Description("The current document being processed, null if not applicable.") ]
		public int? DocumentIndex
		{ 
			get { return documentIndex; } 
			// Assignments are silently ignored unless this is a document event.
			set { if (eventType==OperationSource.Document) documentIndex=value; }
		}
		internal void SetDocumentIndex( int? value ){ documentIndex = value; }
			
		/// <summary>
		/// The total number of documents, null if not applicable.
		/// </summary>
		[ Category("Settings"), Description("The total number of documents, null if not applicable.") ]
		public int? DocumentCount
		{ get { return documentCount; } }
		internal void SetDocumentCount( int? value ){ documentCount = value; }

		// page
		/// <summary>
		/// The current page being processed, null if not applicable.
		/// </summary>
		[ Category("Settings"), Description("The current page being processed, null if not applicable.") ]
		public int? PageIndex
		{ 
			get { return pageIndex; }
			// Ignored unless this is a page event.
			set { if (eventType==OperationSource.Page) pageIndex=value; }
		}
		internal void SetPageIndex( int? value ){ pageIndex = value; }
			
		/// <summary>
		/// The total number of pages, null if not applicable.
		/// </summary>
		[ Category("Settings"), Description("The total number of pages, null if not applicable.") ]
		public int? PageCount
		{ get { return pageCount; } }
		internal void SetPageCount( int? value ){ pageCount = value; }

		// multiframe
		/// <summary>
		/// The current frame being processed, null if not applicable.
		/// </summary>
		[ Category("Settings"), Description("The current frame being processed, null if not applicable.") ]
		public long? FrameIndex
		{ 
			get { return frameIndex; }
			// Ignored unless this is a multi-frame image event.
			set { if (eventType==OperationSource.MultiFrameImage) frameIndex=value; }
		}
		internal void SetFrameIndex( long? value ){ frameIndex = value; }
			
		/// <summary>
		/// The total number of frames, null if not applicable.
		/// </summary>
		[ Category("Settings"), Description("The total number of frames, null if not applicable.") ]
		public long? FrameCount
		{ get { return frameCount; } }
		internal void SetFrameCount( long? value ){ frameCount = value; }

		/// <summary>
		/// The number of frames per second, null if not applicable.
		/// </summary>
		[ Category("Settings"), Description("The number of frames per second, null if not applicable.") ]
		public double? FramesPerSecond
		{ get { return framesPerSecond; } }
		internal void SetFramesPerSecond( double? value ){ framesPerSecond = value; }

		// position

		/// <summary>
		/// The object's horizontal location, null if not applicable.
		/// </summary>
		[ Category("Settings"), Description("The object's horizontal location, null if not applicable.") ]
		public double? LocationX
		{ get { return locationX; } }
		internal void SetLocationX( double? value ){ locationX = value; }

		/// <summary>
		/// The object's vertical location, null if not applicable.
		/// </summary>
		[ Category("Settings"), Description("The object's vertical location, null if not applicable.") ]
		public double? LocationY
		{ get { return locationY; } }
		internal void SetLocationY( double? value ){ locationY = value; }
	
		/// <summary>
		/// The object's width, null if not applicable.
		/// </summary>
		[ Category("Settings"), Description("The object's width, null if not applicable.") ]
		public double? Width
		{ get { return width; } }
		internal void SetWidth( double? value ){ width = value; }

		/// <summary>
		/// The object's height, null if not applicable.
		/// </summary>
		[ Category("Settings"), Description("The object's height, null if not applicable.") ]
		public double? Height
		{ get { return height; } }
		internal void SetHeight( double? value ){ height = value; }

		// background color
		/// <summary>
		/// The object's background color, null if not applicable.
		/// </summary>
		[ Category("Settings"), Description("The object's background color, null if not applicable.") ]
		public PdfColor BackgroundColor
		{ 
			// A new colour object is built on each read, so changing it does not change this
			// instance.
			get {
				if (backgroundColor==null) return null;
				return new PdfColor(){ ColorString = backgroundColor }; 
			} 
		}
		internal void SetBackgroundColor( string value ){ backgroundColor = value; }
			
		// misc
		/// <summary>
		/// Indicates whether the source has been handled by the event handler. 
		/// </summary>
		[ Category("Settings"), Description("Indicates whether the source has been handled by the event handler.") ]
		public bool Handled
		{
			// Always settable, unlike the index setters. Handlers use it to mark the source as
			// handled.
			get { return handled; }
			set { handled = value; }
		}
		internal void SetHandled( bool value ){ handled = value; }

		// stream
		/// <summary>
		/// The stream position, null if not applicable.
		/// </summary>
		[ Category("Settings"), Description("The stream position, null if not applicable.") ]
		public long? StreamPosition
		{ 
			get { return streamPosition; }
			// Writable only for content-stream events: text, path, form XObject, shading and
			// image. Other events ignore the assignment.
			set { if (eventType==OperationSource.Text || eventType==OperationSource.Path || eventType==OperationSource.FormXObject || eventType==OperationSource.Shading || eventType==OperationSource.Image) streamPosition=value; }
		}
		internal void SetStreamPosition( long? value ){ streamPosition = value; }

		/// <summary>
		/// The stream length, null if not applicable.
		/// </summary>
		[ Category("Settings"), Description("The stream length, null if not applicable.") ]
		public long? StreamLength
		{ get { return streamLength; } }
		internal void SetStreamLength( long? value ){ streamLength = value; }
			
		// text
		/// <summary>
		/// The object text, null if not applicable.
		/// </summary>
		[ Category("Settings"), Description("The object text, null if not applicable.") ]
		public string ObjectText
		{ get { return objectText; } }
		internal void SetObjectText( string value ){ objectText = value; }

		/// <summary>
		/// Copies every field, then overrides the event type, frame index, frame count and handled
		/// flag. Other values carry over unchanged.
		/// </summary>
		internal ProcessingInfo CloneForEvent( OperationSource source, long? index, long? count, bool isHandled )
		{
			return new ProcessingInfo(this){eventType=source,frameIndex=index,frameCount=count,handled=isHandled};
		}

		#pragma warning disable 1591	// xml comments
		/// <summary>
		/// A direct cast, so the two enums must keep matching numeric values.
		/// </summary>
		EventKindCode ISettingsStore2.GetAccessor(){ return (EventKindCode)eventType; }
		/// <summary>
		/// These explicit members write the fields directly and skip the event-type checks that the
		/// public setters apply.
		/// </summary>
		void ISettingsStore2.SetMinimumSize(int? value){ pageIndex=value; }
		void ISettingsStore2.SetPageCount(int? value){ pageCount=value; }
		void ISettingsStore2.SetPadding(int? value){ documentIndex=value; }
		void ISettingsStore2.SetSpacing(int? value){ documentCount=value; }
		void ISettingsStore2.SetScale(double? value){ width=value; }
		void ISettingsStore2.SetOpacity(double? value){ height=value; }
		void ISettingsStore2.SetVisible(bool value){ handled=value; }
		void ISettingsStore2.SetTimeout(long? value){ streamPosition=value; }
		void ISettingsStore2.SetInterval(long? value){ streamLength=value; }
		void ISettingsStore2.SetLabel(string value){ objectText=value; }
		#pragma warning restore 1591 // xml comments
	}
