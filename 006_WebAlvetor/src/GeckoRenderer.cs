/*
 * Renders an HTML string or a URL with a native Gecko engine and returns the native image handle,
 * or 0 when no image could be made. RenderHtml writes the markup to a temporary file and passes
 * that file's URI to RenderUrl. RenderUrl first works out a width, and it may download the page to
 * a local file. A first native call fills a RenderResult with pixels and a size in points. Later
 * native calls are fed by a GeckoImageStream until one succeeds or the retries run out. Failures
 * are kept in lastError and read through GetError.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.ImageGlue;
using WebAlvetor.ImageGlue.Internal;

sealed class GeckoRenderer
{
	NativeHandle5 native;
	PropertyBag properties;
	ConnectionOptions options;
	int resolution;
	/// <summary>
	/// Set on each failing path of RenderUrl, and reassigned on every pass of its retry loop.
	/// </summary>
	Exception lastError;

	public GeckoRenderer(NativeHandle5 handle, ConnectionOptions connectionOptions, int dpi)
	{
		native = handle;
		properties = new PropertyBag(native);
		options = connectionOptions;
		resolution = dpi;
	}

	public Exception GetError()
	{
		return lastError;
	}

	public int RenderHtml(string html)
	{
		// Disposed only when this method returns, so the file outlives the whole RenderUrl call
		// that reads it.
		using var tempFile = new TempFile(ManifestStrings.ResolveString(-42183834));

		// The writer is closed before rendering so that all of the UTF-8 text is flushed to the
		// file.
		using (var query = new StreamWriter(tempFile.Open(), Encoding.UTF8))
		{
			query.Write(html);
		}

		return RenderUrl(new Uri(tempFile.GetPath()).AbsoluteUri);
	}

	public int RenderUrl(string url)
	{
		if (String.IsNullOrEmpty(url))
		{
			lastError = IGException.Create(ManifestStrings.ResolveString(-42183822));

			return 0;
		}

		double width;

		// A zero resolution takes the width from the element properties. Any other value is scaled
		// directly.
		if (resolution == 0)
		{
			switch ((CssMediaType)(properties.Weight()))
			{
				case CssMediaType.BuiltIn:
				{
					width = new NativeRect.NativeRectView(native.GetPadding()).GetWidth();

					break;
				}

				case CssMediaType.Document:
				{
					// Scales by 72/96, so 960 becomes 720.
					width = properties.Opacity() * 72d / 96d;

					break;
				}

				default:
				{
					lastError = IGException.Create(ManifestStrings.ResolveString(-42183867));

					return 0;
				}
			}
		}
		else
		{
			width = resolution * 72d / 96d;
		}

		TempFile tempFile = null;

		GeckoRuntime.GeckoImageStream stream = null;

		int result;

		try
		{
			var data = new RenderResult();

			HttpStatusCode statusCode = default;

			var label = properties.Label();

			var mediaType = (CssMediaType)(properties.Weight());

			// The page is fetched to a local file first for the Document media type, when Priority
			// is 1, or when the label fails the header check. The HTTP status is kept and passed
			// to the later native call.
			if (mediaType == CssMediaType.Document || properties.Priority() == 1 || CookieAwareWebClient.IsMalformedHeaderBlock(label))
			{
				tempFile = new TempFile(ManifestStrings.ResolveString(-42183834));

				using (var client = new CookieAwareWebClient(properties, ManifestStrings.ResolveString(-42183772), label))
				{
					using (var file = new FileStream(tempFile.GetPath(), FileMode.OpenOrCreate))
					{
						// Only the Document media type passes a NamedElement5 locator to the
						// download.
						client.DownloadDocument(url, file, mediaType == CssMediaType.Document ? new ByteRangeLocatorBase[] { new NamedElement5() } : null);
					}

					var response = client.GetLastResponse() as HttpWebResponse;

					if (response != null)
					{
						statusCode = response.StatusCode;
					}
				}

				// From here on the engine loads the downloaded copy, not the remote URL.
				url = new Uri(tempFile.GetPath()).AbsoluteUri;
			}

			data.pixelData = null;
			data.widthPoints = 0d;
			data.heightPoints = 0d;

			string error = null;

			// First pass: the callback fills data with the pixel bytes and the page size in
			// points. The handle this call returns is not kept.
			native.AddImageUrlGecko(width, 0d, data.pixelData, -201504, new NativeCallback(data.ReadCallbackData), IntPtr.Zero, out error);

			int handle = 0;

			GeckoRuntime runtime = null;

			if (error == null)
			{
				double pageWidth;

				double pageHeight;

				// Converts points to millimetres (127/360 = 25.4/72) and adds 0.001, so 720 points
				// gives 254.001.
				pageWidth = (data.widthPoints * 127d) / 360d + 1d / 1000d;
				pageHeight = (data.heightPoints * 127d) / 360d + 1d / 1000d;

				var startFlag = native.GetBoolAttribute(0, ManifestStrings.ResolveString(-42183689));

				runtime = new GeckoRuntime(properties, options);

				stream = new GeckoRuntime.GeckoImageStream(runtime, url, data.pixelData, pageWidth, pageHeight);

				stream.Start(startFlag);

				int retries;

				// Without options the loop allows three retries after the first attempt.
				retries = options != null ? options.RetryCount : 3;

				while (true)
				{
					lastError = runtime.GetLastException();

					if (lastError == null)
					{
						error = null;

						// Releases the image from an earlier failed pass before a new one is made.
						if (handle != 0)
						{
							native.Release(handle);
						}

						try
						{
							handle = native.AddImageUrlGecko(data.widthPoints, data.heightPoints, data.pixelData, (int)(statusCode), new NativeCallback(stream.FillBuffers), IntPtr.Zero, out error);
						}
						catch (Exception ex)
						{
							lastError = ex;
						}
					}

					// Stops on success or when retries reach zero, so a handle from a failed call
					// can still be returned.
					if ((error == null && lastError == null) || retries <= 0)
					{
						break;
					}

					// The stream has no further chunk and the runtime reported nothing. Only one
					// particular error string restarts the stream from scratch; any other error
					// ends the loop.
					if (!stream.TakeNextChunk() && runtime.GetLastException() == null)
					{
						if (!String.Equals(error, ManifestStrings.ResolveString(-42183719)))
						{
							break;
						}

						stream.MarkClosed(false);
						stream.Dispose();

						stream = new GeckoRuntime.GeckoImageStream(runtime, url, data.pixelData, pageWidth, pageHeight);

						stream.Start(startFlag);
					}

					retries--;
				}

				stream.MarkClosed(true);
				stream.Dispose();
				stream = null;
			}

			if (error != null)
			{
				// The error is returned with its handle unless the runtime also failed and the
				// error equals one specific string. In that case the runtime exception is reported
				// below instead.
				if ((runtime == null || runtime.GetLastException() == null || !String.Equals(error, ManifestStrings.ResolveString(-42184645))))
				{
					lastError = IGException.Create(error, runtime == null ? null : runtime.GetLastException());

					return handle;
				}
			}

			// runtime cannot be null here, because a null runtime means error was set and the
			// method has already returned.
			if (runtime.GetLastException() != null)
			{
				if (error != null || lastError != null)
				{
					lastError = runtime.GetLastException();
				}
			}

			result = handle;
		}
		finally
		{
			// Runs on every exit, including the early error return, so the temporary file and any
			// live stream are disposed.
			if (tempFile != null)
			{
				tempFile.Dispose();
			}

			if (stream != null)
			{
				stream.Dispose();
			}
		}

		return result;
	}

	sealed class RenderResult
	{
		public byte[] pixelData;
		public double widthPoints;
		public double heightPoints;

		public RenderResult()
		{
		}

		/// <summary>
		/// Unpacks the native record in this order: a pointer to the pixel bytes, their Int32
		/// length right after it, then width and height as doubles.
		/// </summary>
		internal void ReadCallbackData(IntPtr context, IntPtr data)
		{
			var query = NativeInterop.ReadIntPtrAt(data);

			int pointerSize;

			pointerSize = Marshal.SizeOf(typeof(IntPtr));

			var offset = NativeInterop.ReadInt32At(data, pointerSize);

			if (query != IntPtr.Zero)
			{
				pixelData = new byte[offset];
			}

			NativeInterop.CopyArray(query, pixelData, 0, offset);

			// The doubles start right after the int with no padding, at offsets 12 and 20 when
			// pointers are 8 bytes.
			offset = pointerSize + Marshal.SizeOf(typeof(int));

			widthPoints = BitConverter.Int64BitsToDouble(NativeInterop.ReadInt64At(data, offset));
			heightPoints = BitConverter.Int64BitsToDouble(NativeInterop.ReadInt64At(data, offset + Marshal.SizeOf(typeof(double))));
		}
	}
}
