/// <summary>
/// Wraps a source and a link collection with current and pending modes; Persist passes each link to
/// yrm unless b is set, rebuilds the links when the source resolves a new mode, then calls yrl with
/// counts taken beforehand.
/// </summary>
internal sealed class LinkedStateNode : bxp
{
	private aen source;
	private avk links;
	private ctz currentMode;
	private ctz pendingMode;

	public override crl BuildSnapshot()
	{
		return source.adlz();
	}

	public LinkedStateNode(ado a, bxp b, ww.aae e, aen g) : base(a, b, e)
	{
		source = g;
		links = new avk();
		currentMode = (ctz)4;
		pendingMode = (ctz)0;
	}

	public aen Source()
	{
		return source;
	}

	public override avk Links()
	{
		return links;
	}

	public ctz CurrentMode()
	{
		return currentMode;
	}

	public ctz PendingMode()
	{
		return pendingMode;
	}

	protected override void Persist(cix a, bool b)
	{
		avw<csw, cbz> entries = a.abya();
		int count = entries.Count;
		if (!b)
		{
			foreach (ei y in links.qvx())
			{
				yrm(y, entries);
			}
		}
		int count2 = a.abxz().Count;
		if (pendingMode != currentMode)
		{
			avk resolved = source.mcg(pendingMode, out ctz result);
			// The source may return a mode other than pendingMode, and the links are rebuilt only
			// when that result differs from currentMode.
			if (result != currentMode)
			{
				currentMode = result;
				links.qwe(a, this, resolved ?? a.abyq());
			}
		}
		aern = b;
		yrl(a, b, count2, count);
	}

	public override bool TryAttach(cix a, ado b)
	{
		return links.qwi(a, this, b);
	}
}
