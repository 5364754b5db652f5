using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

internal sealed class ReportBuilder
{
	public ReportBuilder(ze source)
	{
		this.source = source;
		// Segments of random digits make a collision between the boundary and the encoded content
		// unlikely.
		boundary = LiteralDecoder.gej(1103042826) + RandomDigits(3) + LiteralDecoder.gej(1102703296) + RandomDigits(4) + LiteralDecoder.gej(1102703296) + RandomDigits(8) + LiteralDecoder.gej(1102837481) + RandomDigits(3);
	}

	private string RandomDigits(int count)
	{
		var sb = new StringBuilder();
		var data = new byte[count];
		using (var rng = RandomNumberGenerator.Create())
		{
			rng.GetNonZeroBytes(data);
		}

		for (var i = 0; i < count; i++)
		{
			// Modulo 10 on 1..255 slightly favours lower digits; the digits need only vary, not be
			// uniform.
			sb.Append((data[i] % 10).ToString());
		}

		return sb.ToString();
	}

	public void BuildReport()
	{
		WriteHeader();
		string current = null;
		if (source.juy != null)
		{
			current = source.juy;
			// The entry named by juy is written first and then removed, so the loop below does not
			// write it again.
			if (source.jux.TryGetValue(current, out var entry))
			{
				WriteEntry(current, entry);
				source.jux.Remove(current);
			}
		}

		// Removal happens before enumeration starts; modifying jux during this loop would throw.
		foreach (var key in source.jux.Keys)
		{
			WriteEntry(key, source.jux[key]);
		}

		WriteBoundary();
	}

	private void WriteHeader()
	{
		WriteLine(LiteralDecoder.gej(1103042836) + Environment.UserName + LiteralDecoder.gej(1103042877) + Environment.MachineName + LiteralDecoder.gej(1102826980));
		WriteLine(LiteralDecoder.gej(1103042865) + source.jvq());
		WriteLine(LiteralDecoder.gej(1103042753) + DateTime.Now.ToString(LiteralDecoder.gej(1103042772)));
		WriteLine(LiteralDecoder.gej(1103042800));
		WriteLine(LiteralDecoder.gej(1103042712));
		{
			var tab = Convert.ToChar(9);
			WriteLine(tab + LiteralDecoder.gej(1103042737));
			{
				var tab2 = Convert.ToChar(9);
				WriteLine(tab2 + LiteralDecoder.gej(1103042649) + boundary + LiteralDecoder.gej(1102829204));
				WriteLine(LiteralDecoder.gej(1103042664) + GetType().ToString() + LiteralDecoder.gej(1102830401) + Assembly.GetExecutingAssembly().GetName().Version.ToString());
				WriteLine();
				WriteLine(LiteralDecoder.gej(1103042570));
			}
		}
	}

	private void WriteLine(string text)
	{
		output.Append(text);
		output.Append(Environment.NewLine);
	}

	private void WriteLine()
	{
		WriteLine("");
	}

	private void WriteBoundary()
	{
		WriteLine();
		WriteLine(LiteralDecoder.gej(1102703305) + boundary);
	}

	private void WriteEntry(string name, bug entry)
	{
		// Entries without data are skipped entirely, including their boundary.
		if (entry.yfg == null)
		{
			return;
		}

		WriteBoundary();
		// Entries with an encoding are written as text; the early return keeps them out of the
		// base64 path.
		if (entry.yfh != null)
		{
			WriteLine(LiteralDecoder.gej(1103042615) + entry.yfi + LiteralDecoder.gej(1102811191));
			var t2 = Convert.ToChar(9);
			WriteLine(t2 + LiteralDecoder.gej(1103038402) + entry.yfh.WebName + LiteralDecoder.gej(1102829204));
			WriteLine(LiteralDecoder.gej(1103038418));
			WriteLine(LiteralDecoder.gej(1103038336) + name);
			WriteLine();
			WriteLine(cpd.aejy(entry.yfh.GetString(entry.yfg), entry.yfh));
			return;
		}

		var l = entry.yfg.Length;
		WriteLine(LiteralDecoder.gej(1103042615) + entry.yfi);
		WriteLine(LiteralDecoder.gej(1103038375));
		WriteLine(LiteralDecoder.gej(1103038336) + name);
		WriteLine();
		// Base64 lines hold 57 input bytes, giving 76 output characters; for example 130 bytes
		// become lines of 57, 57 and 16.
		if (l <= 57)
		{
			WriteLine(Convert.ToBase64String(entry.yfg, 0, l));
		}
		else
		{
			var index = 0;
			// Strict less-than keeps an exact multiple from producing an empty final line; the
			// check below then skips it.
			while ((index + 57) < l)
			{
				WriteLine(Convert.ToBase64String(entry.yfg, index, 57));
				index += 57;
			}

			if (index != l)
			{
				WriteLine(Convert.ToBase64String(entry.yfg, index, l - index));
			}
		}
	}

	public void WriteToFile(string path)
	{
		StreamWriter destFile = null;
		try
		{
			destFile = new StreamWriter(path, false, Encoding.UTF8);
			destFile.Write(output.ToString());
		}
		catch (Exception ex)
		{
			_ = ex;
		}
		finally
		{
			if (destFile != null)
			{
				destFile.Close();
			}

			// The buffer is discarded even on failure, so the builder cannot be written twice.
			output = null;
		}
	}

	private StringBuilder output = new();
	private string boundary;
	private ze source;
}
