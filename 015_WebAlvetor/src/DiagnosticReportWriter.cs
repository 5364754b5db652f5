/*
 * Builds a text report in memory from a Downloader: a header with user, machine, file name, time,
 * type and assembly version, then one boundary-separated section per entry that has data, then a
 * closing boundary. Call Write before SaveReport; SaveReport drops the buffer, so one instance
 * serves one report.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using WebAlvetor.ImageGlue8;

internal sealed class DiagnosticReportWriter
{
	private string boundary;

	private Downloader downloader;

	private StringBuilder report = new StringBuilder();

	public DiagnosticReportWriter(Downloader source)
	{
		downloader = source;
		// Each writer gets a fresh boundary built from fixed pieces and random runs of 3, 4, 8 and
		// 3 digits.
		boundary = StringTable.adwg(1990202817) + RandomDigits(3) + StringTable.adwg(1990649355) + RandomDigits(4) + StringTable.adwg(1990649355) + RandomDigits(8) + StringTable.adwg(1990523426) + RandomDigits(3);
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
			// Each nonzero byte maps to its last decimal digit; for example, 37 gives 7 and 250
			// gives 0.
			stringBuilder.Append((array[i] % 10).ToString());
		}
		return stringBuilder.ToString();
	}

	public void Write()
	{
		WriteHeader();
		string primaryKey = downloader.ablm;
		DownloadEntry entry = null;
		if (primaryKey != null && downloader.abll.TryGetValue(primaryKey, out entry))
		{
			WriteEntry(primaryKey, entry);
			// The primary entry is written first and removed from the downloader's own dictionary
			// before the loop. This keeps it from appearing twice and avoids changing the
			// dictionary while it is being enumerated.
			downloader.abll.Remove(primaryKey);
		}
		foreach (string key in downloader.abll.Keys)
		{
			WriteEntry(key, downloader.abll[key]);
		}
		WriteBoundary();
	}

	private void WriteHeader()
	{
		WriteLine(StringTable.adwg(1990202847) + Environment.UserName + StringTable.adwg(1990202870) + Environment.MachineName + StringTable.adwg(1990508847));
		WriteLine(StringTable.adwg(1990202874) + downloader.GetFileName());
		WriteLine(StringTable.adwg(1990202378) + DateTime.Now.ToString(StringTable.adwg(1990202399)));
		WriteLine(StringTable.adwg(1990202427));
		WriteLine(StringTable.adwg(1990202451));
		WriteLine(Convert.ToChar(9) + StringTable.adwg(1990202490));
		WriteLine(Convert.ToChar(9) + StringTable.adwg(1990202514) + boundary + StringTable.adwg(1990515295));
		WriteLine(StringTable.adwg(1990202531) + GetType().ToString() + StringTable.adwg(1990514570) + Assembly.GetExecutingAssembly().GetName().Version);
		WriteLine();
		WriteLine(StringTable.adwg(1990202561));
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
		WriteLine(StringTable.adwg(1990649346) + boundary);
	}

	private void WriteEntry(string key, DownloadEntry entry)
	{
		if (entry.wjc == null)
		{
			return;
		}
		WriteBoundary();
		char tab;
		// With an encoding, the data is decoded to text and passed through ajg.obk; otherwise it
		// is written as Base64.
		if (entry.wjd != null)
		{
			WriteLine(StringTable.adwg(1990202620) + entry.wje + StringTable.adwg(1990499580));
			tab = Convert.ToChar(9);
			WriteLine(tab + StringTable.adwg(1990200073) + entry.wjd.WebName + StringTable.adwg(1990515295));
			WriteLine(StringTable.adwg(1990200089));
			WriteLine(StringTable.adwg(1990200139) + key);
			WriteLine();
			WriteLine(ajg.obk(entry.wjd.GetString(entry.wjc), entry.wjd));
			return;
		}
		WriteLine(StringTable.adwg(1990202620) + entry.wje);
		WriteLine(StringTable.adwg(1990200172));
		WriteLine(StringTable.adwg(1990200139) + key);
		WriteLine();
		int num = entry.wjc.Length;
		// 57 bytes encode to 76 Base64 characters per line. Example: 130 bytes give lines for 0-56
		// and 57-113, then a final 16-byte line; 114 bytes give 0-56, and the final branch writes
		// the 57-byte remainder.
		if (num <= 57)
		{
			WriteLine(Convert.ToBase64String(entry.wjc, 0, num));
			return;
		}
		int i;
		for (i = 0; i + 57 < num; i += 57)
		{
			WriteLine(Convert.ToBase64String(entry.wjc, i, 57));
		}
		if (i != num)
		{
			WriteLine(Convert.ToBase64String(entry.wjc, i, num - i));
		}
	}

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
			// Write errors are swallowed, and report is nulled even on failure, so any later
			// WriteLine on this instance throws.
			report = null;
		}
	}
}
