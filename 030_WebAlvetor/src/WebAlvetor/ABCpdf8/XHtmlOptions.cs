/*
 * Exposes HTML-rendering settings and operations for a Doc and keeps no copies of them. Most
 * settings are read and written through the Doc's info store under object id 0. Booleans are
 * stored as "1"/"0" strings, and enums and numbers as integers; the two callbacks are kept on Doc
 * fields instead. Serialize and Deserialize move most settings to and from a fixed-order binary
 * blob by going through the same properties, so Deserialize also runs the setters' range checks.
 * ValidityCheck tests engine-specific combinations once settings are in place. The nested
 * MSHtmlSubsetType and GeckoSubsetType hold a back-reference to one options object and forward a
 * chosen set of members to it, so a change made through either is a change to the Doc.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf8
{
	#region XHtmlOptions Class

	/// <summary>
	/// Bound to one Doc passed in at construction. The callback properties write to fields of that
	/// Doc rather than its info store, so they are not part of the serialized blob.
	/// </summary>
	[
	Category("Component"),
	Description("XHtmlOptions Class.")
	]
	internal class XHtmlOptions
	{
		/// <summary>
		/// Created once in the constructor and returned by MSHtmlSubset, so every read of that
		/// property gives the same wrapper instance.
		/// </summary>
		private MSHtmlSubsetType mshtmlSubset;
		/// <summary>
		/// Created once in the constructor and returned by GeckoSubset; like the MSHTML wrapper, it
		/// holds no settings of its own.
		/// </summary>
		private GeckoSubsetType geckoSubset;

		/// <summary>
		/// The Doc behind every property and operation. Each accessor dereferences it without a
		/// null check, so it must be set before any setting is read or written.
		/// </summary>
		internal Doc mDoc;

		/// <summary>
		/// Reads Engine, Media and UseScript from the Doc, so it reflects whatever is stored at
		/// call time. Under Gecko, the one rejected combination is Screen media with scripts off.
		/// MSHtml passes with no further checks. Any other stored engine value throws; because the
		/// Engine setter refuses such values, that branch covers a stored value that did not come
		/// through the setter.
		/// </summary>
		internal void ValidityCheck()
		{
			if (Engine == EngineType.Gecko)
			{
				// Example: Gecko with Media = Screen and UseScript = false throws. The same with
				// UseScript = true, or with Print media, passes.
				if (Media == MediaType.Screen && UseScript == false)
						throw PDFException.Create("Invalid HtmlOptions: Screen media must be used with scripts enabled (UseScript)");
			}
			else if (Engine != EngineType.MSHtml) 
				throw PDFException.Create("Invalid HtmlOptions: Unrecognized engine type!");
		}

		/// <summary>
		/// The subset wrappers only store a reference to this object, so they read settings through
		/// it later and never hold copies.
		/// </summary>
		internal XHtmlOptions(Doc inDoc)
		{
			mDoc = inDoc;
			mshtmlSubset = new MSHtmlSubsetType(this);
			geckoSubset = new GeckoSubsetType(this);
		}

		/// <summary>
		/// Reads fields in exactly the order Serialize writes them and pushes each one through its
		/// property setter, so every value lands in the Doc's info store. A blob shorter than the
		/// layout makes BinaryReader throw EndOfStreamException partway through, and the fields
		/// already assigned stay in place. Bytes after the last field are never read.
		/// </summary>
		internal void Deserialize(byte[] serialized)
		{
			using (MemoryStream mem = new MemoryStream(serialized))
			using (BinaryReader reader = new BinaryReader(mem))
			{
				// Engine is first in the layout. An out-of-range value here throws
				// ArgumentOutOfRangeException from the setter before any other setting is touched.
				Engine = (EngineType)reader.ReadInt32();
				AddForms = reader.ReadBoolean();
				AddLinks = reader.ReadBoolean();
				AddMovies = reader.ReadBoolean();
				AddTags = reader.ReadBoolean();
				AutoTruncate = reader.ReadBoolean();
				// Enums travel as Int32 and are cast back with no range check here; only the
				// Engine and Media setters check their values.
				BreakMethod = (HtmlBreakMethodType)reader.ReadInt32();
				BreakZoneSize = reader.ReadInt32();
				BrowserWidth = reader.ReadInt32();
				CoerceVector = (HtmlRenderConditions)reader.ReadInt32();
				DeactivateWebBrowser = reader.ReadBoolean();
				DisableVectorCoercion = (HtmlRenderConditions)reader.ReadInt32();
				DoMarkup = reader.ReadBoolean();
				FontEmbed = reader.ReadBoolean();
				FontProtection = reader.ReadBoolean();
				FontSubstitute = reader.ReadBoolean();
				HideBackground = reader.ReadBoolean();
				HostWebBrowser = reader.ReadBoolean();
				ImageQuality = reader.ReadInt32();
				InitialWidth = reader.ReadInt32();
				// Strings use BinaryReader's length-prefixed format, matching
				// BinaryWriter.Write(string) in Serialize.
				LogonName = reader.ReadString();
				LogonPassword = reader.ReadString();
				MakeFieldNamesUnique = reader.ReadBoolean();
				MaxAtomicImageSize = reader.ReadInt32();
				// The Media setter accepts only Print or Screen, so any other stored integer
				// throws at this point.
				Media = (MediaType)reader.ReadInt32();
				NoCookie = reader.ReadBoolean();
				OnLoadScript = reader.ReadString();
				PageCacheEnabled = reader.ReadBoolean();
				PageCacheExpiry = reader.ReadInt32();
				PageCacheSize = reader.ReadInt32();
				Paged = reader.ReadBoolean();
				RequestMethod = (UrlRequestMethodType)reader.ReadInt32();
				RetryCount = reader.ReadInt32();
				TargetLinks = reader.ReadBoolean();
				Timeout = reader.ReadInt32();
				UseActiveX = reader.ReadBoolean();
				UseJava = reader.ReadBoolean();
				UseNoCache = reader.ReadBoolean();
				UseResync = reader.ReadBoolean();
				UseScript = reader.ReadBoolean();
				UseVideo = reader.ReadBoolean();
				// HttpAdditionalHeaders is the last field. Any new field must be added here and in
				// Serialize at the same position, or every later read shifts.
				HttpAdditionalHeaders = reader.ReadString();
			}
		}

		/// <summary>
		/// Writes the settings in a fixed order by reading each property, so the blob reflects the
		/// Doc's current info store. FontSubset, ContentCount and the callbacks are not in the
		/// layout and keep whatever the target Doc already has after a round trip.
		/// BinaryWriter.Write(string) throws ArgumentNullException for a null string, so a string
		/// property that reads as null stops serialization.
		/// </summary>
		internal byte[] Serialize()
		{
			using (MemoryStream mem = new MemoryStream())
			using (BinaryWriter writer = new BinaryWriter(mem))
			{
				// The order, and the Int32 width of each enum field, must match Deserialize one
				// for one. Swapping two writes of the same type would not be detected and would
				// silently exchange the two values.
				writer.Write((Int32)Engine);
				writer.Write(AddForms);
				writer.Write(AddLinks);
				writer.Write(AddMovies);
				writer.Write(AddTags);
				writer.Write(AutoTruncate);
				writer.Write((Int32)BreakMethod);
				writer.Write(BreakZoneSize);
				writer.Write(BrowserWidth);
				writer.Write((Int32)CoerceVector);
				writer.Write(DeactivateWebBrowser);
				writer.Write((Int32)DisableVectorCoercion);
				writer.Write(DoMarkup);
				writer.Write(FontEmbed);
				writer.Write(FontProtection);
				writer.Write(FontSubstitute);
				writer.Write(HideBackground);
				writer.Write(HostWebBrowser);
				writer.Write(ImageQuality);
				writer.Write(InitialWidth);
				writer.Write(LogonName);
				writer.Write(LogonPassword);
				writer.Write(MakeFieldNamesUnique);
				writer.Write(MaxAtomicImageSize);
				writer.Write((Int32)Media);
				writer.Write(NoCookie);
				writer.Write(OnLoadScript);
				writer.Write(PageCacheEnabled);
				writer.Write(PageCacheExpiry);
				writer.Write(PageCacheSize);
				writer.Write(Paged);
				writer.Write((Int32)RequestMethod);
				writer.Write(RetryCount);
				writer.Write(TargetLinks);
				writer.Write(Timeout);
				writer.Write(UseActiveX);
				writer.Write(UseJava);
				writer.Write(UseNoCache);
				writer.Write(UseResync);
				writer.Write(UseScript);
				writer.Write(UseVideo);
				writer.Write(HttpAdditionalHeaders);
				// Pushes any bytes the writer still buffers into the MemoryStream before its
				// buffer is taken.
				writer.Flush();
				// GetBuffer returns the stream's underlying array, which can be longer than the
				// bytes written. The tail is unused capacity, and Deserialize stops after the last
				// field, so it never reads that tail.
				return mem.GetBuffer();
			}
		}

		/// <summary>
		/// Returns the single wrapper built in the constructor; its members forward to this object.
		/// </summary>
		[
		Category("Settings"),
		Description("A helper filter to give only the HtmlOptions supported by MSHTML HTML engine.")
		]
		public virtual MSHtmlSubsetType MSHtmlSubset { get { return mshtmlSubset; } }

		[
		Category("Settings"),
		Description("A helper filter to give only the HtmlOptions supported by Gecko HTML engine.")
		]
		public virtual GeckoSubsetType GeckoSubset { get { return geckoSubset; } }

		/// <summary>
		/// Integer settings go through GetInfoInt and SetInfo on object 0. No range is enforced
		/// here, so zero or negative widths are passed to the Doc as given.
		/// </summary>
		[
		Category("Settings"),
		Description("The width of the virtual browser in pixels.")
		]
		public virtual int BrowserWidth
		{
			get { return mDoc.GetInfoInt(0, "XHTMLWidth"); }
			set { mDoc.SetInfo(0, "XHTMLWidth", value); }
		}

		/// <summary>
		/// The info key here is UserName, not the property name; several settings use a key that
		/// differs from the property, so trace them by key inside the Doc.
		/// </summary>
		[
		Category("Settings"),
		Description("A user name to be used for authentication.")
		]
		public virtual string LogonName
		{
			get { return mDoc.GetInfo(0, "UserName"); }
			set { mDoc.SetInfo(0, "UserName", value); }
		}

		[
		Category("Settings"),
		Description("A password to be used for authentication.")
		]
		public virtual string LogonPassword
		{
			get { return mDoc.GetInfo(0, "Password"); }
			set { mDoc.SetInfo(0, "Password", value); }
		}

		/// <summary>
		/// Boolean settings are stored as "1" or "0". The getter returns true only for exactly "1",
		/// so an unset, empty or any other stored value reads as false.
		/// </summary>
		[
		Category("Settings"),
		Description("Whether hyperlinks should be live.")
		]
		public virtual bool AddLinks
		{
			get { return mDoc.GetInfo(0, "AddLinks") == "1"; }
			set { mDoc.SetInfo(0, "AddLinks", value ? "1" : "0"); }
		}

		[
		Category("Settings"),
		Description("Whether form fields should be live.")
		]
		public virtual bool AddForms
		{
			get { return mDoc.GetInfo(0, "AddForms") == "1"; }
			set { mDoc.SetInfo(0, "AddForms", value ? "1" : "0"); }
		}

		[
		Category("Settings"),
		Description("Whether movies and other active content should be live.")
		]
		public virtual bool AddMovies
		{
			get { return mDoc.GetInfo(0, "AddMovies") == "1"; }
			set { mDoc.SetInfo(0, "AddMovies", value ? "1" : "0"); }
		}

		[
		Category("Settings"),
		Description("Whether the location of certain tags should be noted.")
		]
		public virtual bool AddTags
		{
			get { return mDoc.GetInfo(0, "AddTags") == "1"; }
			set { mDoc.SetInfo(0, "AddTags", value ? "1" : "0"); }
		}

		[
		Category("Settings"),
		Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")
		]
		public virtual bool TargetLinks
		{
			get { return mDoc.GetInfo(0, "TargetLinks") == "1"; }
			set { mDoc.SetInfo(0, "TargetLinks", value ? "1" : "0"); }
		}

		[
		Category("Settings"),
		Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")
		]
		public virtual bool MakeFieldNamesUnique
		{
			get { return mDoc.GetInfo(0, "MakeFieldNamesUnique") == "1"; }
			set { mDoc.SetInfo(0, "MakeFieldNamesUnique", value ? "1" : "0"); }
		}

		/// <summary>
		/// Stored under the key SubstituteFonts.
		/// </summary>
		[
		Category("Settings"),
		Description("Whether font substitution should be used to reduce file size.")
		]
		public virtual bool FontSubstitute
		{
			get { return mDoc.GetInfo(0, "SubstituteFonts") == "1"; }
			set { mDoc.SetInfo(0, "SubstituteFonts", value ? "1" : "0"); }
		}

		/// <summary>
		/// Stored under the key AutoEmbedFonts.
		/// </summary>
		[
		Category("Settings"),
		Description("Whether fonts should be embedded rather than referenced.")
		]
		public virtual bool FontEmbed 
		{
			get { return mDoc.GetInfo(0, "AutoEmbedFonts") == "1"; }
			set { mDoc.SetInfo(0, "AutoEmbedFonts", value ? "1" : "0"); }
		}

		/// <summary>
		/// Stored under SubsetFonts. It is not part of the Serialize/Deserialize layout, so it
		/// keeps the Doc's current value across a round trip.
		/// </summary>
		[
		Category("Settings"),
		Description("Whether embedded fonts should be subset.")
		]
		public virtual bool FontSubset 
		{
			get { return mDoc.GetInfo(0, "SubsetFonts") == "1"; }
			set { mDoc.SetInfo(0, "SubsetFonts", value ? "1" : "0"); }
		}

		[
		Category("Settings"),
		Description("Whether fonts with restricted licensing should be protected from embedding.")
		]
		public virtual bool FontProtection
		{
			get { return mDoc.GetInfo(0, "FontProtection") == "1"; }
			set { mDoc.SetInfo(0, "FontProtection", value ? "1" : "0"); }
		}

		[
		Category("Settings"),
		Description("The quality of compression acceptable for continuous tone images such as JPEGs.")
		]
		public virtual int ImageQuality
		{
			get { return mDoc.GetInfoInt(0, "ImageQuality"); }
			set { mDoc.SetInfo(0, "ImageQuality", value); }
		}

		/// <summary>
		/// Stored under URLTimeout with no range check.
		/// </summary>
		[
		Category("Settings"),
		Description("The maximum amount of time allowed for obtaining a page (ms).")
		]
		public virtual int Timeout
		{
			get { return mDoc.GetInfoInt(0, "URLTimeout"); }
			set { mDoc.SetInfo(0, "URLTimeout", value); }
		}

		/// <summary>
		/// Not part of the serialized layout, like FontSubset.
		/// </summary>
		[
		Category("Settings"),
		Description("The minimum number of content items required for a page to be valid.")
		]
		public virtual int ContentCount
		{
			get { return mDoc.GetInfoInt(0, "ContentCount"); }
			set { mDoc.SetInfo(0, "ContentCount", value); }
		}

		/// <summary>
		/// Stored under the key AutoRetryCount.
		/// </summary>
		[
		Category("Settings"),
		Description("The number of times a page should be retried if unavailable or invalid.")
		]
		public virtual int RetryCount
		{
			get { return mDoc.GetInfoInt(0, "AutoRetryCount"); }
			set { mDoc.SetInfo(0, "AutoRetryCount", value); }
		}

		[
		Category("Settings"),
		Description("Whether content should be rendered in multipaged format.")
		]
		public virtual bool Paged
		{
			get { return mDoc.GetInfo(0, "XHTMLPaged") == "1"; }
			set { mDoc.SetInfo(0, "XHTMLPaged", value ? "1" : "0"); }
		}

		/// <summary>
		/// Stored under the key HideHTMLBackground, a key separate from the one Paged uses.
		/// </summary>
		[
		Category("Settings"),
		Description("Whether content should be rendered in multipaged format.")
		]
		public virtual bool HideBackground
		{
			get { return mDoc.GetInfo(0, "HideHTMLBackground") == "1"; }
			set { mDoc.SetInfo(0, "HideHTMLBackground", value ? "1" : "0"); }
		}

		[
		Category("Settings"),
		Description("Additional HTTP headers to send in the request.")
		]
		public virtual string HttpAdditionalHeaders
		{
			get { return mDoc.GetInfo(0, "HTTPAdditionalHeaders"); }
			set { mDoc.SetInfo(0, "HTTPAdditionalHeaders", value); }
		}

		[
		Category("Settings"),
		Description("A script to be run after the page is loaded.")
		]
		public virtual string OnLoadScript
		{
			get { return mDoc.GetInfo(0, "OnLoadScript"); }
			set { mDoc.SetInfo(0, "OnLoadScript", value); }
		}

		/// <summary>
		/// Enum settings are stored as their integer value and cast back unchecked, so an integer
		/// with no named member reads back as that raw value.
		/// </summary>
		[
		Category("Settings"),
		Description("The request method for URL.")
		]
		public virtual UrlRequestMethodType RequestMethod
		{
			get { return (UrlRequestMethodType)mDoc.GetInfoInt(0, "URLRequestMethod"); }
			set { mDoc.SetInfo(0, "URLRequestMethod", (int)value); }
		}

		[
		Category("Settings"),
		Description("Whether to disable automatic cookies.")
		]
		public virtual bool NoCookie
		{
			get { return mDoc.GetInfo(0, "NoCookie") == "1"; }
			set { mDoc.SetInfo(0, "NoCookie", value ? "1" : "0"); }
		}

		/// <summary>
		/// The setter accepts only MSHtml or Gecko and throws before writing anything for any other
		/// value. The getter casts the stored integer without checking it.
		/// </summary>
		[
		Category("Settings"),
		Description("The rendering engine to use for HTML conversion.")
		]
		public virtual EngineType Engine
		{
			get { return (EngineType)mDoc.GetInfoInt(0, "HTMLEngine"); }
			set 
			{
				if (value != EngineType.MSHtml && value != EngineType.Gecko)
					throw new ArgumentOutOfRangeException(value.ToString() + " is not a valid value for Engine.");
				mDoc.SetInfo(0, "HTMLEngine", (int)value); 
			}
		}

		/// <summary>
		/// Follows the same pattern as Engine, with Print and Screen as the only accepted values.
		/// Under Gecko, ValidityCheck also requires UseScript when this is Screen.
		/// </summary>
		[
		Category("Settings"),
		Description("The CSS media to use.")
		]
		public virtual MediaType Media
		{
			get { return (MediaType)mDoc.GetInfoInt(0, "Media"); }
			set 
			{
				if (value != MediaType.Print && value != MediaType.Screen)
					throw new ArgumentOutOfRangeException(value.ToString() + " is not a valid value for Media.");
				mDoc.SetInfo(0, "Media", (int)value); 
			}
		}

		/// <summary>
		/// This setting and DisableVectorCoercion share the HtmlRenderConditions type but live
		/// under separate keys, and nothing here reconciles them.
		/// </summary>
		[
		Category("Settings"),
		Description("The conditions under which to coerce a vector output.")
		]
		public virtual HtmlRenderConditions CoerceVector
		{
			get { return (HtmlRenderConditions)mDoc.GetInfoInt(0, "CoerceVector"); }
			set { mDoc.SetInfo(0, "CoerceVector", (int)value); }
		}

		[
		Category("Settings"),
		Description("The conditions under which to disable vector-output coercion.")
		]
		public virtual HtmlRenderConditions DisableVectorCoercion
		{
			get { return (HtmlRenderConditions)mDoc.GetInfoInt(0, "DisableVectorCoercion"); }
			set { mDoc.SetInfo(0, "DisableVectorCoercion", (int)value); }
		}

		[
		Category("Settings"),
		Description("Whether to host a WebBrowser control.")
		]
		public virtual bool HostWebBrowser
		{
			get { return mDoc.GetInfo(0, "HostWebBrowser") == "1"; }
			set { mDoc.SetInfo(0, "HostWebBrowser", value ? "1" : "0"); }
		}

		[
		Category("Settings"),
		Description("Whether to deactivate the WebBrowser.")
		]
		public virtual bool DeactivateWebBrowser
		{
			get { return mDoc.GetInfo(0, "DeactivateWebBrowser") == "1"; }
			set { mDoc.SetInfo(0, "DeactivateWebBrowser", value ? "1" : "0"); }
		}

		/// <summary>
		/// Read by ValidityCheck when Gecko is paired with Screen media.
		/// </summary>
		[
		Category("Settings"),
		Description("Whether to enable JavaScript and VBScript.")
		]
		public virtual bool UseScript
		{
			get { return mDoc.GetInfo(0, "UseScript") == "1"; }
			set { mDoc.SetInfo(0, "UseScript", value ? "1" : "0"); }
		}

		[
		Category("Settings"),
		Description("Whether to enable ActiveX.")
		]
		public virtual bool UseActiveX
		{
			get { return mDoc.GetInfo(0, "UseActiveX") == "1"; }
			set { mDoc.SetInfo(0, "UseActiveX", value ? "1" : "0"); }
		}

		[
		Category("Settings"),
		Description("Whether to enable Java.")
		]
		public virtual bool UseJava
		{
			get { return mDoc.GetInfo(0, "UseJava") == "1"; }
			set { mDoc.SetInfo(0, "UseJava", value ? "1" : "0"); }
		}

		[
		Category("Settings"),
		Description("Whether to enable Video.")
		]
		public virtual bool UseVideo
		{
			get { return mDoc.GetInfo(0, "UseVideo") == "1"; }
			set { mDoc.SetInfo(0, "UseVideo", value ? "1" : "0"); }
		}

		[
		Category("Settings"),
		Description("Whether all items of content should be re-downloaded.")
		]
		public virtual bool UseResync
		{
			get { return mDoc.GetInfo(0, "UseResync") == "1"; }
			set { mDoc.SetInfo(0, "UseResync", value ? "1" : "0"); }
		}

		[
		Category("Settings"),
		Description("Whether any proxy servers should re-request items of content.")
		]
		public virtual bool UseNoCache
		{
			get { return mDoc.GetInfo(0, "UseNoCache") == "1"; }
			set { mDoc.SetInfo(0, "UseNoCache", value ? "1" : "0"); }
		}

		/// <summary>
		/// Stored under XHTMLUseCache. Expiry and size are separate integer keys that this flag
		/// does not change.
		/// </summary>
		[
		Category("Settings"),
		Description("Whether the page cache should be searched first.")
		]
		public virtual bool PageCacheEnabled
		{
			get { return mDoc.GetInfo(0, "XHTMLUseCache") == "1"; }
			set { mDoc.SetInfo(0, "XHTMLUseCache", value ? "1" : "0"); }
		}

		[
		Category("Settings"),
		Description("The length of time that pages can be held in the cache (ms).")
		]
		public virtual int PageCacheExpiry
		{
			// Stored under the key CacheExpiryMS with no range check.
			get { return mDoc.GetInfoInt(0, "CacheExpiryMS"); }
			set { mDoc.SetInfo(0, "CacheExpiryMS", value); }
		}

		[
		Category("Settings"),
		Description("The number of pages that can be held in the cache.")
		]
		public virtual int PageCacheSize
		{
			get { return mDoc.GetInfoInt(0, "CacheSize"); }
			set { mDoc.SetInfo(0, "CacheSize", value); }
		}

		[
		Category("Settings"),
		Description("The maximum size at which an image may be regarded as atomic.")
		]
		public virtual int MaxAtomicImageSize
		{
			get { return mDoc.GetInfoInt(0, "MaxAtomicImageSize"); }
			set { mDoc.SetInfo(0, "MaxAtomicImageSize", value); }
		}

		[
		Category("Settings"),
		Description("Whether HTML pages are marked up before conversion to PDF.")
		]
		public virtual bool DoMarkup
		{
			// Stored under the key MarkupHTML.
			get { return mDoc.GetInfo(0, "MarkupHTML") == "1"; }
			set { mDoc.SetInfo(0, "MarkupHTML", value ? "1" : "0"); }
		}

		[
		Category("Settings"),
		Description("Whether to automatically clip redundant content at the end of the page.")
		]
		public virtual bool AutoTruncate
		{
			// Stored under the key AutoTruncateHTML.
			get { return mDoc.GetInfo(0, "AutoTruncateHTML") == "1"; }
			set { mDoc.SetInfo(0, "AutoTruncateHTML", value ? "1" : "0"); }
		}

		[
		Category("Settings"),
		Description("The minimum width to be used for auto-sized pages.")
		]
		public virtual int InitialWidth
		{
			// Stored under the key InitialWidthHTML.
			get { return mDoc.GetInfoInt(0, "InitialWidthHTML"); }
			set { mDoc.SetInfo(0, "InitialWidthHTML", value); }
		}

		[
		Category("Settings"),
		Description("The percentage of the current drawing area in which HTML breaks can occur.")
		]
		public virtual int BreakZoneSize
		{
			// Stored as a plain integer; nothing here clamps it to a percentage range.
			get { return mDoc.GetInfoInt(0, "BreakZoneSize"); }
			set { mDoc.SetInfo(0, "BreakZoneSize", value); }
		}

		[
		Category("Settings"),
		Description("The page break logic for HTML.")
		]
		public virtual HtmlBreakMethodType BreakMethod
		{
			get { return (HtmlBreakMethodType)mDoc.GetInfoInt(0, "BreakMethod"); }
			set { mDoc.SetInfo(0, "BreakMethod", (int)value); }
		}

		/// <summary>
		/// Kept on a field of the Doc rather than in the info store. It is therefore shared with
		/// that Doc, not serialized, and a null assignment is stored as is.
		/// </summary>
		[
		Category("Settings"),
		Description("The delegate called during HTML rendering.")
		]
		public virtual HtmlCallback HtmlCallback
		{
			get { return mDoc.mHtmlCallback; }
			set { mDoc.mHtmlCallback = value; }
		}

		/// <summary>
		/// Stored the same way as HtmlCallback, on its own Doc field.
		/// </summary>
		[
		Category("Settings"),
		Description("The delegate called during HTML rendering.")
		]
		public virtual HtmlEmbedCallback HtmlEmbedCallback
		{
			get { return mDoc.mHtmlEmbedCallback; }
			set { mDoc.mHtmlEmbedCallback = value; }
		}

		/// <summary>
		/// The operation is requested by reading the ClearCache key. The returned integer is
		/// discarded, so any result the Doc reports is lost.
		/// </summary>
		[
		Category("Operation"),
		Description("Clear all items from the page cache.")
		]
		public virtual void PageCacheClear()
		{
			mDoc.GetInfoInt(0, "ClearCache");
		}

		/// <summary>
		/// Uses the same read-to-trigger pattern with the PurgeCache key.
		/// </summary>
		[
		Category("Operation"),
		Description("Clear all expired items from the page cache.")
		]
		public virtual void PageCachePurge()
		{
			mDoc.GetInfoInt(0, "PurgeCache");
		}

		/// <summary>
		/// Uses the same pattern with the LinkPages key; unlike LinkDestinations, it reports no
		/// count.
		/// </summary>
		[
		Category("Operation"),
		Description("Convert external links to internal links wherever possible.")
		]
		public virtual void LinkPages()
		{
			mDoc.GetInfoInt(0, "LinkPages");
		}

		/// <summary>
		/// Passes the same reference for links and destinations, so the encoded argument is a
		/// single space-separated list with no ';' section.
		/// </summary>
		[
		Category("Operation"),
		Description("Convert external links to internal links.")
		]
		public virtual int LinkDestinations(IEnumerable<int> ids)
		{
			return LinkDestinations(ids, ids, false);
		}

		/// <summary>
		/// Encodes the IDs as invariant-culture integers separated by spaces. Only when destIDs is
		/// a different object from linkIDs does it append ';' and the destination list. The native
		/// LinkDests call receives that string plus 1 or 0 for linkPages. Example: links [3, 7]
		/// with destinations [10, 12] give "3 7;10 12", while one list [3, 7] passed as both gives
		/// "3 7". The test is by reference, so two separate lists with equal contents still get the
		/// ';' section.
		/// </summary>
		[
		Category("Operation"),
		Description("Convert external links to internal links.")
		]
		public virtual int LinkDestinations(IEnumerable<int> linkIDs, IEnumerable<int> destIDs, bool linkPages)
		{
			var sb = new StringBuilder();
			// This flag starts false and becomes true after the first ID is written, so a space
			// goes only between IDs, never before the first. An empty link list adds nothing, so
			// empty links with destinations [5] give ";5".
			var first = false;
			foreach (int id in linkIDs)
			{
				if (first) sb.Append(' ');
				// Invariant formatting keeps each number as plain digits, with no culture-specific
				// grouping or signs.
				sb.Append(id.ToString(NumberFormatInfo.InvariantInfo));
				first = true;
			}
			if (!Object.ReferenceEquals(destIDs, linkIDs))
			{
				// Reset so the destination list also starts without a leading space.
				first = false;
				sb.Append(';');
				foreach (int id in destIDs)
				{
					if (first) sb.Append(' ');
					sb.Append(id.ToString(NumberFormatInfo.InvariantInfo));
					first = true;
				}
			}
			string errorString;
			string sResult = mDoc.mDoc.InvokeMethod(XMethod.LinkDests, 0, linkPages ? 1 : 0, sb.ToString(), out errorString);
			// Keeps the Doc reachable until the native call has returned, so it cannot be
			// collected or finalized while the call is still running.
			GC.KeepAlive(mDoc);
			// A non-null error string from the call becomes a PDFException, so the result string
			// is parsed only on success.
			if (errorString != null) throw PDFException.Create(errorString);
			Int32 result;
			// The Boolean returned by TryParseInt32 is not checked; the method returns whatever
			// the helper left in result.
			Utilities.TryParseInt32(sResult, out result);
			return result;
		}

		/// <summary>
		/// Reads the tagged-names value for the given object id rather than object 0, and splits it
		/// on ';' through the unescaping helper.
		/// </summary>
		[
		Category("Operation"),
		Description("Gets an array of the HTML IDs of tagged visible items.")
		]
		public virtual string[] GetTagIDs(Int32 id)
		{
			string sTaggedItems = mDoc.GetInfo(id, "taggednames;");
			return Utilities.UnescapeStringToStringArray(sTaggedItems, ";");
		}

		/// <summary>
		/// An empty info string gives an empty array. Otherwise each ';'-separated piece goes to
		/// the XRect string constructor, in order. A trailing ';' would produce an empty last
		/// piece, which is also passed to XRect.
		/// </summary>
		[
		Category("Operation"),
		Description("Gets an array of the locations of tagged visible items.")
		]
		public virtual XRect[] GetTagRects(Int32 id)
		{
			string sRects = mDoc.GetInfo(id, "taggedrects;");
			if (sRects == "") return new XRect[0];
			string[] sSplit = sRects.Split(';');
			int nCount = sSplit.Length;
			XRect[] rects = new XRect[nCount];
			for (int i = 0; i != nCount; i++) rects[i] = new XRect(sSplit[i]);
			return rects;
		}

		/// <summary>
		/// Parses exactly as GetTagRects does and differs only in the info key it reads, so any
		/// change to the string format must be made in both methods.
		/// </summary>
		[
		Category("Operation"),
		Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")
		]
		public virtual XRect[] GetTagUntransformedRects(Int32 id)
		{
			string sRects = mDoc.GetInfo(id, "taggeduntransrects;");
			if (sRects == "") return new XRect[0];
			string[] sSplit = sRects.Split(';');
			int nCount = sSplit.Length;
			XRect[] rects = new XRect[nCount];
			for (int i = 0; i != nCount; i++) rects[i] = new XRect(sSplit[i]);
			return rects;
		}

		/// <summary>
		/// Reads per-object data: id selects the object whose status is returned, unlike the
		/// settings, which all use object 0.
		/// </summary>
		[
		Category("Operation"),
		Description("Retrieves the HTTP status code.")
		]
		public virtual Int32 GetHttpStatusCode(Int32 id) { return mDoc.GetInfoInt(id, "HTTPStatusCode"); }

		/// <summary>
		/// Returns the stored string for the given object id as is, with no parsing.
		/// </summary>
		[
		Category("Operation"),
		Description("Retrieves the client side onload script return value.")
		]
		public virtual string GetScriptReturn(Int32 id) { return mDoc.GetInfo(id, "ScriptReturn"); }

		/// <summary>
		/// A stateless facade that keeps only the back-reference. Each member forwards to the
		/// XHtmlOptions member of the same name, so it adds no validation or storage of its own. It
		/// exposes neither Media nor Engine, so those must be set on the parent.
		/// </summary>
		public class MSHtmlSubsetType
		{
			private XHtmlOptions opts;

			/// <summary>
			/// Internal, so only XHtmlOptions creates it, bound to one options object for its whole
			/// life.
			/// </summary>
			internal MSHtmlSubsetType(XHtmlOptions opts)
			{
				this.opts = opts;
			}

			/// <summary>
			/// Each setting is a pass-through to the parent property, so its key, storage format
			/// and checks are those of the parent.
			/// </summary>
			[
			Category("Settings"),
			Description("The width of the virtual browser in pixels.")
			]
			public virtual int BrowserWidth { get { return opts.BrowserWidth; } set { opts.BrowserWidth = value; } }

			[
			Category("Settings"),
			Description("A user name to be used for authentication.")
			]
			public virtual string LogonName { get { return opts.LogonName; } set { opts.LogonName = value; } }

			[
			Category("Settings"),
			Description("A password to be used for authentication.")
			]
			public virtual string LogonPassword { get { return opts.LogonPassword; } set { opts.LogonPassword = value; } }

			[
			Category("Settings"),
			Description("Whether hyperlinks should be live.")
			]
			public virtual bool AddLinks { get { return opts.AddLinks; } set { opts.AddLinks = value; } }

			[
			Category("Settings"),
			Description("Whether form fields should be live.")
			]
			public virtual bool AddForms { get { return opts.AddForms; } set { opts.AddForms = value; } }

			[
			Category("Settings"),
			Description("Whether movies and other active content should be live.")
			]
			public virtual bool AddMovies { get { return opts.AddMovies; } set { opts.AddMovies = value; } }

			[
			Category("Settings"),
			Description("Whether the location of certain tags should be noted.")
			]
			public virtual bool AddTags { get { return opts.AddTags; } set { opts.AddTags = value; } }

			[
			Category("Settings"),
			Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")
			]
			public virtual bool TargetLinks { get { return opts.TargetLinks; } set { opts.TargetLinks = value; } }

			[
			Category("Settings"),
			Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")
			]
			public virtual bool MakeFieldNamesUnique { get { return opts.MakeFieldNamesUnique; } set { opts.MakeFieldNamesUnique = value; } }

			[
			Category("Settings"),
			Description("Whether font substitution should be used to reduce file size.")
			]
			public virtual bool FontSubstitute { get { return opts.FontSubstitute; } set { opts.FontSubstitute = value; } }

			[
			Category("Settings"),
			Description("Whether fonts should be embedded rather than referenced.")
			]
			public virtual bool FontEmbed { get { return opts.FontEmbed; } set { opts.FontEmbed = value; } }

			[
			Category("Settings"),
			Description("Whether embedded fonts should be subset.")
			]
			public virtual bool FontSubset { get { return opts.FontSubset; } set { opts.FontSubset = value; } }

			[
			Category("Settings"),
			Description("Whether fonts with restricted licensing should be protected from embedding.")
			]
			public virtual bool FontProtection { get { return opts.FontProtection; } set { opts.FontProtection = value; } }

			[
			Category("Settings"),
			Description("The quality of compression acceptable for continuous tone images such as JPEGs.")
			]
			public virtual int ImageQuality { get { return opts.ImageQuality; } set { opts.ImageQuality = value; } }

			[
			Category("Settings"),
			Description("The maximum amount of time allowed for obtaining a page (ms).")
			]
			public virtual int Timeout { get { return opts.Timeout; } set { opts.Timeout = value; } }

			[
			Category("Settings"),
			Description("The minimum number of content items required for a page to be valid.")
			]
			public virtual int ContentCount { get { return opts.ContentCount; } set { opts.ContentCount = value; } }

			[
			Category("Settings"),
			Description("The number of times a page should be retried if unavailable or invalid.")
			]
			public virtual int RetryCount { get { return opts.RetryCount; } set { opts.RetryCount = value; } }

			[
			Category("Settings"),
			Description("Whether content should be rendered in multipaged format.")
			]
			public virtual bool Paged { get { return opts.Paged; } set { opts.Paged = value; } }

			[
			Category("Settings"),
			Description("Whether content should be rendered in multipaged format.")
			]
			public virtual bool HideBackground { get { return opts.HideBackground; } set { opts.HideBackground = value; } }

			[
			Category("Settings"),
			Description("Additional HTTP headers to send in the request.")
			]
			public virtual string HttpAdditionalHeaders { get { return opts.HttpAdditionalHeaders; } set { opts.HttpAdditionalHeaders = value; } }

			[
			Category("Settings"),
			Description("A script to be run after the page is loaded.")
			]
			public virtual string OnLoadScript { get { return opts.OnLoadScript; } set { opts.OnLoadScript = value; } }

			[
			Category("Settings"),
			Description("The request method for URL.")
			]
			public virtual UrlRequestMethodType RequestMethod { get { return opts.RequestMethod; } set { opts.RequestMethod = value; } }

			[
			Category("Settings"),
			Description("Whether to disable automatic cookies.")
			]
			public virtual bool NoCookie { get { return opts.NoCookie; } set { opts.NoCookie = value; } }

			[
			Category("Settings"),
			Description("The conditions under which to coerce a vector output.")
			]
			public virtual HtmlRenderConditions CoerceVector { get { return opts.CoerceVector; } set { opts.CoerceVector = value; } }

			[
			Category("Settings"),
			Description("The conditions under which to disable vector-output coercion.")
			]
			public virtual HtmlRenderConditions DisableVectorCoercion { get { return opts.DisableVectorCoercion; } set { opts.DisableVectorCoercion = value; } }

			[
			Category("Settings"),
			Description("Whether to host a WebBrowser control.")
			]
			public virtual bool HostWebBrowser { get { return opts.HostWebBrowser; } set { opts.HostWebBrowser = value; } }

			[
			Category("Settings"),
			Description("Whether to deactivate the WebBrowser.")
			]
			public virtual bool DeactivateWebBrowser { get { return opts.DeactivateWebBrowser; } set { opts.DeactivateWebBrowser = value; } }

			[
			Category("Settings"),
			Description("Whether to enable JavaScript and VBScript.")
			]
			public virtual bool UseScript { get { return opts.UseScript; } set { opts.UseScript = value; } }

			[
			Category("Settings"),
			Description("Whether to enable ActiveX.")
			]
			public virtual bool UseActiveX { get { return opts.UseActiveX; } set { opts.UseActiveX = value; } }

			[
			Category("Settings"),
			Description("Whether to enable Java.")
			]
			public virtual bool UseJava { get { return opts.UseJava; } set { opts.UseJava = value; } }

			[
			Category("Settings"),
			Description("Whether to enable Video.")
			]
			public virtual bool UseVideo { get { return opts.UseVideo; } set { opts.UseVideo = value; } }

			[
			Category("Settings"),
			Description("Whether all items of content should be re-downloaded.")
			]
			public virtual bool UseResync { get { return opts.UseResync; } set { opts.UseResync = value; } }

			[
			Category("Settings"),
			Description("Whether any proxy servers should re-request items of content.")
			]
			public virtual bool UseNoCache { get { return opts.UseNoCache; } set { opts.UseNoCache = value; } }

			[
			Category("Settings"),
			Description("Whether the page cache should be searched first.")
			]
			public virtual bool PageCacheEnabled { get { return opts.PageCacheEnabled; } set { opts.PageCacheEnabled = value; } }

			[
			Category("Settings"),
			Description("The length of time that pages can be held in the cache (ms).")
			]
			public virtual int PageCacheExpiry { get { return opts.PageCacheExpiry; } set { opts.PageCacheExpiry = value; } }

			[
			Category("Settings"),
			Description("The number of pages that can be held in the cache.")
			]
			public virtual int PageCacheSize { get { return opts.PageCacheSize; } set { opts.PageCacheSize = value; } }

			[
			Category("Settings"),
			Description("The maximum size at which an image may be regarded as atomic.")
			]
			public virtual int MaxAtomicImageSize { get { return opts.MaxAtomicImageSize; } set { opts.MaxAtomicImageSize = value; } }

			[
			Category("Settings"),
			Description("Whether HTML pages are marked up before conversion to PDF.")
			]
			public virtual bool DoMarkup { get { return opts.DoMarkup; } set { opts.DoMarkup = value; } }

			[
			Category("Settings"),
			Description("Whether to automatically clip redundant content at the end of the page.")
			]
			public virtual bool AutoTruncate { get { return opts.AutoTruncate; } set { opts.AutoTruncate = value; } }

			[
			Category("Settings"),
			Description("The minimum width to be used for auto-sized pages.")
			]
			public virtual int InitialWidth { get { return opts.InitialWidth; } set { opts.InitialWidth = value; } }

			[
			Category("Settings"),
			Description("The percentage of the current drawing area in which HTML breaks can occur.")
			]
			public virtual int BreakZoneSize { get { return opts.BreakZoneSize; } set { opts.BreakZoneSize = value; } }

			[
			Category("Settings"),
			Description("The page break logic for HTML.")
			]
			public virtual HtmlBreakMethodType BreakMethod { get { return opts.BreakMethod; } set { opts.BreakMethod = value; } }

			/// <summary>
			/// Forwards to the parent, which stores the delegate on the Doc, so setting it here
			/// replaces the Doc's callback directly.
			/// </summary>
			[
			Category("Settings"),
			Description("The delegate called during HTML rendering.")
			]
			public virtual HtmlCallback HtmlCallback { get { return opts.HtmlCallback; } set { opts.HtmlCallback = value; } }

			[
			Category("Settings"),
			Description("The delegate called during HTML rendering.")
			]
			public virtual HtmlEmbedCallback HtmlEmbedCallback { get { return opts.HtmlEmbedCallback; } set { opts.HtmlEmbedCallback = value; } }

			/// <summary>
			/// Operations forward the same way, so their effects and exceptions are those of the
			/// parent methods.
			/// </summary>
			[
			Category("Operation"),
			Description("Clear all items from the page cache.")
			]
			public virtual void PageCacheClear()
			{
				opts.PageCacheClear();
			}

			[
			Category("Operation"),
			Description("Clear all expired items from the page cache.")
			]
			public virtual void PageCachePurge()
			{
				opts.PageCachePurge();
			}

			[
			Category("Operation"),
			Description("Convert external links to internal links wherever possible.")
			]
			public virtual void LinkPages()
			{
				opts.LinkPages();
			}

			/// <summary>
			/// Calls the parent's one-argument overload, which passes one reference twice, so the
			/// encoded string has no destination section.
			/// </summary>
			[
			Category("Operation"),
			Description("Convert external links to internal links.")
			]
			public virtual int LinkDestinations(IEnumerable<int> ids)
			{
				return opts.LinkDestinations(ids);
			}

			[
			Category("Operation"),
			Description("Convert external links to internal links.")
			]
			public virtual int LinkDestinations(IEnumerable<int> linkIDs, IEnumerable<int> destIDs, bool linkPages)
			{
				return opts.LinkDestinations(linkIDs, destIDs, linkPages);
			}

			[
			Category("Operation"),
			Description("Gets an array of the HTML IDs of tagged visible items.")
			]
			public virtual string[] GetTagIDs(Int32 id)
			{
				return opts.GetTagIDs(id);
			}

			[
			Category("Operation"),
			Description("Gets an array of the locations of tagged visible items.")
			]
			public virtual XRect[] GetTagRects(Int32 id)
			{
				return opts.GetTagRects(id);
			}

			[
			Category("Operation"),
			Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")
			]
			public virtual XRect[] GetTagUntransformedRects(Int32 id)
			{
				return opts.GetTagUntransformedRects(id);
			}

			[
			Category("Operation"),
			Description("Retrieves the HTTP status code.")
			]
			public virtual Int32 GetHttpStatusCode(Int32 id) { return opts.GetHttpStatusCode(id); }

			[
			Category("Operation"),
			Description("Retrieves the client side onload script return value.")
			]
			public virtual string GetScriptReturn(Int32 id) { return opts.GetScriptReturn(id); }

		}

		/// <summary>
		/// The same forwarding facade over a narrower set of members. Unlike the MSHTML wrapper it
		/// exposes Media. It lacks the cache, link, status and script-return operations and
		/// GetTagUntransformedRects.
		/// </summary>
		public class GeckoSubsetType
		{
			private XHtmlOptions opts;

			internal GeckoSubsetType(XHtmlOptions opts)
			{
				this.opts = opts;
			}

			[
			Category("Settings"),
			Description("Whether hyperlinks should be live.")
			]
			public virtual bool AddLinks { get { return opts.AddLinks; } set { opts.AddLinks = value; } }

			[
			Category("Settings"),
			Description("Whether movies and other active content should be live.")
			]
			public virtual bool AddMovies { get { return opts.AddMovies; } set { opts.AddMovies = value; } }

			[
			Category("Settings"),
			Description("Whether form fields should be live.")
			]
			public virtual bool AddForms { get { return opts.AddForms; } set { opts.AddForms = value; } }

			[
			Category("Settings"),
			Description("Whether the location of certain tags should be noted.")
			]
			public virtual bool AddTags { get { return opts.AddTags; } set { opts.AddTags = value; } }

			[
			Category("Settings"),
			Description("Whether font substitution should be used to reduce file size.")
			]
			public virtual bool FontSubstitute { get { return opts.FontSubstitute; } set { opts.FontSubstitute = value; } }

			[
			Category("Settings"),
			Description("Whether fonts should be embedded rather than referenced.")
			]
			public virtual bool FontEmbed { get { return opts.FontEmbed; } set { opts.FontEmbed = value; } }

			[
			Category("Settings"),
			Description("Whether embedded fonts should be subset.")
			]
			public virtual bool FontSubset { get { return opts.FontSubset; } set { opts.FontSubset = value; } }

			[
			Category("Settings"),
			Description("Whether fonts with restricted licensing should be protected from embedding.")
			]
			public virtual bool FontProtection { get { return opts.FontProtection; } set { opts.FontProtection = value; } }

			[
			Category("Settings"),
			Description("The quality of compression acceptable for continuous tone images such as JPEGs.")
			]
			public virtual int ImageQuality { get { return opts.ImageQuality; } set { opts.ImageQuality = value; } }

			[
			Category("Settings"),
			Description("The maximum amount of time allowed for obtaining a page (ms).")
			]
			public virtual int Timeout { get { return opts.Timeout; } set { opts.Timeout = value; } }

			[
			Category("Settings"),
			Description("A user name to be used for authentication.")
			]
			public virtual string LogonName { get { return opts.LogonName; } set { opts.LogonName = value; } }

			[
			Category("Settings"),
			Description("A password to be used for authentication.")
			]
			public virtual string LogonPassword { get { return opts.LogonPassword; } set { opts.LogonPassword = value; } }

			[
			Category("Settings"),
			Description("The minimum width to be used for auto-sized pages.")
			]
			public virtual int InitialWidth { get { return opts.InitialWidth; } set { opts.InitialWidth = value; } }

			[
			Category("Settings"),
			Description("The number of times a page should be retried if unavailable or invalid.")
			]
			public virtual int RetryCount { get { return opts.RetryCount; } set { opts.RetryCount = value; } }

			[
			Category("Settings"),
			Description("A script to be run after the page is loaded.")
			]
			public virtual string OnLoadScript { get { return opts.OnLoadScript; } set { opts.OnLoadScript = value; } }

			[
			Category("Settings"),
			Description("The request method for URL.")
			]
			public virtual UrlRequestMethodType RequestMethod { get { return opts.RequestMethod; } set { opts.RequestMethod = value; } }

			[
			Category("Settings"),
			Description("Whether to enable JavaScript and VBScript.")
			]
			public virtual bool UseScript { get { return opts.UseScript; } set { opts.UseScript = value; } }

			/// <summary>
			/// Forwards to the checked setter, so only Print or Screen are accepted. Pairing Screen
			/// with UseScript off makes ValidityCheck throw.
			/// </summary>
			[
			Category("Settings"),
			Description("The CSS media to use.")
			]
			public virtual MediaType Media { get { return opts.Media; } set { opts.Media = value; } }

			/// <summary>
			/// Only the tag-name and tag-rectangle reads are offered here; both read per-object
			/// data through the parent.
			/// </summary>
			[
			Category("Operation"),
			Description("Gets an array of the HTML IDs of tagged visible items.")
			]
			public virtual string[] GetTagIDs(Int32 id)
			{
				return opts.GetTagIDs(id);
			}

			[
			Category("Operation"),
			Description("Gets an array of the locations of tagged visible items.")
			]
			public virtual XRect[] GetTagRects(Int32 id)
			{
				return opts.GetTagRects(id);
			}

			/// <summary>
			/// Forwards like the other settings, to the same "1"/"0" key as the parent property.
			/// </summary>
			[
			Category("Settings"),
			Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")
			]
			public virtual bool MakeFieldNamesUnique { get { return opts.MakeFieldNamesUnique; } set { opts.MakeFieldNamesUnique = value; } }
		}
	}
	#endregion

}
