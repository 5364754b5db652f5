/*
 * An edit and display control for an image property whose string value packs an image URL, an
 * original image id and alt text, separated by '~'. In edit mode it builds a hidden field holding
 * that string, a preview, an alt text box and select and clear buttons. It then starts a
 * client-side script object wired to their client ids, and ApplyEditChanges stores the hidden
 * field back into the property. In any other mode it parses the URL, applies attributes from the
 * attribute source control and writes a self-closing img tag.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using log4net;
using EPiServer.Core;
using EPiServer.PlugIn;
using EPiServer.Editor;
using EPiServer.Editor.EventArgs;
using EPiServer.Web.PropertyControls;
using Meridium;
using Meridium.Web;
using Meridium.Web.HTMLElements;


using ImageStoreNET.Classes;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.Classes.Handlers;
using ImageStoreNET.Classes.Util;


namespace ImageStoreNET
{
	public class ImageTypeControl : PropertyStringControl
	{
		private class IVImageData
		{
			private string _imageUrl = string.Empty;
			private string _altText = string.Empty;

			/// <summary>
			/// Parses "url~id~alt"; for example "a.jpg~12~Sunset" gives URL a.jpg, id 12 and alt
			/// Sunset. An empty first part leaves URL null, id 0 and alt empty even if later parts
			/// exist, and the id is converted with a default of 0.
			/// </summary>
			public IVImageData(string data)
			{
				string[] dataElements = data.Split('~');
				_imageUrl = null;
				_altText = string.Empty;
				this.OriginalImageId = 0;
				if (dataElements[0].Length > 0)
				{
					_imageUrl = dataElements[0];
					if (dataElements.Length > 1)
					{
						this.OriginalImageId = Meridium.StringUtil.ToInt(dataElements[1], 0);
					}
					if (dataElements.Length > 2)
					{
						_altText = dataElements[2];
					}
				}
			}

			public string ImageUrl
			{
				get { return _imageUrl; }
				set { _imageUrl = value; }
			}

			public string AltText
			{
				get { return _altText; }
				set { _altText = value; }
			}

			public int OriginalImageId { get; set; }
		}

		//control labels
		private HtmlInputButton bu_selectImage;
		private HtmlInputButton bu_clearSelection;

		//controls
		private TextBox hi_propertyData;
		private HtmlImage previewImage;
		private TextBox tb_altText;
		//constants
		private static readonly log4net.ILog Log = log4net.LogManager.GetLogger( typeof( ImageTypeControl ) );
		private QuasaRoImagePropertyUtil _propertyUtil;

		public static string CID = "QuasaRoNet_ImageType";

		/// <summary>
		/// Created on first use from the property name and the current page's link URL, then
		/// reused.
		/// </summary>
		private QuasaRoImagePropertyUtil PropertyUtil
		{
			get
			{
				if (_propertyUtil == null)
					_propertyUtil = new QuasaRoImagePropertyUtil(base.Name, base.CurrentPage.LinkURL);
				return _propertyUtil;
			}
		}

		private string _cropRatio = null;

		/// <summary>
		/// Contains the found cropratio for the page
		/// </summary>
		public virtual string CropRatio
		{
			get
			{
				// Reads the page property named after this property plus "___CropRatio"; a missing
				// page or value yields an empty string, and an exception while reading falls
				// through to the cached field.
				if (_cropRatio == null)
				{
					try
					{
						if (CurrentPage == null || CurrentPage[this.PropertyData.Name + "___CropRatio"] == null)
							return string.Empty;

						if( Log.IsDebugEnabled )
							Log.Debug( "CurrentPage[" + this.PropertyData.Name + "___CropRatio] = " + CurrentPage[this.PropertyData.Name + "___CropRatio"] );

						return (string)CurrentPage[this.PropertyData.Name + "___CropRatio"];
					}
					catch {}
				}
				return _cropRatio;
			}
		}

		private string _currentUICultureName = null;

		/// <summary>
		/// Returns the UI culture language of the current user
		/// </summary>
		public virtual string CurrentUICultureName
		{
			get
			{
				// Only a non-empty result is cached, so an empty language is looked up again on
				// the next call.
				if (string.IsNullOrEmpty(_currentUICultureName))
					_currentUICultureName = DataFactory.Instance.ISecurity.GetCurrentUserLanguage();
				return _currentUICultureName;
			}
		}
		public override void ApplyEditChanges()
		{
			// Only the hidden field is read; the alt text box is not consulted here, so the stored
			// alt is whatever that field's packed string carries.
			IVImageData ivImageData = new IVImageData(hi_propertyData.Text);
			if( Log.IsDebugEnabled )
				Log.Debug( "URL=" + ivImageData.ImageUrl + ", ID=" + ivImageData.OriginalImageId + ", ALT=" + ivImageData.AltText + ", hi_propertyData.Text=" + hi_propertyData.Text );

			// An empty URL, or the literal NULL in any letter case, clears the property; otherwise
			// the whole packed string, id and alt included, is stored.
			if (string.IsNullOrEmpty(ivImageData.ImageUrl) || ivImageData.ImageUrl.ToUpper().Equals("NULL"))
				SetValue(string.Empty);
			else
				SetValue(hi_propertyData.Text);
		}

		private static HtmlImage GetPreviewImage(string name, IVImageData data)
		{
			HtmlImage image = new HtmlImage();
			image.ID = "img_" + name;
			image.Border = 0;
			image.Alt = "";

			// A null URL shows the placeholder no-image picture.
			if (data.ImageUrl == null)
				image.Src = DataFactory.NoImageUrl;
			else
			{
				UrlBuilder urlBuilder = UrlBuilder.ParseUrl(data.ImageUrl);
				if (urlBuilder != null)
				{
					// Adds the image-type scope with no dimension limit; this also rewrites
					// data.ImageUrl for the caller.
					urlBuilder.AddImageScope(ImageScopes.ImageType | ImageScopes.NoDimensionLimit);
					data.ImageUrl = urlBuilder.ToString();
				}
				image.Src = data.ImageUrl;
				// Only images with an original id get the translated info text as their alt.
				if (data.OriginalImageId > 0)
                {
					image.Alt = TranslateClass.Translate("/ImageStoreEPi/Edit/InfoText");
                }
			}

			image.Style.Add("cursor", "hand");

			return image;
		}

		private static bool ImageExists(IVImageData data)
		{
			DataObject dataObject;
			// The image counts as existing when a data object is found for its original id.
			DataFactory.Instance.GetDataObject(data.OriginalImageId, out dataObject);

			return dataObject != null;
		}
		
		private bool IsEditedImage(string url)
		{
			if (string.IsNullOrEmpty(url))
				return false;

			string filePath;
			UrlBuilder urlBuilder = UrlBuilder.ParseUrl(url);
			if (urlBuilder == null)
				return false;
			ConversionFormat conversionFormat = DataFactory.Instance.AllConversionFormats.GetConversionFormatByConversionFormatId(urlBuilder.ConversionFormatId);

			// Non-original conversion formats keep edited files in a per-format folder, so format
			// 3 and file a.jpg give EditedConversionFormatImageFolder/3/a.jpg; otherwise the
			// Edited subfolder of the image folder is checked.
			if (urlBuilder.ConversionFormatId > 0 && !DataFactory.Instance.IsOriginalConversionFormat(conversionFormat))
				filePath = DataFactory.Instance.EditedConversionFormatImageFolder + "/" + urlBuilder.ConversionFormatId + "/" + urlBuilder.Filename;
			else
			{
				DirectoryInfo directoryInfo = new DirectoryInfo(DataFactory.Instance.ImageFolder.FullName + "/Edited");
				filePath = directoryInfo + "/" + urlBuilder.Filename;
			}
			return System.IO.File.Exists(filePath);
		}

		protected override void CreateChildControls()
		{
			IVImageData ivImageData = new IVImageData(this.ToString());
			switch (RenderType)
			{
				case EPiServer.Core.RenderType.Edit:
					EPiServer.PageBase p = (EPiServer.PageBase)Parent.Page;
					this.hi_propertyData = new TextBox();
					hi_propertyData.Style.Add("display", "none");
					hi_propertyData.ID = PropertyData.Name;
					hi_propertyData.Text = this.ToString();
					// When the image exists neither as a data object nor as an edited file, the
					// editor starts empty, and a property that is not required also has its value
					// cleared.
					if (!ImageExists(ivImageData) && !IsEditedImage(ivImageData.ImageUrl))
					{
						ivImageData.AltText = null;
						ivImageData.ImageUrl = null;
						ivImageData.OriginalImageId = 0;
						hi_propertyData.Text = null;

						if (!IsRequired)
							this.PropertyData.Value = "";
					}
					// Each control is added to the tree before its ClientID is read for the script
					// below, so the ids carry the naming container prefix.
					this.Controls.Add(hi_propertyData);

					this.Controls.Add(new LiteralControl(@"
<table width='500' cellpadding='3'>
	<tr>
		<td rowspan='2' width='"+DataFactory.Instance.SmallThumbnailFormat.Width+@"'>"));
					this.previewImage = GetPreviewImage(PropertyData.Name, ivImageData);
					this.Controls.Add(this.previewImage);
					this.Controls.Add(new LiteralControl(@"
		</td>
		<td width='1' valign='bottom'>
			<b><nobr>"+TranslateClass.Translate("/ImageStoreEPi/Edit/ImageDesc")+@"&nbsp;&nbsp;</nobr></b>
		</td>
		<td valign='bottom'>"));
					this.tb_altText = new TextBox();
					this.tb_altText.ID = "tb_altText";
					this.tb_altText.Text = ivImageData.AltText;
					this.tb_altText.Attributes.Add("size","50");
					this.Controls.Add(tb_altText);
					this.Controls.Add(new LiteralControl(@"
		</td>
	</tr>
	<tr>
		<td colspan='2' valign='top'>"));
					this.bu_selectImage = new HtmlInputButton();
					this.bu_selectImage.ID = "bu_selectImage";
					this.bu_selectImage.Value = TranslateClass.Translate("/ImageStoreEPi/Edit/GetButton");
					this.Controls.Add(bu_selectImage);
					this.bu_clearSelection = new HtmlInputButton();
					this.bu_clearSelection.ID = "bu_clearSelection";
					this.bu_clearSelection.Value = TranslateClass.Translate("/ImageStoreEPi/Edit/DisableButton");
					this.Controls.Add(bu_clearSelection);
					this.Controls.Add(new LiteralControl(@"
		</td>
	</tr>
</table>
"));
					//Add embed.aspx code
					JScriptUtil.RegisterClientScriptIncludeBlock(typeof(Meridium.Web.JScript.Functions), DataFactory.Instance.IConfig.RootDir() + "Embed.aspx", p);

					// editpanel.js is registered once per page under CID, while the dialog script
					// and the constructor call below are written for every instance.
					if (!Page.ClientScript.IsClientScriptBlockRegistered(CID))
					{
						Page.ClientScript.RegisterClientScriptBlock(typeof(ImageTypeControl), CID, "<Script type=\"text/javascript\" src='" + DataFactory.Instance.ApplicationBasePath + "ImageStoreNet/Scripts/editpanel.js'></Script>");
					}

					string script = "<script src='" + DataFactory.Instance.IConfig.RootDir() + "ImageStoreNet/Scripts/DialogManager.js' type='text/javascript'></script>";
					// The argument order must match the client constructor: element ids,
					// placeholder URL, error text, base path, crop ratio, culture and the
					// conversion format settings.
					script = script + "<script type=\"text/javascript\">new " + CID + "(" +
						 JScriptUtil.GetStringParameterAsJScript(hi_propertyData.ClientID) + "," +
						 JScriptUtil.GetStringParameterAsJScript(previewImage.ClientID) + "," +
						 JScriptUtil.GetStringParameterAsJScript(tb_altText.ClientID) + "," +
						 JScriptUtil.GetStringParameterAsJScript(bu_selectImage.ClientID) + "," +
						 JScriptUtil.GetStringParameterAsJScript(bu_clearSelection.ClientID) + "," +
						 JScriptUtil.GetStringParameterAsJScript(DataFactory.NoImageUrl) + "," +
						 JScriptUtil.GetStringParameterAsJScript(TranslateClass.Translate("/ImageStoreEPi/Edit/InvalidFormatMessage")) + "," +
						 JScriptUtil.GetStringParameterAsJScript(DataFactory.Instance.ApplicationBasePath) + "," +
						 JScriptUtil.GetStringParameterAsJScript(this.CropRatio) + "," +
						 JScriptUtil.GetStringParameterAsJScript(this.CurrentUICultureName) + "," +
						 JScriptUtil.GetStringParameterAsJScript(this.PropertyUtil.ConversionFormatId) + "," +
						 JScriptUtil.GetBoolParameterAsJScript(this.PropertyUtil.EnableSelectConversionFormatWizard) + ");</Script>";
					this.Controls.Add(new LiteralControl(script));
					break;

				default:
					// Nothing renders in view mode when no URL is stored.
					if (!string.IsNullOrEmpty(ivImageData.ImageUrl))
					{
						MeridiumHTMLImage img = new MeridiumHTMLImage();
						UrlBuilder urlBuilder = UrlBuilder.ParseUrl(ivImageData.ImageUrl);
						if (urlBuilder != null)
						{
							// Parsed URLs switch to the image-tag format and take their settings
							// from the attribute source control's attributes; an alt attribute
							// there overrides the stored alt.
							urlBuilder.ConversionFormatType = ConversionFormatTypes.ImageTag;
							QuasaRoImagePropertyUtil.UpdateUrlBuilderFromAttributes(urlBuilder, (s) => this.AttributeSourceControl.Attributes[s]);
							ivImageData.ImageUrl = urlBuilder.ToString();

							if ( this.AttributeSourceControl.Attributes["alt"] != null )
							{
								ivImageData.AltText = this.AttributeSourceControl.Attributes["alt"];
							}
						}


						img.Src = ivImageData.ImageUrl;
						img.Alt = ivImageData.AltText ?? "";

						//Copy style from control to the rendered tag:
						string styleClass = this.AttributeSourceControl.CssClass;

						//If is property don't got any css style - then try manually
						if (string.IsNullOrEmpty(styleClass))
						{
							// Falls back to a raw class attribute when CssClass is empty.
							styleClass = this.AttributeSourceControl.Attributes["class"];
						}
						if (!string.IsNullOrEmpty(styleClass))
						{
							img.Attributes.Add("class", styleClass.Trim());
						}
						// Style entries are copied one by one, skipping null keys and values; the
						// raw style attribute is used only when Style is null.
						if ( this.Style != null )
						{
							foreach ( string Key in this.Style.Keys )
							{
								if ( Key != null)
								{
									string value = this.Style[Key];
									if ( value != null )
										img.Style.Add(Key, value);
								}
							}
						}
						else if ( this.AttributeSourceControl.Attributes["style"] != null )
						{
							//only supported till its not working in EP5R1
							img.Attributes.Add("style", this.AttributeSourceControl.Attributes["style"]);
						}
						string tag = img.Tag.Trim();
						// Turns the trailing '>' into ' />', so <img src="x"> becomes <img src="x"
						// />.
						tag = tag.Insert(tag.Length - 1, " /");

						this.Controls.Add(new LiteralControl(tag));
					}
					break;
			}
		}
	}
}
