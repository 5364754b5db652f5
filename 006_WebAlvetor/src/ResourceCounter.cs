/*
 * Walks a page's content operators and records into ImageInfo the counts of path paints, clips,
 * text objects, raster and vector images, and tiling and shading patterns. It also records alpha
 * and matte flags and, once the walk ends, the distinct color profiles. Form XObjects and tiling
 * patterns are walked by child counters that share the parent's ImageInfo, cancel flag,
 * visited-pattern set and color-space set, so nested content adds to the same totals. After most
 * counted events the cancel callback is polled. Once it returns true, the shared flag makes the
 * current counter and each counter above it call Cancel after their next operator.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue8;

internal sealed class ResourceCounter:
		ContentInterpreter2 {
	/// <summary>
	/// Name atoms added to colorSpaces when the matching color-space name has no resource entry.
	/// </summary>
	NameAtom defaultSpace1 = new NameAtom(ManifestStrings.ResolveString(-42045617));
	NameAtom defaultSpace2 = new NameAtom(ManifestStrings.ResolveString(-42065539));
	NameAtom defaultSpace3 = new NameAtom(ManifestStrings.ResolveString(-42067375));
	IndirectObject source;
	ImageInfo imageInfo;
	Func<bool> cancelCheck;
	WalkState walkState;
	HashSet<Atom> visitedPatterns;
	HashSet<Atom> colorSpaces;
	public ResourceCounter(ImageInfo info, Func<bool> cancel) {
		// Gathers one resolved operator and six operator groups into the set passed to
		// SetSkipNames.
		var skipNames = new List<string>();
		skipNames.Add(ManifestStrings.ResolveString(-42046403));
		skipNames.AddRange(ContentInterpreter2.OperatorGroups.ColorOperators);
		skipNames.AddRange(ContentInterpreter2.OperatorGroups.MarkedContentOperators);
		skipNames.AddRange(ContentInterpreter2.OperatorGroups.TextBlockOperators);
		skipNames.AddRange(ContentInterpreter2.OperatorGroups.PaintOperators);
		skipNames.AddRange(ContentInterpreter2.OperatorGroups.MarkedPointOperators);
		skipNames.AddRange(ContentInterpreter2.OperatorGroups.XObjectOperators);
		SetSkipNames(new HashSet<string>(skipNames));
		SetImageInfo(info);
		SetCancelCheck(cancel);
		walkState = new WalkState();
		visitedPatterns = new HashSet<Atom>();
		colorSpaces = new HashSet<Atom>();
	}

	/// <summary>
	/// The child keeps references to the parent's shared objects, not copies of them, so counts and
	/// de-duplication span every nesting level.
	/// </summary>
	protected ResourceCounter(ResourceCounter parent)
			: base(parent) {
		SetSkipNames(parent.GetSkipNames());
		SetImageInfo(parent.GetImageInfo());
		SetCancelCheck(parent.GetCancelCheck());
		walkState = parent.walkState;
		visitedPatterns = parent.visitedPatterns;
		colorSpaces = parent.colorSpaces;
	}

	public IndirectObject GetSource() {
		return source;
	}

	public void SetSource(IndirectObject value) {
		source = value;
	}

	public ImageInfo GetImageInfo() {
		return imageInfo;
	}

	private void SetImageInfo(ImageInfo info) {
		imageInfo = info;
	}

	public Func<bool> GetCancelCheck() {
		return cancelCheck;
	}

	private void SetCancelCheck(Func<bool> value) {
		cancelCheck = value;
	}

	public void ProcessPage(PageRef page) {
		ArrayAtom content = ArrayAtom.FromBytes(page.GetContentBytes());
		SetSource(page);
		// The source is set before the walk, and color profiles are built only after all nested
		// content has been walked.
		ProcessContent(page, content);
		CollectColorProfiles(page);
	}

	void CollectColorProfiles(PageRef page) {
		// Several color-space atoms can resolve to equal converters, and the HashSet keeps one
		// profile for each.
		var converters = new HashSet<ColorSpaceConverter>();
		foreach (Atom atom in colorSpaces) {
			var converter = page.ResolveObject(atom) as ColorSpaceConverter;
			if (converter != null)
				converters.Add(converter);
		}

		// Each call replaces ColorProfiles with a new list and does not append to the old one.
		GetImageInfo().ColorProfiles = new List<WebAlvetor.ImageGlue8.ColorProfile>();
		foreach (ColorSpaceConverter item in converters) {
			GetImageInfo().ColorProfiles.Add(new ColorProfile(item));
		}
	}

	public override void ExecuteOperator(IndirectObject owner, ArrayAtom operands, string name, int index) {
		// The base runs first, so the graphics state read below already reflects this operator.
		base.ExecuteOperator(owner, operands, name, index);
		if (name == ManifestStrings.ResolveString(-42046403)) {
			// The lookup is skipped once alpha has been found. Otherwise it reads the ExtGState
			// named by the previous operand and checks for either of two keys.
			if (!GetImageInfo().HasVectorAlpha) {
				AtomContextPair state = GetResolver().Lookup(owner, LookupKind.ExtGState, operands.GetEnum(index - 1, null));
				var dict = owner.ResolveAtom(state != null ? state.GetAtom() : null) as DictAtom;
				GetImageInfo().HasVectorAlpha = dict != null && (dict.HasKey(ManifestStrings.ResolveString(-42046207)) || dict.HasKey(ManifestStrings.ResolveString(-42046200)));
				if (GetImageInfo().HasVectorAlpha)
					StopIfCancelled();
			}
		} else if (name == "B" || name == "F" || name == "S" || name == "b" || name == "f" || name == "n" || name == "s" || name == ManifestStrings.ResolveString(-42046375) || name == ManifestStrings.ResolveString(-42061320) || name == ManifestStrings.ResolveString(-42061341)) {
			// Path painting operators, including the resolved ones, each count as one paint.
			GetImageInfo().PathPaintCount++;
			StopIfCancelled();
		} else if (name == "W" || name == ManifestStrings.ResolveString(-42046392)) {
			GetImageInfo().PathClipCount++;
			StopIfCancelled();
		} else if (name == ManifestStrings.ResolveString(-42046223)) {
			GetImageInfo().TextObjectCount++;
			StopIfCancelled();
		} else if (name == "G" || name == "K" || name == ManifestStrings.ResolveString(-42046273) || name == ManifestStrings.ResolveString(-42045578)) {
			AddColorSpace(owner, PeekGraphicsState().GetStrokeColorSpace());
			StopIfCancelled();
		} else if (name == "g" || name == "k" || name == ManifestStrings.ResolveString(-42046298) || name == ManifestStrings.ResolveString(-42046284)) {
			AddColorSpace(owner, PeekGraphicsState().GetFillColorSpace());
			StopIfCancelled();
		} else if (name == ManifestStrings.ResolveString(-42046309)) {
			AddPattern(owner, PeekGraphicsState().GetStrokePatternName());
			StopIfCancelled();
		} else if (name == ManifestStrings.ResolveString(-42046323)) {
			AddPattern(owner, PeekGraphicsState().GetFillPatternName());
			StopIfCancelled();
		} else if (name == ManifestStrings.ResolveString(-42060110)) {
			GetImageInfo().RasterImageCount++;
			StopIfCancelled();
		} else if (name == ManifestStrings.ResolveString(-42046454)) {
			AddXObject(owner, operands, name, index);
		}

		// The flag is shared, so a cancellation seen inside a child also stops this counter after
		// its current operator.
		if (walkState.Changed)
			Cancel();
	}

	void StopIfCancelled() {
		// A null cancel callback means the walk is never cancelled from here.
		if (GetCancelCheck() != null && GetCancelCheck()())
			walkState.Changed = true;
	}

	void AddColorSpace(IndirectObject owner, string spaceName) {
		if (spaceName == ManifestStrings.ResolveString(-42067327))
			return;
		AtomContextPair resource = GetResolver().Lookup(owner, LookupKind.ColorSpace, spaceName);
		// When the name does not resolve, one of the three fixed name atoms is recorded if the
		// name matches it, and any other name is dropped.
		if (resource == null || resource.GetAtom() == null) {
			if (spaceName == ManifestStrings.ResolveString(-42045617))
				colorSpaces.Add(defaultSpace1);
			else if (spaceName == ManifestStrings.ResolveString(-42065539))
				colorSpaces.Add(defaultSpace2);
			else if (spaceName == ManifestStrings.ResolveString(-42067375))
				colorSpaces.Add(defaultSpace3);
			return;
		}

		colorSpaces.Add(resource.GetAtom());
	}

	void AddPattern(IndirectObject owner, string patternName) {
		if (string.IsNullOrEmpty(patternName))
			return;
		AtomContextPair resource = GetResolver().Lookup(owner, LookupKind.Pattern, patternName);
		// Each pattern resource is processed at most once per page walk, including walks done
		// inside children.
		if (resource == null || resource.GetAtom() == null || visitedPatterns.Contains(resource.GetAtom()))
			return;
		visitedPatterns.Add(resource.GetAtom());
		StreamObject stream;
		DictAtom shading;
		byte[] data;
		ArrayAtom content;
		int? patternType = owner.ObjectSoup.AtomConverter.TryGetInt(resource.GetAtom(), ManifestStrings.ResolveString(-42020968));
		if (!patternType.HasValue)
			return;
		if (patternType.Value == 1) {
			GetImageInfo().TilingPatternCount++;
			stream = resource.GetContext() as StreamObject;
			if (stream != null) {
				// The first Read, given a null buffer, returns the byte count used to size the
				// buffer that the second Read fills.
				data = new byte[stream.Read(null, 0, int.MaxValue)];
				stream.Read(data, 0, int.MaxValue);
				content = ArrayAtom.FromBytes(data);
				ResourceCounter child = new ResourceCounter(this);
				child.SetSource(stream);
				child.ProcessContent(stream, content);
			}
		}

		if (patternType.Value == 2) {
			GetImageInfo().ShadingPatternCount++;
			// Like the ExtGState case, this reads the pattern's shading dictionary only while no
			// alpha has been found yet.
			if (!GetImageInfo().HasVectorAlpha) {
				shading = owner.ResolveAtom(Atom.GetChild(owner.ResolveAtom(resource.GetAtom()), ManifestStrings.ResolveString(-42021927))) as DictAtom;
				GetImageInfo().HasVectorAlpha = shading != null && (shading.HasKey(ManifestStrings.ResolveString(-42046207)) || shading.HasKey(ManifestStrings.ResolveString(-42046200)));
			}
		}
	}

	void AddXObject(IndirectObject owner, ArrayAtom operands, string name, int index) {
		FormXObject form;
		PixMap pixmap;
		ResourceCounter child;
		byte[] data;
		// The operand before the operator must be a NameAtom, or the cast throws
		// InvalidCastException.
		var xobjectName = ((NameAtom)operands[index - 1]).Text;
		AtomContextPair resource = GetResolver().Lookup(owner, LookupKind.XObject, xobjectName);
		if (resource == null)
			return;
		form = resource.GetContext() as FormXObject;
		pixmap = resource.GetContext() as PixMap;
		if (form != null) {
			data = new byte[form.Read(null, 0, int.MaxValue)];
			form.Read(data, 0, int.MaxValue);
			ArrayAtom content = ArrayAtom.FromBytes(data);
			child = new ResourceCounter(this);
			// The child starts from the parent's current path buffer and adds the form's matrix
			// when one is present.
			child.PeekGraphicsState().GetPathBuffer().Assign(PeekGraphicsState().GetPathBuffer());
			if (form.Matrix != null)
				child.PeekGraphicsState().GetPathBuffer().Append(form.Matrix);
			child.SetSource(form);
			child.ProcessContent(form, content);
			// The form is counted only after its content has been walked.
			GetImageInfo().VectorImageCount++;
			return;
		}

		if (pixmap != null) {
			if (pixmap.ColorSpace != null)
				colorSpaces.Add(Atom.GetChild(pixmap.Content, ManifestStrings.ResolveString(-42065587)));
			GetImageInfo().RasterImageCount++;
			// Both flags are ORed, so once any image sets them they stay true for the rest of the
			// walk.
			GetImageInfo().HasRasterAlpha = GetImageInfo().HasRasterAlpha || pixmap.SoftMask != null;
			GetImageInfo().HasRasterMatte = GetImageInfo().HasRasterMatte || pixmap.ImageMask != null;
		}
	}

	/// <summary>
	/// A class, so every counter sharing the reference sees the same Changed value.
	/// </summary>
	sealed class WalkState {
		public bool Changed;
		public WalkState()  {
			Changed = false;
		}
	}
}
