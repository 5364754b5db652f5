using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

internal sealed class DiagnosticReportWriter
{
	private string boundary;

	private ResourceDownloader downloader;

	private StringBuilder report = new StringBuilder();

	public DiagnosticReportWriter(ResourceDownloader source)
	{
		downloader = source;
		// random digit groups make a collision with entry content unlikely
		boundary = Text("BoundaryStart") + RandomDigits(3) + Text("BoundarySeparator") + RandomDigits(4) + Text("BoundarySeparator") + RandomDigits(8) + Text("BoundaryEnd") + RandomDigits(3);
	}

	private static string Text(string name)
	{
		return "[DiagnosticReportWriter." + name + "]";
	}

	private string RandomDigits(int count)
	{
		StringBuilder stringBuilder = new StringBuilder();
		byte[] array = new byte[count];
		using (RandomNumberGenerator randomNumberGenerator = RandomNumberGenerator.Create())
		{
			randomNumberGenerator.GetNonZeroBytes(array);
		}
		for (int i = 0; i < count; i++)
		{
			stringBuilder.Append((array[i] % 10).ToString());
		}
		return stringBuilder.ToString();
	}

	/// <summary>Writes the header, the primary entry (removed from the downloader's entries) and then every other
	/// entry.</summary>
	public void BuildReport()
	{
		WriteHeader();
		string primaryKey = downloader.SavedName;
		EncodedText entry = null;
		if (primaryKey != null && downloader.Files.TryGetValue(primaryKey, out entry))
		{
			WriteEntry(primaryKey, entry);
			downloader.Files.Remove(primaryKey);
		}
		foreach (string key in downloader.Files.Keys)
		{
			WriteEntry(key, downloader.Files[key]);
		}
		WriteBoundary();
	}

	private void WriteHeader()
	{
		WriteLine(Text("From") + Environment.UserName + Text("FromHost") + Environment.MachineName + Text("FromEnd"));
		WriteLine(Text("Subject") + downloader.GetFileName());
		WriteLine(Text("Date") + DateTime.Now.ToString(Text("DateFormat")));
		WriteLine(Text("Version"));
		WriteLine(Text("ContentType"));
		WriteLine(Convert.ToChar(9) + Text("ContentTypeKind"));
		WriteLine(Convert.ToChar(9) + Text("BoundaryParameter") + boundary + Text("ParameterEnd"));
		WriteLine(Text("Generator") + GetType().ToString() + Text("GeneratorVersion") + Assembly.GetExecutingAssembly().GetName().Version);
		WriteLine();
		WriteLine(Text("Preamble"));
	}

	private void WriteLine(string line)
	{
		report.Append(line);
		report.Append(Environment.NewLine);
	}

	private void WriteLine()
	{
		WriteLine(string.Empty);
	}

	private void WriteBoundary()
	{
		WriteLine();
		WriteLine(Text("BoundaryLine") + boundary);
	}

	private void WriteEntry(string key, EncodedText entry)
	{
		// entries with no data are skipped, boundary included
		if (entry.Data == null)
		{
			return;
		}
		WriteBoundary();
		if (entry.TextEncoding != null)
		{
			WriteLine(Text("PartContentType") + entry.Label + Text("PartContentTypeEnd"));
			WriteLine(Convert.ToChar(9) + Text("CharsetParameter") + entry.TextEncoding.WebName + Text("ParameterEnd"));
			WriteLine(Text("TextTransferEncoding"));
			WriteLine(Text("PartLocation") + key);
			WriteLine();
			WriteLine(entry.TextEncoding.GetString(entry.Data));
			return;
		}
		WriteLine(Text("PartContentType") + entry.Label);
		WriteLine(Text("BinaryTransferEncoding"));
		WriteLine(Text("PartLocation") + key);
		WriteLine();
		int length = entry.Data.Length;
		if (length <= 57)
		{
			WriteLine(Convert.ToBase64String(entry.Data, 0, length));
			return;
		}
		// 57 bytes encode to exactly 76 base64 characters per line
		int i;
		for (i = 0; i + 57 < length; i += 57)
		{
			WriteLine(Convert.ToBase64String(entry.Data, i, 57));
		}
		if (i != length)
		{
			WriteLine(Convert.ToBase64String(entry.Data, i, length - i));
		}
	}

	/// <summary>Any write failure is swallowed; the report buffer is released afterwards either way.</summary>
	public void SaveReport(string path)
	{
		StreamWriter streamWriter = null;
		try
		{
			streamWriter = new StreamWriter(path, append: false, Encoding.UTF8);
			streamWriter.Write(report.ToString());
		}
		catch (Exception)
		{
		}
		finally
		{
			streamWriter?.Close();
			report = null;
		}
	}
}
