using System;
using System.Collections.Generic;
using System.Text;

internal sealed class StreamInspector {
	#region internal methods

	/// <summary>
	/// Inserts the header text at the start of the document.
	/// </summary>
	/// <param name="document">Document to change.</param>
	internal static void AppendHeader(Document2 document) {
		document.Insert(
			0,
			ManifestStrings.ResolveString(-42384088),
			true);
	}

	/// <summary>
	/// Returns true if the page content or any stream it references contains the searched pattern.
	/// </summary>
	/// <param name="page">Page to inspect.</param>
	/// <param name="inherit">Whether inherited entries are included.</param>
	/// <param name="visited">Ids of objects already visited.</param>
	/// <returns>True if the pattern was found.</returns>
	internal static bool HasHeaderReference(PageRef page, bool inherit, System.Collections.Generic.HashSet<int> visited) {
		// The page content is checked first so a match there avoids walking the referenced
		// streams.
		if (StreamInspector.IsHeaderBytes(page.GetContentBytes())) {
			return true;
		}

		System.Collections.Generic.List<FormXObject> pending;
		System.Collections.Generic.List<FormXObject> streams;
		streams = new System.Collections.Generic.List<FormXObject>();
		foreach (WebAlvetor.IG.Atoms.Atom atom in page.CollectAtoms(ManifestStrings.ResolveString(-42064151), inherit, true, true, true, visited)) {
			IndirectObject target;
			target = page.ResolveObject(atom);
			if (target != null) {
				// Record to prevent recursion.
				visited.Add(target.ObjectId);
			}

			FormXObject form;
			form = target as FormXObject;
			if (form != null) {
				streams.Add(form);
			}
		}

		// Streams still to expand.
		pending = new System.Collections.Generic.List<FormXObject>(streams);

		// Pending works as a stack; each found stream is added to both lists, so every reachable
		// stream is scanned once.
		while (pending.Count > 0) {
			FormXObject current = pending[pending.Count - 1];
			pending.RemoveAt(pending.Count - 1);

			// Objects referenced by this stream.
			HashSet<WebAlvetor.IG.Atoms.Atom> found;
			found = new HashSet<WebAlvetor.IG.Atoms.Atom>();
			current.GetDictionary(ManifestStrings.ResolveString(-42064151), true, true, visited, found);
			foreach (WebAlvetor.IG.Atoms.Atom atom in found) {
				IndirectObject target;
				target = page.ResolveObject(atom);
				if (target != null && !visited.Contains(target.ObjectId)) {
					// Record to prevent recursion.
					visited.Add(target.ObjectId);

					FormXObject form;
					form = target as FormXObject;
					if (form != null) {
						streams.Add(form);
						pending.Add(form);
					}
				}
			}
		}

		// Scan the data of all streams found.
		foreach (FormXObject stream in streams) {
			byte[] data = null;
			try {
				int length;
				// The first read with a null buffer gives the length; a zero or negative length
				// leaves data null.
				length = stream.Read(null, 0, int.MaxValue);
				if (length > 0) {
					data = new byte[length];
					stream.Read(data, 0, int.MaxValue);
				}
			}
			catch {
				data = null;
			}

			if (StreamInspector.IsHeaderBytes(data)) {
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// Looks for the searched pattern in decoded data.
	/// </summary>
	/// <param name="data">Decoded data.</param>
	/// <returns>True if the pattern was found.</returns>
	internal static bool IsHeaderBytes(byte[] data) {
		if (data == null) {
			return false;
		}

		// Each pass resumes one byte after the last match; a match with fewer than 16 bytes left
		// ends the search.
		for (int position = 0; position >= 0; position++) {
			position = Utilities.IndexOfBytesInRange(data, ManifestStrings.ResolveString(-42384065), position, data.Length - position);
			if (position < 0 || data.Length - position < 16) {
				// Not found, stop.
				break;
			}

			// Decode 16 characters from the match.
			System.Text.Encoding encoding;
			encoding = System.Text.Encoding.ASCII;
			string text;
			text = encoding.GetString(data, position, 16);
			// The 16 characters lose six leading characters when they start with the longer
			// marker, otherwise two.
			if (text.StartsWith(ManifestStrings.ResolveString(-42384076))) {
				text = text.Substring(6);
			} else {
				text = text.Substring(2);
			}
			
			// A match counts only when whitespace follows and the rest is empty or begins with a
			// digit.
			if (char.IsWhiteSpace(text[0])) {
				text = text.Trim();
				if (text.Length == 0 || char.IsNumber(text[0])) {
					return true;
				}
			}
		}

		return false;
	}

	#endregion
	#region constructors

	/// <summary>
	/// Default constructor.
	/// </summary>
	public StreamInspector() {
	}
	#endregion
}
