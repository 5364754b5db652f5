/*
 * Describes one parsed format record: a one-character kind, a code string and four optional text
 * parts. They are filled either by SetCode or by ParseRecord, which reads a text record fetched
 * through the native entry API. GetKind derives kind from code on first use and caches it, SetCode
 * clears that cache, and ParseRecord writes kind and the fields directly. Errors are returned as
 * Exception values, not thrown, and null means success or nothing to read.
 */
using System;
using WebAlvetor.ImageGlue.Internal;

/// <summary>
/// As a struct, SetCode and ParseRecord change only the instance they are called on, so they must
/// be called on a variable or field, not on a copy.
/// </summary>
internal struct FormatDescriptor
{
	/// <summary>
	/// '\0' marks kind as not yet derived, and GetKind replaces it on the first call.
	/// </summary>
	private char kind;

	private string code;

	public string Part1;

	public string Part2;

	public string Part3;

	public string Part4;

	public char GetKind()
	{
		if (kind == '\0')
		{
			string current = code;
			// Maps code to a kind by comparing it with two resolved strings: the first match gives
			// 'a', the second gives 'u', and anything else, including null, gives 'p'.
			if (!(current == ManifestStrings.ResolveString(-42252161)))
			{
				if (current == ManifestStrings.ResolveString(-42252216))
				{
					kind = 'u';
				}
				else
				{
					kind = 'p';
				}
			}
			else
			{
				kind = 'a';
			}
		}
		return kind;
	}

	public string GetCode()
	{
		return code;
	}

	public void SetCode(string value)
	{
		// The comparison is by reference, so an equal string held in another instance still clears
		// the cached kind, which only forces a recomputation.
		if (!ReferenceEquals(code, value))
		{
			kind = '\0';
			code = value;
		}
	}

	public Exception ParseRecord(NativeHandle5 handle, char kindChar)
	{
		int flagIndex;
		string text;
		int spaceIndex;
		int codeStart;
		// Only 'a' and 'u' are accepted, and they choose the start argument passed to the entry
		// call below.
		switch (kindChar)
		{
		default:
			return new ArgumentException();
		case 'a':
			codeStart = 0;
			break;
		case 'u':
			codeStart = 1;
			break;
		}
		int entryId = handle.GetIntAttribute(handle.alzb(), ManifestStrings.ResolveString(-42252198), null);
		// An id of 0 means there is no entry, so there is nothing to parse and the call succeeds.
		if (entryId == 0)
		{
			return null;
		}
		DocumentHandle document = handle.GetInfo();
		text = null;
		NativeThingHandle entry = default(NativeThingHandle);
		try
		{
			entry = ImageGlueHelpers.FetchEntry(document, entryId, true, null);
			if (!entry.IsSatisfied())
			{
				if (entry.GetAtom().GetAtomValue() == AtomFlags.Text)
				{
					text = entry.InvokeMethod(LookupKeys3.LookupKey080, codeStart, 0, null);
				}
				else
				{
					text = ManifestStrings.ResolveString(-42252131);
				}
			}
			else
			{
				text = ManifestStrings.ResolveString(-42252131);
			}
		}
		finally
		{
			// Commits the entry on every exit path, including when InvokeMethod throws, whenever
			// the entry is not satisfied.
			if (!entry.IsSatisfied())
			{
				entry.Commit();
			}
		}
		if (text == null)
		{
			return IGException.Create(ManifestStrings.ResolveString(-42252114));
		}
		// The sentinel string stands for "no readable text", so it is treated as an empty record
		// and succeeds.
		if (text == ManifestStrings.ResolveString(-42252131))
		{
			return null;
		}
		if (!text.StartsWith(ManifestStrings.ResolveString(-42242961), StringComparison.Ordinal))
		{
			return IGException.Create(text);
		}
		// After the prefix, the characters from index 3 up to the first space are flags, and the
		// values follow the space. Index 3 is the kind, then one flag each for code, Part1, Part2,
		// Part3 and Part4. Running out of flags ends parsing successfully, and fields set before a
		// failing part keep their new values. Example: text[3..6] = "u01" followed by " x" and
		// U+001E sets kind to 'u', leaves code unchanged and sets Part1 to "x".
		flagIndex = 3;
		spaceIndex = text.IndexOf(' ', flagIndex);
		if (spaceIndex < 0)
		{
			return IGException.Create(ManifestStrings.ResolveString(-42252054));
		}
		if (flagIndex >= spaceIndex)
		{
			return null;
		}
		kind = text[flagIndex];
		flagIndex++;
		if (flagIndex >= spaceIndex)
		{
			return null;
		}
		int valueIndex = spaceIndex + 1;
		if (!ReadPart(text, flagIndex, ref valueIndex, ref code))
		{
			return IGException.Create(ManifestStrings.ResolveString(-42252054));
		}
		flagIndex++;
		if (flagIndex >= spaceIndex)
		{
			return null;
		}
		if (!ReadPart(text, flagIndex, ref valueIndex, ref Part1))
		{
			return IGException.Create(ManifestStrings.ResolveString(-42252054));
		}
		flagIndex++;
		if (flagIndex >= spaceIndex)
		{
			return null;
		}
		if (!ReadPart(text, flagIndex, ref valueIndex, ref Part2))
		{
			return IGException.Create(ManifestStrings.ResolveString(-42252054));
		}
		flagIndex++;
		if (flagIndex >= spaceIndex)
		{
			return null;
		}
		if (!ReadPart(text, flagIndex, ref valueIndex, ref Part3))
		{
			return IGException.Create(ManifestStrings.ResolveString(-42252054));
		}
		flagIndex++;
		if (flagIndex >= spaceIndex)
		{
			return null;
		}
		if (!ReadPart(text, flagIndex, ref valueIndex, ref Part4))
		{
			return IGException.Create(ManifestStrings.ResolveString(-42252054));
		}
		return null;
	}

	/// <summary>
	/// A '1' flag takes the text from valueIndex up to the next U+001E and moves valueIndex past
	/// that separator. A '0' flag consumes nothing and leaves value untouched. Any other character,
	/// or a missing separator, returns false.
	/// </summary>
	private static bool ReadPart(string text, int flagIndex, ref int valueIndex, ref string value)
	{
		if (text[flagIndex] == '1')
		{
			int end = ((valueIndex >= text.Length) ? (-1) : text.IndexOf('\u001e', valueIndex));
			if (end < 0)
			{
				return false;
			}
			value = text.Substring(valueIndex, end - valueIndex);
			valueIndex = end + 1;
			return true;
		}
		return text[flagIndex] == '0';
	}
}
