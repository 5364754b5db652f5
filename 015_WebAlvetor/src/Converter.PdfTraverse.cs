/*
 * Walks content operators to tally drawing features into a shared ImageInfo: path paints, clips,
 * text objects, raster and vector images, tiling and shading patterns, transparency flags and
 * referenced colour spaces. ScanPage parses the page content, runs the base traversal over it, and
 * then turns the gathered colour-space atoms into ColorProfiles. Form XObjects and tiling patterns
 * are scanned by child scanners built with the copy constructor. These share the ImageInfo, the
 * cancel callback, the cancel flag and the pattern and colour-space sets, so nested counts and
 * flags accumulate in one place.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.IG.IGC;
using WebAlvetor.ImageGlue8;

internal sealed class ImageContentScanner : bpe
{
	private ParseContext currentPage;

	private ImageInfo imageInfo;

	private Func<bool> cancelCheck;

	private ScanState scanState;

	private HashSet<Atom> visitedPatterns;

	private HashSet<Atom> colorSpaces;

	private NameAtom deviceSpaceName1 = new NameAtom(StringTable.adwg(1990524513));

	private NameAtom deviceSpaceName2 = new NameAtom(StringTable.adwg(1990504531));

	private NameAtom deviceSpaceName3 = new NameAtom(StringTable.adwg(1990495103));

	public ImageContentScanner(ImageInfo info, Func<bool> cancel)
	{
		List<string> operators = new List<string>();
		operators.Add(StringTable.adwg(1990524179));
		operators.AddRange(bpg.wqg);
		operators.AddRange(bpg.wqh);
		operators.AddRange(bpg.wqi);
		operators.AddRange(bpg.wqn);
		operators.AddRange(bpg.wqp);
		operators.AddRange(bpg.wqq);
		woo(new HashSet<string>(operators));
		SetImageInfo(info);
		SetCancelCheck(cancel);
		scanState = new ScanState();
		visitedPatterns = new HashSet<Atom>();
		colorSpaces = new HashSet<Atom>();
	}

	protected ImageContentScanner(ImageContentScanner other)
		: base((bpe)other)
	{
		woo(other.won());
		SetImageInfo(other.GetImageInfo());
		SetCancelCheck(other.GetCancelCheck());
		// These are reference copies, so child scanners update the same cancel flag, visited
		// patterns and colour spaces as their parent.
		scanState = other.scanState;
		visitedPatterns = other.visitedPatterns;
		colorSpaces = other.colorSpaces;
	}

	public ParseContext GetCurrentPage()
	{
		return currentPage;
	}

	public void SetCurrentPage(ParseContext page)
	{
		currentPage = page;
	}

	public ImageInfo GetImageInfo()
	{
		return imageInfo;
	}

	private void SetImageInfo(ImageInfo info)
	{
		imageInfo = info;
	}

	public Func<bool> GetCancelCheck()
	{
		return cancelCheck;
	}

	private void SetCancelCheck(Func<bool> cancel)
	{
		cancelCheck = cancel;
	}

	public void ScanPage(Page2 page)
	{
		AtomList contents = AtomList.jyb(page.GetContentData());
		SetCurrentPage(page);
		__n91d8d0a7e197b4849434f9eb(page, contents);
		CollectColorProfiles(page);
	}

	private void CollectColorProfiles(Page2 page)
	{
		HashSet<ColorSpace4> spaces = new HashSet<ColorSpace4>();
		foreach (Atom atom in colorSpaces)
		{
			if (page.nxf(atom) is ColorSpace4 found)
			{
				spaces.Add(found);
			}
		}
		GetImageInfo().ColorProfiles = new List<ColorProfile>();
		foreach (ColorSpace4 space in spaces)
		{
			GetImageInfo().ColorProfiles.Add(new ColorProfile(space));
		}
	}

	public override void __nf98ce852ca582d2a646b1394(ParseContext context, AtomList operands, string op, int index)
	{
		base.__nf98ce852ca582d2a646b1394(context, operands, op, index);
		if (op != null)
		{
			if (op == StringTable.adwg(1990524179))
			{
				// Skipped once HasVectorAlpha is true, since the flag only ever moves from false
				// to true. The resource named by the preceding operand is resolved, and its
				// dictionary is checked for either of two keys.
				if (!GetImageInfo().HasVectorAlpha)
				{
					qz state = wol().orr(context, ajc.qcj, operands.jyk(index - 1, null));
					AtomDictionary dict = context.nxd(state?.iyn()) as AtomDictionary;
					GetImageInfo().HasVectorAlpha = dict != null && (dict.abyw(StringTable.adwg(1990523951)) || dict.abyw(StringTable.adwg(1990523942)));
					if (GetImageInfo().HasVectorAlpha)
					{
						CheckCancel();
					}
				}
			}
			else if (IsSingle(op, "BFSbfns") || op == StringTable.adwg(1990500566) || op == StringTable.adwg(1990500557) || op == StringTable.adwg(1990524279))
			{
				// Reached for any one-character operator in the literal set (for example f or n)
				// or for three other named operators; f* fails IsSingle's length check.
				GetImageInfo().PathPaintCount++;
				CheckCancel();
			}
			else if (IsSingle(op, "W") || op == StringTable.adwg(1990524262))
			{
				GetImageInfo().PathClipCount++;
				CheckCancel();
			}
			else if (op == StringTable.adwg(1990524383))
			{
				GetImageInfo().TextObjectCount++;
				CheckCancel();
			}
			else if (IsSingle(op, "GK") || op == StringTable.adwg(1990524305) || op == StringTable.adwg(1990524504))
			{
				// Uppercase G or K and two named operators take the name from wsj(); the lowercase
				// branch below uses wsl() instead.
				AddColorSpace(context, wpd().wsj());
				CheckCancel();
			}
			else if (IsSingle(op, "gk") || op == StringTable.adwg(1990524296) || op == StringTable.adwg(1990524314))
			{
				AddColorSpace(context, wpd().wsl());
				CheckCancel();
			}
			else if (op == StringTable.adwg(1990524341))
			{
				ScanPattern(context, wpd().wsp());
				CheckCancel();
			}
			else if (op == StringTable.adwg(1990524323))
			{
				ScanPattern(context, wpd().wst());
				CheckCancel();
			}
			else if (op == StringTable.adwg(1990502300))
			{
				GetImageInfo().RasterImageCount++;
				CheckCancel();
			}
			else if (op == StringTable.adwg(1990524196))
			{
				ScanXObject(context, operands, op, index);
			}
		}
		// Checked after every operator, including a null one. Nothing here clears Changed, so
		// after a cancel request this call repeats on each later operator in every scanner sharing
		// the state.
		if (scanState.Changed)
		{
			__ndad767499e0be91e8c7aef5d();
		}
	}

	private static bool IsSingle(string op, string chars)
	{
		// Example: op "F" with chars "BFSbfns" gives true; an empty or longer op gives false
		// before op[0] is read.
		return op.Length == 1 && chars.IndexOf(op[0]) >= 0;
	}

	private void CheckCancel()
	{
		Func<bool> cancel = GetCancelCheck();
		if (cancel != null && cancel())
		{
			scanState.Changed = true;
		}
	}

	private void AddColorSpace(ParseContext context, string name)
	{
		if (name == StringTable.adwg(1990495151))
		{
			return;
		}
		qz resource = wol().orr(context, ajc.qcm, name);
		if (resource == null || resource.iyn() == null)
		{
			// Unresolved names are kept only if they equal one of the three cached NameAtom
			// strings, so the same instance is added each time; any other unresolved name is
			// dropped.
			if (name == StringTable.adwg(1990524513))
			{
				colorSpaces.Add(deviceSpaceName1);
			}
			else if (name == StringTable.adwg(1990504531))
			{
				colorSpaces.Add(deviceSpaceName2);
			}
			else if (name == StringTable.adwg(1990495103))
			{
				colorSpaces.Add(deviceSpaceName3);
			}
		}
		else
		{
			colorSpaces.Add(resource.iyn());
		}
	}

	private void ScanPattern(ParseContext context, string name)
	{
		if (!string.IsNullOrEmpty(name))
		{
			qz resource = wol().orr(context, ajc.qcl, name);
			// visitedPatterns makes each resolved pattern count once and stops a pattern that
			// reaches itself through its own content from recursing without end.
			if (resource == null || resource.iyn() == null || visitedPatterns.Contains(resource.iyn()))
			{
				return;
			}
			visitedPatterns.Add(resource.iyn());
			// A missing value becomes 0, and values other than 1 and 2 leave all counts unchanged.
			switch (context.amul.amzv.hju(resource.iyn(), StringTable.adwg(1990483638)) ?? 0)
			{
			case 1:
			{
				GetImageInfo().TilingPatternCount++;
				if (!(resource.iyp() is ContentStream stream))
				{
					break;
				}
				// The first qke call, with a null buffer, supplies the array length; the second
				// call fills the array.
				byte[] array = new byte[stream.qke(null, 0, int.MaxValue)];
				stream.qke(array, 0, int.MaxValue);
				AtomList contents = AtomList.jyb(array);
				// The child scanner shares the visited-pattern and colour-space sets, so counts
				// land in the same ImageInfo.
				ImageContentScanner scanner = new ImageContentScanner(this);
				scanner.SetCurrentPage(stream);
				scanner.__n91d8d0a7e197b4849434f9eb(stream, contents);
				break;
			}
			case 2:
				GetImageInfo().ShadingPatternCount++;
				if (!GetImageInfo().HasVectorAlpha)
				{
					AtomDictionary dict = context.nxd(Atom.albi(context.nxd(resource.iyn()), StringTable.adwg(1990482679))) as AtomDictionary;
					GetImageInfo().HasVectorAlpha = dict != null && (dict.abyw(StringTable.adwg(1990523951)) || dict.abyw(StringTable.adwg(1990523942)));
				}
				break;
			}
		}
	}

	private void ScanXObject(ParseContext context, AtomList operands, string op, int index)
	{
		// The operand before index is cast directly, so a non-name operand throws
		// InvalidCastException.
		string name = ((NameAtom)operands[index - 1]).Text;
		qz resource = wol().orr(context, ajc.qcn, name);
		if (resource?.iyp() is FormXObject form)
		{
			byte[] array = new byte[form.qke(null, 0, int.MaxValue)];
			form.qke(array, 0, int.MaxValue);
			AtomList contents = AtomList.jyb(array);
			ImageContentScanner scanner = new ImageContentScanner(this);
			scanner.wpd().wsi().__nd90723100fe9c000f05c37fd(wpd().wsi());
			if (form.Transform != null)
			{
				scanner.wpd().wsi().__ncd521ab1befb9e27aee067d3(form.Transform);
			}
			scanner.SetCurrentPage(form);
			scanner.__n91d8d0a7e197b4849434f9eb(form, contents);
			GetImageInfo().VectorImageCount++;
		}
		else if (resource?.iyp() is PixMap pixMap)
		{
			if (pixMap.amxt != null)
			{
				colorSpaces.Add(Atom.albi(pixMap.amuj, StringTable.adwg(1990504547)));
			}
			GetImageInfo().RasterImageCount++;
			// Raster alpha and matte flags are ORed, so one image with amxx or amxw set keeps the
			// flag true for the rest of the scan.
			GetImageInfo().HasRasterAlpha = GetImageInfo().HasRasterAlpha || pixMap.amxx != null;
			GetImageInfo().HasRasterMatte = GetImageInfo().HasRasterMatte || pixMap.amxw != null;
		}
	}

	/// <summary>
	/// A class rather than a bool field, so the copy constructor can share one flag object between
	/// parent and child scanners.
	/// </summary>
	private sealed class ScanState
	{
		public bool Changed;

		public ScanState()
		{
			Changed = false;
		}
	}
}
