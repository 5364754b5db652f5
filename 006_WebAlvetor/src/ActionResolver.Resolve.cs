/*
 * Resolves object numbers into cached operation queues by following chains of references, and
 * turns encoded status messages into warnings or errors. Resolve reads missing objects from the
 * document's indirect object store, caches them in blocksByIndex, and links a caller's active and
 * inactive sets into the queue it returns. ParseMessage uses DecodeFlag on each record to pick a
 * token and to choose between a warning and an error. Release calls ReleaseHandles, which
 * processes the pending items left by WriteDocument, then removes duplicates from the error and
 * result segment lists.
 */
using System;
using System.Collections.Generic;

internal sealed partial class ActionResolver : PdfLexerBase
{
	public OperationQueue Resolve(int a, OperationQueue b)
	{
		bool e = false;
		return this.Resolve(a, b, ref e);
	}

	/// <summary>
	/// Returns null after more than 11 lookups or when the store cannot read an object; e is set
	/// only when the final queue is the first object that had to be loaded here.
	/// </summary>
	protected OperationQueue Resolve(int a, OperationQueue b, ref bool e)
	{
		const int c1 = 11;
		int g = 0;
		OperationQueue i;
		for (int m = 0; ; )
		{
			if (++m > c1) return null; // guards against cyclic chains

			if (!blocksByIndex.TryGetValue(a, out i))
			{
				IndirectObject r = DocumentSource.IndirectObjectStore.ReadObject(a, false, Context.graphicsState);
				if (r == null) return null;
				i = new OperationQueue(r);
				blocksByIndex.Add(a, i);
				// Cache hits never set g, so it keeps the first object number read from the store.
				// For example, in the chain 5 to 9 with nothing cached, g is 5 and the final queue
				// is 9, so e stays false; if only 9 is missing, g is 9 and e becomes true.
				if (g == 0) g = a;
			}
			ReferenceAtom2 p = i.RootAtom as ReferenceAtom2;
			a = (p == null) ? 0 : p.ObjectNumber;
			if (a == 0) break;
		}
		if (g != 0 && g == i.Source.ObjectId) e = true;
		if (b != null && !i.IsSealed())
		{
			i.Prepare(false);
			if (b.GetActiveSet() != null)
			{
				i.GetActiveSet().AddChild(b.GetActiveSet());
				// A queue that has not started also gets its active set linked under its inactive
				// set.
				if (!i.HasStarted()) i.GetInactiveSet().AddChild(i.GetActiveSet());
			}
			if (!i.HasStarted() && b.GetInactiveSet() != null)
			{
				i.GetInactiveSet().AddChild(b.GetInactiveSet());
			}
		}
		return i;
	}

	public void Release()
	{
		EnsureSupported();
		this.ReleaseHandles();
		FormulaBuilder.RemoveDuplicates(this.errorSegments);
		FormulaBuilder.RemoveDuplicates(this.resultSegments);
	}

	private bool DecodeFlag(char a, out OperatorToken b)
	{
		// Clearing bit 0x20 lets both forms of a flag char share one case; the return value is
		// that bit, and ParseMessage treats true as a warning.
		switch (a & ~0x20)
		{
		case 2: b = this.IsFlagFive() ? OperatorToken.Binary32() : OperatorToken.Unary32(); break;
		case 3: b = this.IsFlagFive() ? OperatorToken.Binary34() : OperatorToken.Unary33(); break;
		case 4: b = this.IsFlagFive() ? OperatorToken.Binary32() : OperatorToken.Unary34(); break;
		case 5: b = this.IsFlagFive() ? OperatorToken.Binary36() : OperatorToken.Unary35(); break;
		case 6: b = this.IsFlagFive() ? OperatorToken.Binary33() : OperatorToken.Unary36(); break;
		case 7: b = this.IsFlagFive() ? OperatorToken.Binary32() : OperatorToken.Unary37(); break;
		case 8: b = this.IsFlagFive() ? OperatorToken.Binary35() : OperatorToken.Unary38(); break;
		default: b = OperatorToken.Empty(); break;
		}
		return (a & 0x20) != 0;
	}

	private void ParseMessage(string a, bool b, OperationQueue e)
	{
		if (a == ManifestStrings.ResolveString(-42252131)) return;
		if (string.IsNullOrEmpty(a))
		{
			ReportError(OperatorToken.Empty(), ManifestStrings.ResolveString(-42212850), new object[] { e.Source.ObjectId });
			return;
		}
		if (!a.StartsWith(ManifestStrings.ResolveString(-42212763), StringComparison.Ordinal))
		{
			ReportError(OperatorToken.Empty(), ManifestStrings.ResolveString(-42212751), new object[] { e.Source.ObjectId, a });
			return;
		}
		int m = -1, i;
		// The record count sits between index 5 and the first ']'. If ']' is missing or at index
		// 5, m stays -1; a missing ']' leaves i at -1, so the increment makes it 0.
		i = a.IndexOf(']', 5);
		if (i > 5 && !Utilities.TryParseInt(a.Substring(5, i - 5), out m)) m = -1;
		++i;
		// With a count of zero there is one record: the flag char right after ']', followed by its
		// text.
		if (m == 0 && i < a.Length)
		{
			if (this.DecodeFlag(a[i], out OperatorToken s))
			{
				ReportWarning(ManifestStrings.ResolveString(-42212702), new object[] { e.Source.ObjectId, a.Substring(i + 1) });
				return;
			}
			else
			{
				ReportError(s, ManifestStrings.ResolveString(-42212702), new object[] { e.Source.ObjectId, a.Substring(i + 1) });
				return;
			}
		}
		if (m > 0)
		{
			string p = null;
			int r = 0;
			while (true)
			{
				// Records are separated by U+001E and each begins with a flag char, so the search
				// starts after that char.
				int x = (i < a.Length) ? a.IndexOf('\u001E', i + 1) : -1;
				if (x < 0) break;
				if (p == null) p = e.Source.ObjectId.ToString(PdfLexerBase.GetInvariantNumberFormat());
				if (this.DecodeFlag(a[i], out OperatorToken s))
				{
					ReportWarning(ManifestStrings.ResolveString(-42212702), new object[] { p, a.Substring(i + 1, x - (i + 1)) });
				}
				else
				{
					ReportError(s, ManifestStrings.ResolveString(-42212702), new object[] { p, a.Substring(i + 1, x - (i + 1)) });
				}
				if (++r >= m)
				{
					// Exactly m records ending on a final separator are fully handled; anything
					// else falls through to the checks below.
					if (x + 1 == a.Length) return;
					break;
				}
				i = x + 1;
			}
		}
		if (a == ManifestStrings.ResolveString(-42212726))
		{
			ReportInvalidObject(e.Source, a);
			return;
		}
		ReportError(OperatorToken.Empty(), ManifestStrings.ResolveString(-42212639), new object[] { e.Source.ObjectId, e.Source.Generation, a.Length <= 0 ? string.Empty : ManifestStrings.ResolveString(-42056028), a });
	}

	private string GetStringProperty(DictAtom a, string b)
	{
		// A missing key or a non-string value gives null.
		if (ResolveAtom(a[b], null) is StringAtom c) return c.Text;
		return null;
	}

	/// <summary>The GCHandle must be passed to Free() when done with the returned string.</summary>
	private static string ReadPinnedString(string a, ref System.Runtime.InteropServices.GCHandle b)
	{
		// For null, the pinned handle is left untouched.
		if (a == null) return ManifestStrings.ResolveString(-42046743);
		b = NativeInterop.AllocGCHandle(a, System.Runtime.InteropServices.GCHandleType.Pinned);
		return Utilities.FormatPointer(NativeInterop.GetPinnedObjectAddress(ref b));
	}

	private void ReleaseHandles()
	{
		var tt = new List<ActionResolver.PendingItem>();
		try
		{
			this.WriteDocument(tt);
		}
		finally
		{
			// Runs even when WriteDocument throws, for whatever items it had already added.
			if (tt.Count > 0) // restore state even when exception
			{
				if (this.reader != null)
				{
					this.reader.Dispose();
					this.reader = null;
				}
				// Walking backwards keeps RemoveAt from shifting the items not yet visited.
				for (int a = tt.Count; a > 0;)
				{
					ActionResolver.PendingItem c = tt[--a];
					if (c.resource != null)
					{
						c.resource.OwnsHandle = true;
						c.resource.Dispose();
						tt.RemoveAt(a);
					}
				}
				// Only items without a resource remain, and their sources are reloaded.
				for (int b = 0; b < tt.Count; b++) tt[b].source.Reload();
			}
		}
	}
}
