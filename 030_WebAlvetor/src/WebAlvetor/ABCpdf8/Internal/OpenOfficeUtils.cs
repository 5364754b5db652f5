/*
 * Detects whether OpenOffice.org can be used and converts office documents into an output file
 * through OpenOfficeDocument, with conversions serialized by a lock on that type.
 */
using System;
using System.IO;

namespace WebAlvetor.ABCpdf8.Internal
{
	internal static class OpenOfficeUtils
	{
		public static bool OpenOfficeInstalled
		{
			get
			{
				using (var doc = new OpenOfficeDocument(new OfficeConversionParameters()))
					return doc.Available;
			}
		}



		/// <summary>
		/// Matches only lower-case extensions with no leading dot; any other input, null included,
		/// falls through to false.
		/// </summary>
		public static bool IsOpenOfficeExtension(string ext)
		{
			switch (ext)
			{
				case "doc":
				case "docx":
				case "xls":
				case "xlt":
				case "xlsx":
				case "rtf":
				case "wpd":
				case "wk1":
				case "dxf":
				case "odt":
				case "ods":
				case "odp":
				case "otp":
				case "ppt":
				case "pptx":
				case "pps":
				case "pot":
					return true;
			}
			return false;
		}



		public static void ConvertDocument(string path, TempFile outFile, OfficeConversionParameters parameters)
		{
			lock (typeof(OpenOfficeDocument))
				using (var doc = new OpenOfficeDocument(parameters))
				{
					if (!doc.Available)
						throw PDFException.Create("OpenOffice.org not available.");

					// The stream is opened and disposed at once, and any file left at the path is
					// then deleted, so the converter starts from a path with no file on it.
					using (var strm = outFile.GetFileStream())
					{
					}

					if (File.Exists(outFile.Path))
						File.Delete(outFile.Path);

					try
					{
						doc.ConvertDocument(path, outFile.Path);
					}
					catch (Exception ex)
					{
						throw PDFException.Transcode("Unable to convert OpenOffice.org document.", "Unable to convert OpenOffice.org document: ", ex);
					}
				}
		}
	}
}
