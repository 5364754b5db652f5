/*
 * Renders one image tag for a stored file. The file comes from an explicit FileId, else an
 * assigned IVFileData, else the nearest IFileSource ancestor. Width, height, quality, format,
 * aspect ratio and conversion format live in ViewState, and CreateUrl combines them with the file
 * id into a UrlBuilder URL. Only the child image is rendered, a BorderlessImage whose border width
 * defaults to zero, so no wrapping element is written.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.Classes.Handlers;
using ImageStoreNET.Classes.Util;
using ImageStoreNET.Developer.Core;

namespace ImageStoreNET.Developer.WebControls
{
	public class IVImage : System.Web.UI.WebControls.WebControl, INamingContainer
	{
		private static readonly string IMAGE_ID				= "_ivimageid";
		private static readonly string IMAGE_WIDTH			= "_ivimagewidth";
		private static readonly string IMAGE_HEIGHT			= "_ivimageheight";
		private static readonly string IMAGE_COMPRESSION	= "_ivcompression";
		private static readonly string IMAGE_FORMAT			= "_ivimageformat";
		private static readonly string IMAGE_ASPECT_RATIO	= "_ivimageaspectratio";
		private static readonly string IMAGE_CONVERSIONFORMAT = "_ivimageconversionformat";

		private IVFileData _ivFileData			= null;
		private IVFileData _currentFile			= null;

		[Bindable(true)]
		public int FileId
		{
			// The constructor seeds every ViewState key except ImageFormat, so these casts find
			// values; ImageFormat reads as null until it is set.
			get { return (int)ViewState[IMAGE_ID]; }
			set { ViewState[IMAGE_ID] = value; }
		}

		public IVFileData FileData
		{
			set { _ivFileData = value; }
			get { return _ivFileData; }
		}
		
		[Bindable(true)]
		public int ImageWidth
		{
			set { this.ViewState[IMAGE_WIDTH] = value; }
			get { return (int)ViewState[IMAGE_WIDTH]; }
		}

		[Bindable(true)]
		public int ImageHeight
		{
			set { this.ViewState[IMAGE_HEIGHT] = value; }
			get { return (int)ViewState[IMAGE_HEIGHT]; }
		}

		[Bindable(true)]
		public int CompressionQuality
		{
			get { return (int)ViewState[IMAGE_COMPRESSION]; }
			set { ViewState[IMAGE_COMPRESSION] = value; }
		}

		[Bindable(true)]
		public string ImageFormat
		{
			get { return ViewState[IMAGE_FORMAT] as string; }
			set { ViewState[IMAGE_FORMAT] = value; }
		}

		[Bindable(true)]
		public decimal AspectRatio 
		{
			get { return (decimal) ViewState[IMAGE_ASPECT_RATIO]; }
			set { ViewState[IMAGE_ASPECT_RATIO] = value; }
		}

		[Bindable(true)]
		public int ConversionFormatId
		{
			get { return (int)ViewState[IMAGE_CONVERSIONFORMAT]; }
			set { ViewState[IMAGE_CONVERSIONFORMAT] = value; }
		}

		public IVImage()
		{
			// Set defaults:
			FileId					= -1;
			ImageWidth				= 0;
			ImageHeight				= 0;
			CompressionQuality		= 0;
			AspectRatio				= 0.0m;
			ConversionFormatId		= 0;
		}

		/// <summary>
		/// Source precedence is an explicit FileId first, then the assigned FileData, then the
		/// nearest IFileSource ancestor. LoadFileSource can return null, and then CurrentFile
		/// is null.
		/// </summary>
		private IVFileData CurrentFile
		{
			get
			{
				// The resolved file is cached for the control's lifetime, so setting FileId or
				// FileData after the first access does not change it.
				if (_currentFile == null)
				{
					if (FileId != -1)
						_currentFile = new IVFileData(FileId);
					else if (FileData != null)
						_currentFile = FileData;
					else
					{
						IFileSource source = LoadFileSource();
						_currentFile = source != null ? source.CurrentFile : null;
					}
				}
				
				return _currentFile;
			}
		}

		public override void DataBind()
		{
			// Rebuilds the child image from scratch so that a URL based on freshly bound values
			// replaces the old one; ViewState tracking resumes before the children are bound.
			OnDataBinding(EventArgs.Empty);
			Controls.Clear();
			ClearChildViewState();
			ChildControlsCreated = false;
			CreateChildControls();
			ChildControlsCreated = true;
			TrackViewState();

			for (int i=0; i < this.Controls.Count; i++)
				Controls[i].DataBind();
		}

		protected override void CreateChildControls()
		{
			BorderlessImage image	= new BorderlessImage();
			image.ImageUrl			= CreateUrl();

			image.CopyBaseAttributes(this);
			if (ControlStyleCreated)
				image.ApplyStyle(ControlStyle);

			image.GenerateEmptyAlternateText = true;

			// An explicit alt attribute wins; otherwise the file's AltText is used, and
			// GenerateEmptyAlternateText makes an empty text still render as alt="".
			if (image.Attributes["alt"]==null && CurrentFile != null)
				image.AlternateText = CurrentFile.AltText;
			Controls.Add(image);
		}
		
		protected override void Render(HtmlTextWriter output)
		{
			// Skips the WebControl's own begin and end tags, so only the child image is written.
			base.RenderChildren(output);
		}

		protected class BorderlessImage : Image
		{
			public override Unit BorderWidth
			{
				get
				{
					// Reports 0px instead of an empty unit when no width was set.
					if (base.BorderWidth.IsEmpty)
						return Unit.Pixel(0);
					return base.BorderWidth;
				}
				set
				{
					base.BorderWidth = value;
				}
			}
		}

		private string CreateUrl()
		{
			if (CurrentFile != null)
			{
				UrlBuilder urlBuilder	= UrlBuilder.Create();
				urlBuilder.Id			= CurrentFile.Id;
				urlBuilder.Width		= ImageWidth;
				urlBuilder.Height		= ImageHeight;
				urlBuilder.AspectRatio	= AspectRatio;
				urlBuilder.ConversionFormatId = ConversionFormatId;

				// Only -1 suppresses the quality setting; the constructor default of 0 is passed
				// through.
				if (CompressionQuality != -1)
					urlBuilder.CompressionQuality = CompressionQuality;

				// Images get a conversion format type for an image tag, chosen from ImageFormat;
				// other files get a download scope with no dimension limit instead.
				if ( CurrentFile.IsImage )
					urlBuilder.ConversionFormatType = ConversionFormatTypeFactory.GetConversionFormatType(ImageFormat, ConversionFormatTypes.ImageTag);
				else
					urlBuilder.AddImageScope(ImageScopes.Download | ImageScopes.NoDimensionLimit);
				
				return urlBuilder.ToString();
			}
			else
			{
				// With no file, the image renders with an empty URL.
				return String.Empty;
			}
		}

		private IFileSource LoadFileSource()
		{
			Control parent = Parent;
			// Walks up the parent chain, stops at the Page, and returns the first IFileSource it
			// finds, or null if there is none.
			while (parent != Page && parent != null)
			{
				if (parent is IFileSource)
					return (IFileSource)parent;
				parent = parent.Parent;
			}

			return null;
		}
	}
}
