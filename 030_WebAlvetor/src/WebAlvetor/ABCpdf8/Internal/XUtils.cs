/*
 * Bridges NDoc's native calls to managed callers. Most methods call native code, turn any returned
 * error text into a PDFException, copy a native buffer into a byte array, and free the buffer in a
 * finally block. Rendering to a stream goes through a temporary file. When appending,
 * RenderPreparer first copies the stream's existing bytes into that file, and a callback signals
 * native code to add to them. Other helpers pack arguments such as XPS print jobs and metadata
 * into delimited strings for native code, or test the leading bytes or contents of data for PDF
 * and EPS markers.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.SVG;
using WebAlvetor.ABCpdf8.Helpers;
using WebAlvetor.ABCpdf8.Internal.ManagedResource;
using Microsoft.Win32.SafeHandles;
using System.Security.Permissions;
using System.Drawing.Printing;

namespace WebAlvetor.ABCpdf8.Internal
{
	internal static class XUtils
	{
		public const string FieldUniquenessToken = "_page";

		public const int DocumentTypeTestLength = 100000;

		public const string MSXpsDocWriter = "Microsoft XPS Document Writer";

		/// <summary>
		/// A writable, seekable stream whose type is exactly FileStream, not a subclass, is saved
		/// directly through its file handle when that handle is valid. Any other stream receives
		/// the whole document as one native buffer, which is freed in finally even if the write
		/// fails.
		/// </summary>
		public static void SaveToStream(NDoc doc, ManagedResourceManager.InvokeDelegate conformer, Stream stream)
		{
			String lastErr = null;
			if (stream.GetType() == typeof(FileStream) && stream.CanWrite && stream.CanSeek)
			{
				SafeFileHandle targetFile = FileUtils.GetSafeFileHandle((FileStream)stream);
				if ((targetFile != null) && (!targetFile.IsInvalid))
				{
					doc.Save(targetFile, conformer, out lastErr);
					// An error on the direct-handle path is thrown as created, without the
					// Transcode wrapping used below.
					if (lastErr != null) { throw PDFException.Create(lastErr); }
					return;
				}
			}

			// Transfer byte array
			IntPtr data = IntPtr.Zero;
			try
			{
				int length;
				doc.GetData(conformer, out data, out length, out lastErr);
				if (lastErr != null) { throw PDFException.Create(lastErr); }
				if (data != IntPtr.Zero)
				{
					FileUtils.WriteDataToStream(stream, data, length);
				}
			}
			catch (Exception e)
			{
				throw PDFException.Transcode(e);
			}
			finally
			{
				NDoc.FreeData(data);
			}
		}

		/// <summary>
		/// A negative native length yields an empty array. A zero pointer yields a zero-filled
		/// array of the reported length.
		/// </summary>
		public static byte[] GetData(NDoc doc, ManagedResourceManager.InvokeDelegate conformer)
		{
			String lastErr = null;
			IntPtr ptr = IntPtr.Zero;

			try
			{
				int length;
				doc.GetData(conformer, out ptr, out length, out lastErr);
				if (lastErr != null) { throw PDFException.Create(lastErr); }
				if (length < 0) { length = 0; }

				byte[] data = new byte[length];
				if (ptr != IntPtr.Zero)
				{
					Marshal.Copy(ptr, data, 0, length);
				}
				return data;
			}
			catch (Exception e)
			{
				throw PDFException.Transcode(e);
			}
			finally
			{
				NDoc.FreeData(ptr);
			}
		}


		/// <summary>
		/// Encodes a string through native code; a negative length from native code comes back as an
		/// empty array.
		/// </summary>
		public static byte[] ConvertTextToData(NDoc doc, int id, string s, bool hex, bool noBreak)
		{
			String lastErr = null;
			IntPtr ptr;
			int length;

			doc.ConvertTextToData(id, s, s.Length, hex, noBreak, out ptr, out length, out lastErr);
			if (lastErr != null) { throw PDFException.Create(lastErr); }
			// A negative length is dropped to zero and the buffer is still freed below.
			if (length < 0) { length = 0; }

			try
			{
				byte[] data = new byte[length];
				if (ptr != IntPtr.Zero)
				{
					Marshal.Copy(ptr, data, 0, length);
				}
				return data;
			}
			catch (Exception e)
			{
				throw PDFException.Transcode(e);
			}
			finally
			{
				NDoc.FreeData(ptr);
			}
		}

		/// <summary>
		/// Byte-array counterpart of the string overload, with the same handling of a negative length.
		/// </summary>
		public static byte[] ConvertTextToData(NDoc doc, int id, byte[] s, bool hex, bool noBreak)
		{
			String lastErr = null;
			IntPtr ptr;
			int length;

			doc.ConvertTextToData(id, s, s.Length, hex, noBreak, out ptr, out length, out lastErr);
			if (lastErr != null) { throw PDFException.Create(lastErr); }
			if (length < 0) { length = 0; }

			try
			{
				byte[] data = new byte[length];
				if (ptr != IntPtr.Zero)
				{
					Marshal.Copy(ptr, data, 0, length);
				}
				return data;
			}
			catch (Exception e)
			{
				throw PDFException.Transcode(e);
			}
			finally
			{
				NDoc.FreeData(ptr);
			}
		}

		/// <summary>
		/// Imports an SVG file into doc. DrawInvisible is on when the document's SVGDrawInvisible
		/// value is non-zero. A null defaultRect or defaultFont leaves that SVG option unchanged.
		/// </summary>
		public static void ReadSVGDoc(Doc doc, string path, string defaultRect, string defaultFont)
		{
			try
			{
				WebAlvetor.ABCpdf8.SVG.SVGDoc doc2 = new SVGDoc(path);
				doc2.SVGOptions.DrawInvisible = (doc.GetInfoInt(0, "SVGDrawInvisible") != 0);

				if (defaultRect != null) { doc2.SVGOptions.DefaultDocumentRect.String = defaultRect; }
				if (defaultFont != null) { doc2.SVGOptions.DefaultFont = defaultFont; }
				
				doc2.ToPDF(doc);
			}
			catch (Exception e)
			{
				throw PDFException.Transcode(e);
			}
		}

		/// <summary>
		/// A null string reaches native code as a null array with count 0. Otherwise the parsed
		/// values are passed with their full length.
		/// </summary>
		public static int AddPoly(NDoc doc, string points, bool filled)
		{
			double[] ap = (points == null ? null : Utilities.StringParamToDoubleArray(points));
			return doc.AddPolyDoubleArray(ap, 0, (ap == null ? 0 : ap.Length), filled);
		}

		/// <summary>
		/// Uses the same null handling as AddPoly, applied to an integer list of pages.
		/// </summary>
		public static void RemapPages(NDoc doc, string pages)
		{
			int[] ap = (pages == null ? null : Utilities.StringParamToIntArray(pages));
			doc.RemapPagesIntArray(ap, 0, (ap == null ? 0 : ap.Length));
		}

		public static void SetFormDateTimeFormat(NDoc doc, IFormatProvider provider)
		{
			String lastErr;
			String s;
			IntPtr ptr;

			// A null provider restores the default. The managed provider registered at the default
			// slot's address is deleted, then native code resets the slot.
			if (provider == null)
			{
				s = doc.InvokeMethod(XMethod.ManageResourceKeyPtr, 0, (int)ManagedResourceInvokeFlag.GetDefaultFormatProvider, null, out lastErr);
				if (lastErr != null) { throw PDFException.Create(lastErr); }
				if (!Utilities.ParseAddress(s, 0, s.Length, out ptr)) { throw PDFException.Create("Failed to parse address."); }
				ManagedResourceManager.Instance.InvokeDelete(ResourceType.FormatProvider, ptr);

				s = doc.InvokeMethod(XMethod.ManageResourceKeyPtr, 0, (int)ManagedResourceInvokeFlag.ResetDefaultFormatProvider, null, out lastErr);
				if (lastErr != null) { throw PDFException.Create(lastErr); }
			}
			else
			{
				// Native code creates a slot and returns its address as text, and the provider is
				// registered under that address. An unparseable address throws.
				s = doc.InvokeMethod(XMethod.ManageResourceKeyPtr, 0, (int)ManagedResourceInvokeFlag.CreateFormatProvider, null, out lastErr);
				if (lastErr != null) { throw PDFException.Create(lastErr); }
				if (!Utilities.ParseAddress(s, 0, s.Length, out ptr)) { throw PDFException.Create("Failed to parse address."); }
				ManagedResourceManager.Instance.SetResource(ResourceType.FormatProvider, ptr, provider);
			}
		}

		public static void PrintToXps(NDoc doc, int timeout, string inputFile, string outputFile, string printerName, string password, bool enableMacros)
		{
			string outErr;
			// Uses flags 0, an empty application name, an empty appPtr and docNum -1, and throws
			// on any returned error text.
			PrintToXps(doc, 0, timeout, inputFile, outputFile, printerName, "", password, "", -1, enableMacros, out outErr);
			if (outErr != null) { throw PDFException.Create(outErr); }
		}

		public static string PrintToXps(NDoc doc, int flags, int timeout, string inputFile, string outputFile, string printerName, string application, string password, string appPtr, int docNum, bool enableMacros, out string outErr)
		{
			// The pipe separates fields in the command string, so a pipe in any of these arguments
			// would shift every later field.
			if ((inputFile.IndexOf('|') >= 0) || (outputFile.IndexOf('|') >= 0)) { throw PDFException.Create("Invalid file path."); }
			if (printerName.IndexOf('|') >= 0) { throw PDFException.Create("Invalid printer name."); }
			if (application.IndexOf('|') >= 0) { throw PDFException.Create("Invalid application name."); }

			StringBuilder sb = new StringBuilder();
			// Uses invariant digits so that the number's text does not depend on the current
			// culture.
			sb.Append(timeout.ToString(NumberFormatInfo.InvariantInfo));
			sb.Append("|").Append(inputFile);
			sb.Append("|").Append(outputFile);
			sb.Append("|").Append(printerName);
			sb.Append("|").Append(application);
			sb.Append("|");
			// Backslashes are doubled before pipes are escaped, so the backslashes added for pipes
			// are not doubled again. For example, a|b\ becomes a\|b\\, and an empty or null
			// password leaves the field empty.
			if (!String.IsNullOrEmpty(password)) { sb.Append(password.Replace(@"\", @"\\").Replace("|", @"\|")); }
			sb.Append("|").Append(appPtr);
			sb.Append("|").Append(docNum.ToString(NumberFormatInfo.InvariantInfo));
			sb.Append(enableMacros ? "|1" : "|0");
			return doc.InvokeMethod(XMethod.PrintToXps, 0, flags, sb.ToString(), out outErr);
		}

		public static void CloseXpsPrintApp(String app)
		{
			// The call is made on a default NDoc value, not on any open document.
			NDoc d = default(NDoc);
			String lastErr;
			d.InvokeMethod(XMethod.CloseXpsApp, 0, 0, app, out lastErr);
			if (lastErr != null) { throw PDFException.Create(lastErr); }
		}

		public static byte[] GetUnderlyingStreamData(NDoc doc, int offset, int length)
		{
			// Negative arguments return null instead of throwing.
			if ((offset < 0) || (length < 0)) { return null; }

			IntPtr ptr;
			uint size;
			doc.GetUnderlyingStreamData(out ptr, out size);
			// Returns null when the range runs past the native size. For example, offset 10 and
			// length 20 against a size of 25 give 30 > 25. An int sum that overflows wraps
			// negative and, once cast to uint, becomes at least 2^31.
			if ((uint)(offset + length) > size) { return null; }

			try
			{
				byte[] ab = new byte[length];
				if (ptr != IntPtr.Zero)
				{
					// The offset is added to the 64-bit value of the pointer, so addresses above
					// 32 bits are handled.
					Marshal.Copy(new IntPtr(ptr.ToInt64() + offset), ab, 0, length);
				}
				return ab;
			}
			catch (Exception e)
			{
				throw PDFException.Transcode(e);
			}
		}

		private static void RenderSave(NDoc doc, string path, OperationCallbackDelegate prepare)
		{
			// path is passed by ref, so native code receives the value DemandSpecial leaves in it.
			XPath.DemandSpecial(FileIOPermissionAccess.Write, ref path);
			String lastErr = null;
			doc.RenderSave(path, prepare, out lastErr);
			if (lastErr != null) { throw PDFException.Create(lastErr); }
		}

		public static void RenderSave(NDoc doc, string path, bool append)
		{
			// Appending uses PrepareAlways, which signals native code to prepare without copying
			// anything first.
			RenderSave(doc, path, (append ? RenderPreparer.PrepareAlwaysMethod : null));
		}

		/// <summary>
		/// Renders to a temporary file that has name's extension, then copies the file into stream.
		/// When appending, the preparer first copies stream's current bytes into that file so that
		/// native code can add to them.
		/// </summary>
		public static void RenderSave(NDoc doc, string name, Stream stream, bool append)
		{
			TempFile tf = null;
			try
			{
				tf = new TempFile(Path.GetExtension(name));
				RenderPreparer prep = (append ? new RenderPreparer(stream, tf.Path) : null);

				RenderSave(doc, tf.Path, (prep == null ? null : prep.PrepareMethod));

				using (FileStream source = new FileStream(tf.Path, FileMode.Open, FileAccess.Read))
				{
					// After a successful prepare, the file already holds the old bytes plus the
					// new ones, so stream is truncated before the copy to avoid writing the old
					// bytes twice.
					if (prep != null && prep.Prepared) { stream.SetLength(0); }
					FileUtils.StreamToStream(source, stream);
				}
			}
			catch (Exception e)
			{
				throw PDFException.Transcode(e);
			}
			finally
			{
				if (tf != null) { tf.Dispose(); }
			}
		}
		
		public static byte[] RenderGetData(NDoc doc, string name)
		{
			IntPtr imgptr = IntPtr.Zero;
			string lastErr = null;

			try
			{
				IntPtr ptr;
				int length;
				doc.RenderGetData(name, out ptr, out length, out imgptr, out lastErr);
				if (lastErr != null) { throw PDFException.Create(lastErr); }
				if (length < 0) { length = 0; }

				byte[] data = new byte[length];
				if (ptr != IntPtr.Zero)
				{
					Marshal.Copy(ptr, data, 0, length);
				}
				return data;
			}
			catch (Exception e)
			{
				throw PDFException.Transcode(e);
			}
			finally
			{
				// The buffer released here is the one returned through imgptr; the bytes from ptr
				// have already been copied into data.
				NDoc.RenderFreeData(imgptr);
			}
		}

		internal static void RenderUpdatePalette(Bitmap bitmap)
		{
			// Only 1-bit palettes are rewritten. With 2 entries, num2 is 1, so entry 0 becomes 255
			// (white) and entry 1 becomes 0 (black).
			if (bitmap.PixelFormat == PixelFormat.Format1bppIndexed)
			{
				ColorPalette palette = bitmap.Palette;
				int length = palette.Entries.Length;
				int num2 = (length - 1) + ((length - 1) / 2);
				for (int i = 0; i < length; i++)
				{
					int num4 = (num2 - i) * 255;
					num4 /= (length - 1);
					palette.Entries[i] = Color.FromArgb(num4, num4, num4);
				}
				bitmap.Palette = palette;
			}
		}

		public static Bitmap RenderGetBitmap(NDoc doc, int width, int height, PixelFormat format)
		{
			string lastErr = null;
			Bitmap bitmap = null;

			try
			{
				bitmap = new Bitmap(width, height, format);
				BitmapData data = null;
				try
				{
					// Native code writes the pixels straight into the locked buffer, using the
					// stride and format of that buffer.
					data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, format);
					doc.RenderGetBitmap((int)data.PixelFormat, data.Width, data.Height, data.Stride, data.Scan0, out lastErr);
				}
				finally
				{
					// The bits are unlocked before the error check, so the bitmap is never left
					// locked when an error is thrown.
					if (data != null) { bitmap.UnlockBits(data); }
				}
				if (lastErr != null) { throw PDFException.Create(lastErr); }
				RenderUpdatePalette(bitmap);
			}
			catch (Exception e)
			{
				// A failed render disposes the bitmap, so the caller gets either a complete bitmap
				// or an exception.
				if (bitmap != null) { bitmap.Dispose(); }
				throw PDFException.Transcode(e);
			}
			return bitmap;
		}

		public sealed class RenderPreparer
		{
			/// <summary>
			/// Set once Prepare has copied the source into the temporary file. The caller uses it
			/// to decide whether to truncate the stream.
			/// </summary>
			public bool Prepared;
			private Stream _sourceStream;
			private string _tempPath;

			public RenderPreparer(Stream sourceStream, string tempPath)
			{
				_sourceStream = sourceStream;
				_tempPath = tempPath;
			}

			public OperationCallbackDelegate PrepareMethod
			{
				get { return new OperationCallbackDelegate(Prepare); }
			}

			/// <summary>
			/// Acts only when parameters is non-null, data is zero, and the source stream has
			/// bytes. An empty source leaves native code unprepared and Prepared false.
			/// </summary>
			public void Prepare(IntPtr data, IntPtr parameters)
			{
				if (parameters == IntPtr.Zero) { return; }
				if (data.ToInt32() != 0) { return; }
				if (_sourceStream.Length <= 0) { return; }			// no source data

				using (FileStream tempFile = new FileStream(_tempPath, FileMode.Create, FileAccess.Write))
				{
					// Rewinds the source so the whole stream is copied, whatever its position was
					// before.
					_sourceStream.Position = 0;
					FileUtils.StreamToStream(_sourceStream, tempFile);
				}
				Marshal.WriteInt32(parameters, 1);					// prepare
				Prepared = true;
			}

			public static OperationCallbackDelegate PrepareAlwaysMethod
			{
				get { return new OperationCallbackDelegate(PrepareAlways); }
			}

			/// <summary>
			/// Gives native code the same signal as Prepare without copying anything, so it works
			/// with whatever file is already at the path.
			/// </summary>
			public static void PrepareAlways(IntPtr data, IntPtr parameters)
			{
				if (parameters == IntPtr.Zero) { return; }
				if (data.ToInt32() != 0) { return; }
				Marshal.WriteInt32(parameters, 1);					// prepare
			}
		}

		/// <summary>
		/// Builds a key=value; list. Keys are escaped for '=', then each whole entry is escaped for
		/// ';'. A null value is written as =null; without escaping the value. A null or empty
		/// dictionary still sends an empty string to native code.
		/// </summary>
		public static void ApplyMetadata(NDoc doc, IDictionary<string, string> metadata)
		{
			string opts = "";

			if (metadata != null && metadata.Count > 0)
			{
				StringBuilder builder = new StringBuilder();
				char[] c1 = null;
				char[] c2 = null;

				foreach (KeyValuePair<string, string> pair in metadata)
				{
					if (pair.Value == null)
					{
						Utilities.AppendEscapeString(builder, Utilities.EscapeString(pair.Key, '=', ref c1), ';', ref c2);
						builder.Append("=null;");
					}
					else
					{
						Utilities.AppendEscapeString(builder, Utilities.EscapeString(pair.Key, '=', ref c1) + "=" + pair.Value, ';', ref c2);
						builder.Append(";");
					}
				}
				opts = builder.ToString();
			}
			doc.SetOptionString(XMethod.Metadata, opts);
		}

		public static bool StartsWithPdf(byte[] data)
		{
			// Matches only when the marker is at the very start of the data.
			return (Utilities.StartsWith(data, "%PDF-") || Utilities.StartsWith(data, "%FDF-"));
		}

		public static bool StartsWithEps(byte[] data)
		{
			// When the text prefix does not match, the four leading bytes are read by index. An
			// empty array throws at data[0], and a shorter array throws once its matching bytes
			// run out.
			return (Utilities.StartsWith(data, "%!PS") || ((data[0] == 0xc5) && (data[1] == 0xd0) && (data[2] == 0xd3) && (data[3] == 0xc6)));
		}

		public static bool ContainsPdf(byte[] data)
		{
			// Needs a PDF or FDF marker anywhere in the data, and the data must also contain both
			// obj and <<.
			if (Utilities.IndexOf(data, "%PDF-") >= 0 || Utilities.IndexOf(data, "%FDF-") >= 0)
			{
				if (Utilities.IndexOf(data, "obj") >= 0) { return (Utilities.IndexOf(data, "<<") >= 0); }
			}
			return false;
		}

		public static bool ContainsEps(byte[] data)
		{
			// All three tokens must appear somewhere in the data, in any order.
			return ((Utilities.IndexOf(data, "%!PS") >= 0) && (Utilities.IndexOf(data, "gsave") >= 0) && (Utilities.IndexOf(data, "grestore") >= 0));
		}
	}
}
