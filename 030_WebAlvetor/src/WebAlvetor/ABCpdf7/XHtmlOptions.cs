/*
 * Exposes the HTML-rendering settings and operations of a Doc as typed members. None of the
 * settings are stored here. Each one lives in the owning Doc's info store under a fixed string key
 * with object id 0, so every property access is a call into mDoc, and several instances built over
 * one Doc see the same values. Flags are stored as the text "1" or "0", and numbers and enums as
 * integers, while the two callbacks are held in fields of the Doc itself. The operation methods
 * either query a key for its effect or, as LinkDestinations does, encode ids into a string, invoke
 * the inner document and turn a returned error string into an exception.
 */
using System;
using System.Text;
using System.Globalization;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf7
{
	/// <summary>
	/// Holds no state besides the Doc reference. Its constructor is internal, so instances are
	/// created only from code in the same assembly, wrapping an existing Doc.
	/// </summary>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("XHtmlOptions Class.")]
	class XHtmlOptions
	{
		#region Public Members

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The width of the virtual browser in pixels.")]
		virtual public int BrowserWidth
		{
			// Id 0 addresses document-wide settings rather than a particular object. The integer
			// is passed through unchanged in both directions, with no range check here.
			get { return mDoc.GetInfoInt(0, "XHTMLWidth"); }
			set { mDoc.SetInfo(0, "XHTMLWidth", value); }
		}

		[System.ComponentModel.Description("A user name to be used for authentication.")]
		[System.ComponentModel.Category("Settings")]
		virtual public string LogonName
		{
			// Strings are passed through as they are, so whatever GetInfo yields for an unset key
			// is returned unchanged.
			get { return mDoc.GetInfo(0, "UserName"); }
			set { mDoc.SetInfo(0, "UserName", value); }
		}

		[System.ComponentModel.Description("A password to be used for authentication.")]
		[System.ComponentModel.Category("Settings")]
        virtual public string LogonPassword
		{
			get { return mDoc.GetInfo(0, "Password"); }
			set { mDoc.SetInfo(0, "Password", value); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether hyperlinks should be live.")]
		virtual public bool AddLinks
		{
			// Only the exact text "1" reads as true. A stored "0", an empty string or any other
			// text reads as false, and the setter writes only "1" or "0". Every flag property
			// below uses this same encoding.
			get { return mDoc.GetInfo(0, "AddLinks") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "AddLinks", value ? "1" : "0"); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether form fields should be live.")]
		virtual public bool AddForms
		{
			get { return mDoc.GetInfo(0, "AddForms") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "AddForms", value ? "1" : "0"); }
		}

		[System.ComponentModel.Description("Whether movies and other active content should be live.")]
		[System.ComponentModel.Category("Settings")]
		virtual public bool AddMovies
		{
			get { return mDoc.GetInfo(0, "AddMovies") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "AddMovies", value ? "1" : "0"); }
		}

		[System.ComponentModel.Description("Whether the location of certain tags should be noted.")]
		[System.ComponentModel.Category("Settings")]
		virtual public bool AddTags
		{
			get { return mDoc.GetInfo(0, "AddTags") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "AddTags", value ? "1" : "0"); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether hyperlinks with targets should be allowed to open in a new browser window.")]
		virtual public bool TargetLinks
		{
			get { return mDoc.GetInfo(0, "TargetLinks") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "TargetLinks", value ? "1" : "0"); }
		}

		[System.ComponentModel.Description("Whether the values of form elements, except radio buttons, with the same name are distinct.")]
		[System.ComponentModel.Category("Settings")]
		virtual public bool MakeFieldNamesUnique
		{
			get { return mDoc.GetInfo(0, "MakeFieldNamesUnique") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "MakeFieldNamesUnique", value ? "1" : "0"); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether font substitution should be used to reduce file size.")]
		virtual public bool FontSubstitute
		{
			// The stored key (SubstituteFonts) differs from the property name, and it is the key
			// that must stay in step with the Doc side.
			get { return mDoc.GetInfo(0, "SubstituteFonts") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "SubstituteFonts", value ? "1" : "0"); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether fonts should be embedded rather than referenced.")]
		virtual public bool FontEmbed
		{
			// The stored key here is AutoEmbedFonts, not the property name.
			get { return mDoc.GetInfo(0, "AutoEmbedFonts") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "AutoEmbedFonts", value ? "1" : "0"); }
		}

		[System.ComponentModel.Description("Whether embedded fonts should be subset.")]
		[System.ComponentModel.Category("Settings")]
		virtual public bool FontSubset
		{
			get { return mDoc.GetInfo(0, "SubsetFonts") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "SubsetFonts", value ? "1" : "0"); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether fonts with restricted licensing should be protected from embedding.")]
		virtual public bool FontProtection
		{
			get { return mDoc.GetInfo(0, "FontProtection") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "FontProtection", value ? "1" : "0"); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The quality of compression acceptable for continuous tone images such as JPEGs.")]
		virtual public int ImageQuality
		{
			get { return mDoc.GetInfoInt(0, "ImageQuality"); }
			set { mDoc.SetInfo(0, "ImageQuality", value); }
		}

		[System.ComponentModel.Description("The maximum amount of time allowed for obtaining a page (ms).")]
		[System.ComponentModel.Category("Settings")]
		virtual public int Timeout
		{
			// The key is URLTimeout, and per the description the value is in milliseconds.
			get { return mDoc.GetInfoInt(0, "URLTimeout"); }
			set { mDoc.SetInfo(0, "URLTimeout", value); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The minimum number of content items required for a page to be valid.")]
		virtual public int ContentCount
		{
			get { return mDoc.GetInfoInt(0, "ContentCount"); }
			set { mDoc.SetInfo(0, "ContentCount", value); }
		}

		[System.ComponentModel.Description("The number of times a page should be retried if unavailable or invalid.")]
		[System.ComponentModel.Category("Settings")]
		virtual public int RetryCount
		{
			// The key is AutoRetryCount.
			get { return mDoc.GetInfoInt(0, "AutoRetryCount"); }
			set { mDoc.SetInfo(0, "AutoRetryCount", value); }
		}

		[System.ComponentModel.Description("Whether content should be rendered in multipaged format.")]
		[System.ComponentModel.Category("Settings")]
		virtual public bool Paged
		{
			// The key is XHTMLPaged.
			get { return mDoc.GetInfo(0, "XHTMLPaged") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "XHTMLPaged", value ? "1" : "0"); }
		}

		[System.ComponentModel.Description("Whether content should be rendered in multipaged format.")]
		[System.ComponentModel.Category("Settings")]
		virtual public bool HideBackground
		{
			get { return mDoc.GetInfo(0, "HideHTMLBackground") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "HideHTMLBackground", value ? "1" : "0"); }
		}

		[System.ComponentModel.Description("Additional HTTP headers to send in the request.")]
		[System.ComponentModel.Category("Settings")]
		virtual public string HttpAdditionalHeaders
		{
			get { return mDoc.GetInfo(0, "HTTPAdditionalHeaders"); }
			set { mDoc.SetInfo(0, "HTTPAdditionalHeaders", value); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("A script to be run after the page is loaded.")]
		virtual public string OnLoadScript
		{
			get { return mDoc.GetInfo(0, "OnLoadScript"); }
			set { mDoc.SetInfo(0, "OnLoadScript", value); }
		}

		[System.ComponentModel.Description("The request method for URL.")]
		[System.ComponentModel.Category("Settings")]
		virtual public UrlRequestMethodType RequestMethod
		{
			// The stored integer is cast straight to the enum, so a number with no named member
			// comes back as that raw value rather than failing. The setter stores the enum's
			// integer value.
			get { return (UrlRequestMethodType)(mDoc.GetInfoInt(0, "URLRequestMethod")); }
			set { mDoc.SetInfo(0, "URLRequestMethod", (int)value); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to disable automatic cookies.")]
		virtual public bool NoCookie
		{
			get { return mDoc.GetInfo(0, "NoCookie") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "NoCookie", value ? "1" : "0"); }
		}

		[System.ComponentModel.Description("The conditions under which to coerce a vector output.")]
		[System.ComponentModel.Category("Settings")]
		virtual public HtmlRenderConditions CoerceVector
		{
			// Uses the same raw integer cast as RequestMethod, so any stored number round-trips as
			// an HtmlRenderConditions value.
			get { return (HtmlRenderConditions)mDoc.GetInfoInt(0, "CoerceVector"); }
			set { mDoc.SetInfo(0, "CoerceVector", (int)value); }
		}

		[System.ComponentModel.Description("The conditions under which to disable vector-output coercion.")]
		[System.ComponentModel.Category("Settings")]
		virtual public HtmlRenderConditions DisableVectorCoercion
		{
			get { return (HtmlRenderConditions)mDoc.GetInfoInt(0, "DisableVectorCoercion"); }
			set { mDoc.SetInfo(0, "DisableVectorCoercion", (int)value); }
		}

		[System.ComponentModel.Description("Whether to host a WebBrowser control.")]
		[System.ComponentModel.Category("Settings")]
		virtual public bool HostWebBrowser
		{
			get { return mDoc.GetInfo(0, "HostWebBrowser") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "HostWebBrowser", value ? "1" : "0"); }
		}

		[System.ComponentModel.Description("Whether to deactivate the WebBrowser.")]
		[System.ComponentModel.Category("Settings")]
		virtual public bool DeactivateWebBrowser
		{
			get { return mDoc.GetInfo(0, "DeactivateWebBrowser") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "DeactivateWebBrowser", value ? "1" : "0"); }
		}

		[System.ComponentModel.Description("Whether to enable JavaScript and VBScript.")]
		[System.ComponentModel.Category("Settings")]
		virtual public bool UseScript
		{
			get { return mDoc.GetInfo(0, "UseScript") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "UseScript", value ? "1" : "0"); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to enable ActiveX.")]
		virtual public bool UseActiveX
		{
			get { return mDoc.GetInfo(0, "UseActiveX") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "UseActiveX", value ? "1" : "0"); }
		}

		[System.ComponentModel.Description("Whether to enable Java.")]
		[System.ComponentModel.Category("Settings")]
		virtual public bool UseJava
		{
			get { return mDoc.GetInfo(0, "UseJava") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "UseJava", value ? "1" : "0"); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to enable Video.")]
		virtual public bool UseVideo
		{
			get { return mDoc.GetInfo(0, "UseVideo") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "UseVideo", value ? "1" : "0"); }
		}

		[System.ComponentModel.Description("Whether all items of content should be re-downloaded.")]
		[System.ComponentModel.Category("Settings")]
		virtual public bool UseResync
		{
			get { return mDoc.GetInfo(0, "UseResync") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "UseResync", value ? "1" : "0"); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether any proxy servers should re-request items of content.")]
		virtual public bool UseNoCache
		{
			get { return mDoc.GetInfo(0, "UseNoCache") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "UseNoCache", value ? "1" : "0"); }
		}

		[System.ComponentModel.Description("Whether the page cache should be searched first.")]
		[System.ComponentModel.Category("Settings")]
		virtual public bool PageCacheEnabled
		{
			// The key is XHTMLUseCache.
			get { return mDoc.GetInfo(0, "XHTMLUseCache") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "XHTMLUseCache", value ? "1" : "0"); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The length of time that pages can be held in the cache (ms).")]
		virtual public int PageCacheExpiry
		{
			// The key is CacheExpiryMS, in milliseconds per the description.
			get { return mDoc.GetInfoInt(0, "CacheExpiryMS"); }
			set { mDoc.SetInfo(0, "CacheExpiryMS", value); }
		}

		[System.ComponentModel.Description("The number of pages that can be held in the cache.")]
		[System.ComponentModel.Category("Settings")]
		virtual public int PageCacheSize
		{
			get { return mDoc.GetInfoInt(0, "CacheSize"); }
			set { mDoc.SetInfo(0, "CacheSize", value); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The maximum size at which an image may be regarded as atomic.")]
		virtual public int MaxAtomicImageSize
		{
			get { return mDoc.GetInfoInt(0, "MaxAtomicImageSize"); }
			set { mDoc.SetInfo(0, "MaxAtomicImageSize", value); }
		}

		[System.ComponentModel.Description("Whether HTML pages are marked up before conversion to PDF.")]
		[System.ComponentModel.Category("Settings")]
		virtual public bool DoMarkup
		{
			get { return mDoc.GetInfo(0, "MarkupHTML") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "MarkupHTML", value ? "1" : "0"); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to automatically clip redundant content at the end of the page.")]
		virtual public bool AutoTruncate
		{
			get { return mDoc.GetInfo(0, "AutoTruncateHTML") == "1" ? true : false; }
			set { mDoc.SetInfo(0, "AutoTruncateHTML", value ? "1" : "0"); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The minimum width to be used for auto-sized pages.")]
		virtual public int InitialWidth
		{
			get { return mDoc.GetInfoInt(0, "InitialWidthHTML"); }
			set { mDoc.SetInfo(0, "InitialWidthHTML", value); }
		}

		[System.ComponentModel.Description("The percentage of the current drawing area in which HTML breaks can occur.")]
		[System.ComponentModel.Category("Settings")]
		virtual public int BreakZoneSize
		{
			get { return mDoc.GetInfoInt(0, "BreakZoneSize"); }
			set { mDoc.SetInfo(0, "BreakZoneSize", value); }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The page break logic for HTML.")]
		virtual public HtmlBreakMethodType BreakMethod
		{
			get { return (HtmlBreakMethodType)(mDoc.GetInfoInt(0, "BreakMethod")); }
			set { mDoc.SetInfo(0, "BreakMethod", (int)value); }
		}

		[System.ComponentModel.Description("The delegate called during HTML rendering.")]
		[System.ComponentModel.Category("Settings")]
		virtual public HtmlCallback HtmlCallback
		{
			// Unlike the settings, the callback sits in a field of the Doc rather than in its info
			// store, so it bypasses GetInfo and is shared with any code that uses
			// mDoc.mHtmlCallback.
			get { return mDoc.mHtmlCallback; }
			set { mDoc.mHtmlCallback = value; }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The delegate called during HTML rendering.")]
		virtual public HtmlEmbedCallback HtmlEmbedCallback
		{
			// Stored in a Doc field, like HtmlCallback.
			get { return mDoc.mHtmlEmbedCallback; }
			set { mDoc.mHtmlEmbedCallback = value; }
		}

		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Clear all items from the page cache.")]
		virtual public void PageCacheClear()
		{
			// The returned integer is discarded. Querying this key is how the clear is requested,
			// so the call is made only for its effect.
			mDoc.GetInfoInt(0, "ClearCache");
		}

		[System.ComponentModel.Description("Clear all expired items from the page cache.")]
		[System.ComponentModel.Category("Operation")]
		virtual public void PageCachePurge()
		{
			// Same pattern as PageCacheClear, using the PurgeCache key.
			mDoc.GetInfoInt(0, "PurgeCache");
		}

		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Convert external links to internal links wherever possible.")]
		virtual public void LinkPages()
		{
			// Same query-for-effect pattern, with the LinkPages key.
			mDoc.GetInfoInt(0, "LinkPages");
		}

		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Convert external links to internal links.")]
		virtual public int LinkDestinations(IEnumerable<int> ids)
		{
			// Passing the same sequence twice makes the reference check in the three-argument
			// overload skip the destination list. Only the link ids are sent, and linkPages is
			// false.
			return LinkDestinations(ids, ids, false);
		}

		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Convert external links to internal links.")]
		virtual public int LinkDestinations(IEnumerable<int> linkIDs, IEnumerable<int> destIDs, bool linkPages)
		{
			// Builds the argument text: the link ids separated by single spaces, then a ';' and
			// the destination ids in the same form, but only when a separate destination sequence
			// is given. For linkIDs {3, 7} and destIDs {10} it yields "3 7;10". With one shared
			// sequence {3, 7} it yields "3 7".
			StringBuilder sb = new StringBuilder();

			// The sep flag puts a space before every id except the first, so there is no leading
			// or trailing space.
			bool sep = false;
			foreach (int i in linkIDs)
			{
				if (sep) sb.Append(' ');
				// Invariant formatting keeps the digits and minus sign independent of the current
				// culture, so -5 is always written "-5".
				sb.Append(i.ToString(NumberFormatInfo.InvariantInfo));
				sep = true;
			}
			// Compares references, not contents. Two distinct sequences holding equal ids still
			// append the ';' part, and an empty linkIDs with destIDs {10} yields ";10".
			if ((object)destIDs != (object)linkIDs)
			{
				// Resetting sep makes the destination list start directly after the ';' with no
				// space.
				sep = false;
				sb.Append(';');
				foreach (int i in destIDs)
				{
					if (sep) sb.Append(' ');
					sb.Append(i.ToString(NumberFormatInfo.InvariantInfo));
					sep = true;
				}
			}

			string errStr;
			// Calls the inner document directly with object id 0 and linkPages encoded as 1 or 0.
			// A failure comes back in errStr rather than as an exception from this call.
			string resStr = mDoc.mDoc.InvokeMethod(WebAlvetor.ABCpdf8.Internal.XMethod.LinkDests, 0, linkPages ? 1 : 0, sb.ToString(), out errStr);
			// Keeps mDoc reachable until the inner call has returned, so the Doc cannot be
			// collected and finalized while its inner document is still in use.
			GC.KeepAlive(mDoc);
			// Any non-null error text becomes an exception built from that message, and resStr is
			// then ignored.
			if (errStr != null)
				throw WebAlvetor.ABCpdf8.Internal.PDFException.Create(errStr);
			int result;
			// The parse's success flag is ignored, so a result that is not a number returns
			// whatever the helper leaves in result.
			WebAlvetor.ABCpdf8.Internal.Utilities.TryParseInt32(resStr, out result);
			return result;
		}

		[System.ComponentModel.Description("Gets an array of the HTML IDs of tagged visible items.")]
		[System.ComponentModel.Category("Operation")]
		virtual public string[] GetTagIDs(int id)
		{
			// Unlike the settings, this reads per-object info for the given id. The helper splits
			// the returned text on ';' and unescapes the items.
			string str = mDoc.GetInfo(id, "taggednames;");
			return WebAlvetor.ABCpdf8.Internal.Utilities.UnescapeStringToStringArray(str, ";");
		}

		[System.ComponentModel.Description("Gets an array of the locations of tagged visible items.")]
		[System.ComponentModel.Category("Operation")]
		virtual public XRect[] GetTagRects(int id)
		{
			string str = mDoc.GetInfo(id, "taggedrects;");
			// An empty result gives an empty array rather than one rectangle parsed from an empty
			// string.
			if (str == "") return new XRect[0];
			// Each ';'-separated piece is handed to the XRect string constructor, so "a;b" gives
			// two rectangles in stored order.
			string[] sa = str.Split(new char[] { ';' });
			int n = sa.Length;
			XRect[] xr = new XRect[n];
			for (int i = 0; i < n; i++) xr[i] = new XRect(sa[i]);
			return xr;
		}

		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Gets an array of the locations of tagged visible items before Doc.Transform is applied.")]
		virtual public XRect[] GetTagUntransformedRects(int id)
		{
			// Same parsing as GetTagRects, but with the key for positions taken before the
			// document transform is applied.
			string str = mDoc.GetInfo(id, "taggeduntransrects;");
			if (str == "") return new XRect[0];
			string[] sa = str.Split(new char[] { ';' });
			int n = sa.Length;
			XRect[] xr = new XRect[n];
			for (int i = 0; i < n; i++) xr[i] = new XRect(sa[i]);
			return xr;
		}

		[System.ComponentModel.Category("Operation")]
		[System.ComponentModel.Description("Retrieves the HTTP status code.")]
		virtual public int GetHttpStatusCode(int id)
		{
			// Reads the status recorded for the object with this id, not the document-wide id 0
			// used by the settings.
			return mDoc.GetInfoInt(id, "HTTPStatusCode");
		}

		[System.ComponentModel.Description("Retrieves the client side onload script return value.")]
		[System.ComponentModel.Category("Operation")]
		virtual public string GetScriptReturn(int id)
		{
			// Also per object: the onload script's return value is looked up for the given id and
			// returned as stored.
			return mDoc.GetInfo(id, "ScriptReturn");
		}

		#endregion

		#region Private Members

		/// <summary>
		/// The Doc that every member reads and writes. In the shown code it is set only by the
		/// constructor.
		/// </summary>
		internal Doc mDoc;

		internal XHtmlOptions(Doc inDoc)
		{
			// Only the reference is kept and no settings are copied, so changes made through the
			// Doc are seen here and vice versa.
			mDoc = inDoc;
		}

		#endregion
	}
}
