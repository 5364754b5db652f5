/*
 * Writes the pages and resources gathered by a UrlExplorer into one MIME multipart/related
 * message, built up in memory and then saved to disk. The constructor picks a random boundary.
 * Create writes the header, then the start page's part, then every other visited part, then the
 * closing boundary. Create must run before SaveToFile, and the instance cannot be reused after
 * saving.
 */
namespace WebAlvetor.ABCpdf7.Internal {
	using System;
	using System.IO;
	using System.Text;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Security.Cryptography;

	internal sealed class MhtBuilder {
		private StringBuilder _body = new StringBuilder();
		private string _mimeBoundaryTag;
		private UrlExplorer _explorer;

		public MhtBuilder(UrlExplorer explorer) {
			_explorer = explorer;
			// The boundary is groups of random decimal digits (3, 4, 8 and 3) after a fixed
			// prefix; the same tag must appear in the header and in every part marker.
			_mimeBoundaryTag = "----=_NextPart_" + GenerateRandomString(3) + "_" +
			  GenerateRandomString(4) + "_" + GenerateRandomString(8) +
			  "." + GenerateRandomString(3);
		}

		private string GenerateRandomString(int size) {
			StringBuilder builder = new StringBuilder();
			byte[] buff;
			buff = new byte[size];
			RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
			rng.GetNonZeroBytes(buff);
			for (int i = 0; i < size; i++) {
				// Each byte is reduced modulo 10, so every character is a digit from 0 to 9.
				builder.Append((buff[i] % 10).ToString());
			}
			return builder.ToString();
		}

		public void Create() {
			AppendHeader();
			String key = _explorer.StartPage;
			if (key != null && _explorer.Visited.ContainsKey(key)) {
				AppendFile(key, _explorer.Visited[key]);
				// Removing the start page after writing it keeps the loop below from writing it a
				// second time; this changes the explorer's own dictionary.
				_explorer.Visited.Remove(key);
			}
			foreach (String url in _explorer.Visited.Keys) {
				AppendFile(url, _explorer.Visited[url]);
			}
			AppendLine();
			AppendLine("--" + _mimeBoundaryTag + "--");
		}

		private void AppendHeader() {
			AppendLine("From: <Saved by " + System.Environment.UserName + " on @" + System.Environment.MachineName + ">");
			AppendLine("Subject: " + _explorer.Title);
			AppendLine("Date: " + DateTime.Now.ToString("ddd, dd MMM yyyy HH:mm:ss zzz"));
			AppendLine("MIME-Version: 1.0");
			AppendLine("Content-Type: multipart/related;");
			AppendLine("\t" + "type=\"text/html\";");
			AppendLine("\t" + "boundary=\"" + _mimeBoundaryTag + "\"");
			AppendLine("X-MimeOLE: Produced by " + this.GetType().ToString() + " " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
			AppendLine();
			AppendLine("This is a multi-part message in MIME format.");
		}

		private void AppendLine(string s) {
			_body.Append(s);
			_body.Append(Environment.NewLine);
		}

		private void AppendLine() {
			AppendLine("");
		}

		private void AppendBoundaryMarker() {
			AppendLine();
			AppendLine("--" + _mimeBoundaryTag);
		}

		private void AppendFile(string url, WebFile webFile) {
			// A file with no response bytes gets no part at all, not even a boundary marker.
			if (webFile.ResponseBytes == null)
				return;
			AppendBoundaryMarker();
			// A detected encoding marks the file as text, which is written as quoted-printable in
			// that charset; anything else is written as base64.
			if (webFile.DetectedEncoding != null) {
				AppendLine("Content-Type: " + webFile.ContentType + ";");
				AppendLine("\t" + "charset=\"" + webFile.DetectedEncoding.WebName + "\"");
				AppendLine("Content-Transfer-Encoding: quoted-printable");
				AppendLine("Content-Location: " + url);
				AppendLine();
				AppendLine(QuotedPrintable.Encode(webFile.DetectedEncoding.GetString(webFile.ResponseBytes), webFile.DetectedEncoding));
			}
			else {
				AppendLine("Content-Type: " + webFile.ContentType);
				AppendLine("Content-Transfer-Encoding: base64");
				AppendLine("Content-Location: " + url);
				AppendLine();
				int numLinesToWrite = webFile.ResponseBytes.Length;
				// 57 bytes encode to exactly 76 base64 characters. For 130 bytes, the loop writes
				// bytes 0-56 and 57-113 and stops at i = 114; the remainder check then writes the
				// last 16 bytes.
				const int MAX_LINE_LENGTH = 57;
				if (numLinesToWrite <= MAX_LINE_LENGTH) {
					AppendLine(Convert.ToBase64String(webFile.ResponseBytes, 0, numLinesToWrite));
				}
				else {
					int i;
					for (i = 0; i + MAX_LINE_LENGTH < numLinesToWrite; i += MAX_LINE_LENGTH) {
						AppendLine(Convert.ToBase64String(webFile.ResponseBytes, i, MAX_LINE_LENGTH));
					}
					if (i != numLinesToWrite) {
						AppendLine(Convert.ToBase64String(webFile.ResponseBytes, i, numLinesToWrite - i));
					}
				}
			}
		}

		public void SaveToFile(string outputFilePath) {
			StreamWriter file = null;
			try {
				file = new StreamWriter(outputFilePath, false);
				file.Write(_body.ToString());
			}
			catch (Exception) {
			}
			finally {
				if (file != null)
					file.Close();
				// The buffer is dropped even if writing fails, so a later Create on this instance
				// throws NullReferenceException.
				_body = null;
			}
		}
	}
}
