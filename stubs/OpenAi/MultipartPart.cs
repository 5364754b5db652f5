// Stand-in for the OpenAI HTTP API: reads the parts of a multipart/form-data body.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace OpenAiStandIn
{
	public class MultipartPart
	{
		public string Name { get; private set; }
		public string FileName { get; private set; }
		public byte[] Content { get; private set; }

		public static List<MultipartPart> Parse(byte[] body, string boundary)
		{
			List<MultipartPart> parts = new List<MultipartPart>();
			byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
			int pos = indexOf(body, delimiter, 0);
			while (pos >= 0)
			{
				int start = pos + delimiter.Length;
				if (start + 1 < body.Length && body[start] == '-' && body[start + 1] == '-')
					break;
				start += 2; // CRLF
				int next = indexOf(body, delimiter, start);
				if (next < 0)
					break;
				int headerEnd = indexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
				string headers = Encoding.UTF8.GetString(body, start, headerEnd - start);
				int contentStart = headerEnd + 4;
				int contentLength = next - 2 - contentStart; // CRLF before the delimiter
				byte[] content = new byte[Math.Max(0, contentLength)];
				Array.Copy(body, contentStart, content, 0, content.Length);
				parts.Add(new MultipartPart
				{
					Name = match(headers, @"\bname=""?([^"";]+)""?"),
					FileName = match(headers, @"\bfilename=""?([^"";]+)""?"),
					Content = content
				});
				pos = next;
			}
			return parts;
		}

		private static string match(string headers, string pattern)
		{
			Match m = Regex.Match(headers, pattern);
			return m.Success ? m.Groups[1].Value : null;
		}

		private static int indexOf(byte[] data, byte[] pattern, int from)
		{
			for (int i = from; i <= data.Length - pattern.Length; i++)
			{
				int j = 0;
				while (j < pattern.Length && data[i + j] == pattern[j]) j++;
				if (j == pattern.Length)
					return i;
			}
			return -1;
		}
	}
}
