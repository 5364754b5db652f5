using System;
using System.Web;
using WebAlvetor.ABCpdf8.Objects;
using System.IO;
using WebAlvetor.ABCpdf8.Internal.Global;
using WebAlvetor.ABCpdf8.Atoms;
using System.Net;
using WebAlvetor.ABCpdf8.Internal.ImageCache;
using WebAlvetor.ABCpdf8.Internal.BinaryFilter;
using WebAlvetor.ABCpdf8.Internal.RemoteAgent;
using WebAlvetor.TaskGarden.Core;

namespace WebAlvetor.ABCpdf8.Internal.MSHtml
{
	internal static class DocAddMSHtml
	{
		// 
		// User-Agent used in requests for converting IE9 HTML into IE8 conforming HTML
		// 
		static readonly string _ie8UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; Trident/4.0)";

		// 
		// Renders the url in the out-of-process agent with doc HtmlOptions.PageCacheEnabled set to false,
		// then adds the staged result to doc
		// 
		private static int AddUrlOutProc(Doc doc, string url, bool paged, int width, bool disableCache, out string err)
		{
			// The temp file must outlive AddImageUrlStaged, which reads the agent's output from
			// tf.Path, so the add stays inside this using block.
			using (TempFile tf = new TempFile(".dat"))
			{
				// Don't cache agent renders; it's unlikely to repeat cached renders
				bool pageCache = doc.HtmlOptions.PageCacheEnabled;
				doc.HtmlOptions.PageCacheEnabled = false;

				// Render the url in the out-of-process Render Agent
				FirstStageRendererAgent.Render(
					url, paged, width, disableCache, tf.Path, doc.HtmlOptions);

				// Restore Page Cache setting
				doc.HtmlOptions.PageCacheEnabled = pageCache;

				// Add the rendered image staged
				return doc.mDoc.AddImageUrlStaged(url, paged, width, disableCache, out err, 2, tf.Path);
			}
		}

		// 
		// Wrapper for abcpdf.dll's private AddImageUrl
		// 
		private static int AddUrlImpl(Doc doc, string url, bool paged, int width, bool disableCache, out string err)
		{
			return doc.mDoc.AddImageUrl(url, paged, width, disableCache, out err);
		}
	
		// Figures out how to enable IE graphics on behalf of the current user.
		// For IE9 the default is to write keys to HKCU
		// 
		private static IEBootstrapMethod DecideIEBootstrapMethod(Doc doc)
		{
			// If 'IEPreferOutProc' was set, the caller wants us to try the out-of-process DLL Hook method above all
			// 
			if (doc.GetInfoInt(0, "IEPreferOutProc") != 0)
			{
				return IEBootstrapMethod.OutProcDllHook;
			}

			IEBootstrapMethod value = (IEBootstrapMethod)doc.GetInfoInt(0, "MSHtmlBootstrap");

			//
			// If the caller specified one of the legacy methods then we'll respect that
			//
			if (value == IEBootstrapMethod.OutProcDllHook ||
				value == IEBootstrapMethod.HackRegistry ||
				value == IEBootstrapMethod.WriteToRegistry)
			{
				return value;
			}

			//
			// No method was specified. If this is IE9 then attempt to configure and use the optimal solution, HKCU registry writes
			//
			if (IEMediator.IsIE9)
			{
				return IEBootstrapMethod.WriteToRegistry;
			}

			//
			// No method specified and this is (presumably) IE 8 or earlier - do nothing
			//
			return IEBootstrapMethod.DoNothing;
		}

		// Bootstrapping IE's GDI module involves rendering a little bit of HTML to doc
		// There is a penalty for doing this so we want to do this as infrequently as possible, hence this flag
		// The value of this flag is irrelevant when the bootstrap method is DoNothing
		// 
		private enum IEBootstrapMethod
		{
			DoNothing        = 0,
			OutProcDllHook   = 1,
			HackRegistry     = 2,
			WriteToRegistry  = 3,
			InProcDllHook    = 4
			}

		/// <summary>
		/// Set only after a bootstrap attempt completes. It is process-wide, so the method is
		/// chosen from the options of the first Doc that gets here.
		/// </summary>
		private static bool sBootstrappedIE9;

		// 
		// Renders some HTML once so future renders won't hang shortly after process start-up
		// 
		private static void AddDummyHtml()
		{
			ClassicAspLiberator.Run(delegate
				{
					using (Doc doc = new Doc())
					using (TempFile tf = new TempFile(".html"))
					{
						File.WriteAllText(tf.Path, "hello world");
						
						// don't wait for background downloads during bootstrapping since we're not interested in the output of this method
						doc.HtmlOptions.HostWebBrowser = false;

						string err;
						// Output is discarded. Caching is disabled and paged is false because only
						// the engine's start-up side effects matter.
						int id = AddUrlImpl(doc, tf.Uri, false, 0, true, out err);

						// If this Gdi registry hack as failed then there's nothing we can do
						if ((id == 0) && IERegistryReader.IsHklmOnly)
						{
							throw PDFException.Create("Failed to configure MSHTML engine due to the presence of " +
													  "registry key HKLM\\SOFTWARE\\Policies\\Microsoft\\Windows\\CurrentVersion\\Internet Settings\\Security_HKLM_only. " +
													  "Please refer to the 'MSHtmlBootstrap' option for an alternative configuration method.");
						}
					}
				});
		}

		private static void BootstrapIEIfNeeded(Doc doc)
		{
			// DoNothing and OutProcDllHook also set the flag, so the choice is never revisited. If
			// AddDummyHtml throws, the flag stays false and the next call tries again.
			if (sBootstrappedIE9)
			{
				return;
			}

			IEBootstrapMethod ibm = DecideIEBootstrapMethod(doc);
			switch (ibm)
			{
				case IEBootstrapMethod.HackRegistry:
					using (new IEMediator.GdiRegistryHack())
					{
						AddDummyHtml();
					}
					break;

				case IEBootstrapMethod.InProcDllHook:
					IEMediator.Hijack();
					break;

				case IEBootstrapMethod.WriteToRegistry:
					// designating IE as an alternate GDI and rendering something once appears to solve the problem of initial 0byte renders
					IEMediator.ConfigureIEForGdi();
					AddDummyHtml();
					break;

				case IEBootstrapMethod.DoNothing: break;
				case IEBootstrapMethod.OutProcDllHook: break;
			}

			sBootstrappedIE9 = true;
		}


		// 
		// Adds a url's contents to doc
		// 
		public static int AddUrl(Doc doc, string url, bool paged, int width, bool disableCache, out string err)
		{
			// Throws for relative or malformed urls. File urls are checked for existence before
			// any rendering starts.
			Uri uri = new Uri(url);
			if (uri.IsFile && !File.Exists(uri.LocalPath))
			{
				throw PDFException.Create("File does not exist: " + url);
			}

			// Set IE version-specific doc options
			SetIEVersionSpecificOptions(doc);

			// If the caller wants to attempt the out-of-process DLL hook then let's shortcut the rest of this method
			if (DecideIEBootstrapMethod(doc) == IEBootstrapMethod.OutProcDllHook)
			{
				return AddUrlOutProc(doc, url, paged, width, disableCache, out err);
			}

			// ensure bootstrapping occurs for IE9
			BootstrapIEIfNeeded(doc);

			// Do a preemptive strike if doc doesn't support the requested features
			if (IEMediator.IsIE9)
			{
				// On IE9, POST requests and extra headers go straight to the download-and-rewrite
				// path.
				if (doc.HtmlOptions.RequestMethod == UrlRequestMethodType.Post || !String.IsNullOrEmpty(doc.HtmlOptions.HttpAdditionalHeaders))
				{
					return AddUrlMassaged(doc, url, paged, width, disableCache, out err);
				}
			}

			// 
			// Always call AddImageUrl() first.
			// 
			string inErr = "";
			int id = 0;

			id = AddUrlImpl(doc, url, paged, width, disableCache, out inErr);

			// 
			// Error Recovery
			// If IE9 rendered the user's url in IE7 compatibility mode... the page might need IE8/IE9 processing to enable modern GDI support; redo it  
			//
			if(id == 0 &&
				inErr != null && 
				inErr.Contains("ABCPDF_INTERNAL_MSHTML_RENDERED_IN_IE9_MODE"))
			{
				return AddUrlMassaged(doc, url, paged, width, disableCache, out err);
			}

			err = inErr;
			return id;
		}

		private static void SetIEVersionSpecificOptions(Doc doc)
		{
			// Applies only below IE 8. IE 8 and later leave AddImagePolicy untouched.
			if (IEMediator.IEVersion.Major < 8)
			{
				// For some reason <object> tags containing data: URIs render as empty space; AddImagePolicy of 1 is a workaround
				doc.SetInfo(0, "AddImagePolicy", 1);
			}
		}

		// 
		// A very inefficient way to massage HTML into a format that can be rendered by IE8 beginning with quirks mode;
		// try as a last resort as (hopefully) the first bit of HTML a web server returns will announce its version.
		// 
		private static int AddUrlMassaged(Doc doc, string url, bool paged, int width, bool disableCache, out string err)
		{
			using (TempFile downloadFile = new TempFile(".html"))
			{
				//Download HTML using WebClient
				using (ABCWebClient webClient = new ABCWebClient(doc.HtmlOptions, _ie8UserAgent))
				using (FileStream downloadStream = new FileStream(downloadFile.Path, FileMode.OpenOrCreate))
				{
					// The downloaded copy is rewritten to declare X-UA-Compatible 8 and requested
					// with the IE8 User-Agent, so the render starts from IE8 mode. The local file
					// is rendered rather than url.
					webClient.DownloadHtmlToFile(
						url,
						downloadStream,
						new IBinaryFilter[] { new ChangeXUACompatibleFilter("8") });
					downloadStream.Close();

					// Open the resulting file
					return AddUrlImpl(doc, new Uri(downloadFile.Path).AbsoluteUri, paged, width, disableCache, out err);

				}
			}
		}

		// 
		// Adds a string of html to doc; doesn't resolve relative references.
		// 
		public static int AddHtml(Doc doc, string html, bool paged, int width, bool disableCache, out string err)
		{
			// For now, until we can cache streams, just suppress caching
			disableCache = true;

			using (TempFile tf = new TempFile(".html"))
			{
				NHtml.SaveHtmlToFileForIE(html, tf.Path, out err);
				// A non-null err means the save failed. Nothing is added and 0 is returned.
				if (err != null)
				{
					return 0;
				}

				// The temp file exists at this point, so the file-existence check in AddUrl
				// passes.
				return AddUrl(doc, tf.Uri, paged, width, disableCache, out err);
			}
		}
	}
}
