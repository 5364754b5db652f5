using System;
using System.Collections;
using System.Collections.Generic;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

///<summary>
///Block of element properties.
///</summary>
internal sealed partial class ElementBlock : Element {
	///<summary>
	///Cached delegates.
	///</summary>
	private static class CachedDelegates {
		///<summary>
		///Cached default.
		///</summary>
		public static Element.ElementDefault Default;
	}

	///<summary>
	///Child structure
	///</summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> ChildArray;
	///<summary>
	///Child structure
	///</summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected ArrayElement<Element> ItemArray;
	///<summary>
	///Child structure
	///</summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected DoubleArrayElement2 PrimaryArray;
	///<summary>
	///Child structure
	///</summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element SourceItem;
	///<summary>
	///Child structure
	///</summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected DoubleArrayElement2 SecondaryArray;
	///<summary>
	///Child structure
	///</summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element TargetItem;
	///<summary>
	///Child structure
	///</summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element BodyElement;
	///<summary>
	///Child structure
	///</summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element ImageElement;
	///<summary>
	///Child structure
	///</summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element FilterItem;
	///<summary>
	///Child structure
	///</summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string> NameArray;
	///<summary>
	///Child structure
	///</summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected Element ExtraElement;
	///<summary>
	///Child structure
	///</summary>
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<double> Offsets;

	///<summary>
	///Constructor.
	///</summary>
	public ElementBlock() {
	}

	///<summary>
	///Constructor.
	///</summary>
	public ElementBlock(ParseContext context) : base() {
		// Validation runs in the constructor, so a context that fails IsValid never yields an
		// instance; the caller gets an ArgumentException instead.
		if (!IsValid(context)) {
			throw new ArgumentException(StringTable.Lookup(1990500139));
		};
	}

	///<summary>
	///Constructor.
	///</summary>
	public ElementBlock(Atom atom, ParseContext context) : base() {
		if (!IsValid(atom, context)) {
			throw new ArgumentException(StringTable.Lookup(1990498551));
		};
	}

	///<summary>
	///Constructor.
	///</summary>
	public ElementBlock(Element source, InitMode mode = default(InitMode)) : base() {
		// Only the two named modes change the halt-on-error setting; any other mode, including the
		// default, keeps the setting inherited from the base.
		if (mode == InitMode.HALT_ON_ERROR) SetHaltOnError(true);
		if (mode == InitMode.IGNORE_ERRORS) SetHaltOnError(false);
		// The new block shares the source's document and copies none of its properties or
		// children.
		SetDocument(source.GetDocument());
	}

	///<summary>
	///Recognize and parse this Element.
	///</summary>
	public override bool IsValid(Atom atom, ParseContext context) {
		// Base validation must pass first; the block is then accepted only when its atom is a
		// dictionary, so any other atom kind is rejected even if the base accepts it.
		return (base.IsValid(atom, context) && GetAtom() is AtomDictionary);
	}

	///<summary>
	///Gets the flags for a key.
	///</summary>
	public override ElementFlags GetKeyFlags(string key) {
		// A non-None result from the base wins outright, so a key the base already classifies can
		// never be reclassified here.
		ElementFlags flags = base.GetKeyFlags(key);
		if (flags != ElementFlags.None) return (flags);
		// A null key falls through with None rather than being compared against the table.
		if (key == null) return (flags);
		if (key == StringTable.Lookup(1990524616) || key == StringTable.Lookup(1990481373) || key == StringTable.Lookup(1990499386)
			|| key == StringTable.Lookup(1990480926) || key == StringTable.Lookup(1990481391) || key == StringTable.Lookup(1990484680)) {
			flags = ElementFlags.Required;
		} else if (key == StringTable.Lookup(1990481320) || key == StringTable.Lookup(1990481329) || key == StringTable.Lookup(1990481338)
			|| key == StringTable.Lookup(1990481347) || key == StringTable.Lookup(1990499597) || key == StringTable.Lookup(1990499395)
			|| key == StringTable.Lookup(1990481382) || key == StringTable.Lookup(1990480898) || key == StringTable.Lookup(1990498619)
			|| key == StringTable.Lookup(1990480916) || key == StringTable.Lookup(1990481317) || key == StringTable.Lookup(1990481364)
			|| key == StringTable.Lookup(1990481392)) {
			flags = ElementFlags.Optional;
		} else if (key == StringTable.Lookup(1990515669)) {
			flags = ElementFlags.Indirect | ElementFlags.Required;
		} else if (key == StringTable.Lookup(1990480928)) {
			flags = ElementFlags.Indirect | ElementFlags.Optional;
		} else if (key == StringTable.Lookup(1990524615)) {
			// This key is Indirect only when its stored value resolves to a list; with no
			// dictionary the resolved value is null and the key is a plain Extension.
			object resolved = GetDictionary() != null ? GetDocument().Resolve(GetDictionary()[StringTable.Lookup(1990524615)]) : null;
			flags = resolved is AtomList ? (ElementFlags.Indirect | ElementFlags.Extension) : ElementFlags.Extension;
		} else if (key == StringTable.Lookup(1990524662) || key == StringTable.Lookup(1990523951) || key == StringTable.Lookup(1990523942)
			|| key == StringTable.Lookup(1990487792) || key == StringTable.Lookup(1990481401)) {
			flags = ElementFlags.Extension;
		} else if (key == StringTable.Lookup(1990480956) || key == StringTable.Lookup(1990480938)) {
			flags = ElementFlags.Special;
		}
		// A key matching none of the groups returns None.
		return (flags);
	}

	///<summary>
	///Gets and sets the identifier.
	///</summary>
	public string Identifier() {
		return (GetString(StringTable.Lookup(1990524616)));
	}
	///<summary>
	///Gets and sets the identifier.
	///</summary>
	public void SetIdentifier(string value) {
		SetString(StringTable.Lookup(1990524616), value);
	}

	///<summary>
	///Gets and sets the scale.
	///</summary>
	public Nullable<double> Scale() {
		return (GetDouble(StringTable.Lookup(1990481320)));
	}
	///<summary>
	///Gets and sets the scale.
	///</summary>
	public void SetScale(Nullable<double> value) {
		SetDouble(StringTable.Lookup(1990481320), value);
	}

	///<summary>
	///Gets and sets the number of columns.
	///</summary>
	public Nullable<int> Columns() {
		return (GetInt(StringTable.Lookup(1990481329)));
	}
	///<summary>
	///Gets and sets the number of columns.
	///</summary>
	public void SetColumns(Nullable<int> value) {
		SetInt(StringTable.Lookup(1990481329), value);
	}

	///<summary>
	///Gets and sets the number of rows.
	///</summary>
	public Nullable<int> Rows() {
		return (GetInt(StringTable.Lookup(1990481338)));
	}
	///<summary>
	///Gets and sets the number of rows.
	///</summary>
	public void SetRows(Nullable<int> value) {
		SetInt(StringTable.Lookup(1990481338), value);
	}

	///<summary>
	///Gets and sets the weight.
	///</summary>
	public Nullable<double> Weight() {
		return (GetDouble(StringTable.Lookup(1990481347)));
	}
	///<summary>
	///Gets and sets the weight.
	///</summary>
	public void SetWeight(Nullable<double> value) {
		SetDouble(StringTable.Lookup(1990481347), value);
	}

	///<summary>
	///Gets and sets the caption.
	///</summary>
	public string Caption() {
		return (GetString(StringTable.Lookup(1990499395)));
	}
	///<summary>
	///Gets and sets the caption.
	///</summary>
	public void SetCaption(string value) {
		SetString(StringTable.Lookup(1990499395), value);
	}

	///<summary>
	///Gets and sets the visible flag.
	///</summary>
	public Nullable<bool> Visible() {
		return (GetBool(StringTable.Lookup(1990481373)));
	}
	///<summary>
	///Gets and sets the visible flag.
	///</summary>
	public void SetVisible(Nullable<bool> value) {
		SetBool(StringTable.Lookup(1990481373), value);
	}

	///<summary>
	///Gets and sets the enabled flag.
	///</summary>
	public Nullable<bool> Enabled() {
		return (GetBool(StringTable.Lookup(1990481382)));
	}
	///<summary>
	///Gets and sets the enabled flag.
	///</summary>
	public void SetEnabled(Nullable<bool> value) {
		SetBool(StringTable.Lookup(1990481382), value);
	}

	///<summary>
	///Gets and sets the priority.
	///</summary>
	public Nullable<int> Priority() {
		return (GetInt(StringTable.Lookup(1990480898)));
	}
	///<summary>
	///Gets and sets the priority.
	///</summary>
	public void SetPriority(Nullable<int> value) {
		SetInt(StringTable.Lookup(1990480898), value);
	}

	///<summary>
	///Gets and sets the angle.
	///</summary>
	public Nullable<double> Angle() {
		return (GetDouble(StringTable.Lookup(1990481364)));
	}
	///<summary>
	///Gets and sets the angle.
	///</summary>
	public void SetAngle(Nullable<double> value) {
		SetDouble(StringTable.Lookup(1990481364), value);
	}

	///<summary>
	///Gets and sets the ratio.
	///</summary>
	public Nullable<double> Ratio() {
		return (GetDouble(StringTable.Lookup(1990481392)));
	}
	///<summary>
	///Gets and sets the ratio.
	///</summary>
	public void SetRatio(Nullable<double> value) {
		SetDouble(StringTable.Lookup(1990481392), value);
	}

	///<summary>
	///Gets and sets the locked flag.
	///</summary>
	public Nullable<bool> Locked() {
		return (GetBool(StringTable.Lookup(1990484680)));
	}
	///<summary>
	///Gets and sets the locked flag.
	///</summary>
	public void SetLocked(Nullable<bool> value) {
		SetBool(StringTable.Lookup(1990484680), value);
	}

	///<summary>
	///Gets and sets the offset.
	///</summary>
	public Nullable<double> Offset() {
		return (GetDouble(StringTable.Lookup(1990523951)));
	}
	///<summary>
	///Gets and sets the offset.
	///</summary>
	public void SetOffset(Nullable<double> value) {
		SetDouble(StringTable.Lookup(1990523951), value);
	}

	///<summary>
	///Gets and sets the margin.
	///</summary>
	public Nullable<double> Margin() {
		return (GetDouble(StringTable.Lookup(1990523942)));
	}
	///<summary>
	///Gets and sets the margin.
	///</summary>
	public void SetMargin(Nullable<double> value) {
		SetDouble(StringTable.Lookup(1990523942), value);
	}

	///<summary>
	///Gets and sets the hidden flag.
	///</summary>
	public Nullable<bool> Hidden() {
		return (GetBool(StringTable.Lookup(1990487792)));
	}
	///<summary>
	///Gets and sets the hidden flag.
	///</summary>
	public void SetHidden(Nullable<bool> value) {
		SetBool(StringTable.Lookup(1990487792), value);
	}

	///<summary>
	///Gets and sets the flipped flag.
	///</summary>
	public Nullable<bool> Flipped() {
		return (GetBool(StringTable.Lookup(1990481401)));
	}
	///<summary>
	///Gets and sets the flipped flag.
	///</summary>
	public void SetFlipped(Nullable<bool> value) {
		SetBool(StringTable.Lookup(1990481401), value);
	}

	///<summary>
	///Gets and sets the label.
	///</summary>
	public string Label() {
		return (GetString(StringTable.Lookup(1990480956)));
	}
	///<summary>
	///Gets and sets the label.
	///</summary>
	public void SetLabel(string value) {
		SetString(StringTable.Lookup(1990480956), value);
	}

	///<summary>
	///Write this Element.
	///</summary>
	public override void Write(ElementWriter writer) {
		try {
			// When the writer declines this element nothing is written, but the finally block
			// still clears the writer and calls End, so every Begin(this) is paired with
			// End(this).
			if (!writer.Begin(this)) return;
			base.Write(writer);
			// The writer is attached after the base has written, so base output does not see it;
			// it is cleared again in the outer finally.
			SetWriter(writer);
			String identifier;
			Element child;
			String caption;
			Element item;
			Element primary;
			Element source;
			Element secondary;
			Element target;
			Element body;
			Element image;
			Element filter;
			String name;
			String label;
			// Each key is announced with Begin before its value is written, so the key order here
			// is the order the writer receives.
			writer.Begin(StringTable.Lookup(1990524616));
			identifier = Identifier();
			// A null identifier, or one equal to the excluded table value, gets its key announced
			// but no value written.
			if (!(identifier == null || identifier == StringTable.Lookup(1990482679))) {
				writer.WriteValue(identifier);
			}
			writer.Begin(StringTable.Lookup(1990481320));
			// Scalar getters in this method are called without writing their results, so the
			// output for such keys is just the Begin call.
			Scale();
			writer.Begin(StringTable.Lookup(1990481329));
			Columns();
			writer.Begin(StringTable.Lookup(1990481338));
			Rows();
			writer.Begin(StringTable.Lookup(1990481347));
			Weight();
			writer.Begin(StringTable.Lookup(1990499597));
			ArrayElement<Element> children = ChildList();
			// The count is read once before the loop, so the loop runs over the list as it was
			// when writing started; null entries are skipped.
			if (children != null) {
				Int32 childCount = children.Count;
				try {
					// The child array only holds the writer while it is iterated; the finally
					// clears it even if a child's Write throws.
					ChildArray.SetWriter(GetWriter());
					for (Int32 index = 0; index < childCount; index++) {
						child = children[index];
						if (child != null) child.Write(writer);
					}
				} finally {
					// This clears the field ChildArray, not the list returned by ChildList; if the
					// field is null this line throws, and the outer catch reports it.
					ChildArray.SetWriter(null);
				}
			}
			writer.Begin(StringTable.Lookup(1990499395));
			caption = Caption();
			// Four table values, plus null, count as the caption's default and are left out of the
			// output.
			if (!(caption == null || caption == StringTable.Lookup(1990480969) || caption == StringTable.Lookup(1990481004) || caption == StringTable.Lookup(1990524150) || caption == StringTable.Lookup(1990481031))) {
				writer.WriteValue(caption);
			}
			writer.Begin(StringTable.Lookup(1990481373));
			Visible();
			writer.Begin(StringTable.Lookup(1990481382));
			Enabled();
			writer.Begin(StringTable.Lookup(1990480898));
			Priority();
			writer.Begin(StringTable.Lookup(1990498619));
			ArrayElement<Element> items = ItemList();
			if (items != null) {
				Int32 itemCount = items.Count;
				try {
					ItemArray.SetWriter(GetWriter());
					for (Int32 index = 0; index < itemCount; index++) {
						item = items[index];
						if (item != null) item.Write(writer);
					}
				} finally {
					ItemArray.SetWriter(null);
				}
			}
			writer.Begin(StringTable.Lookup(1990499386));
			primary = PrimaryValues();
			if (primary != null) primary.Write(writer);
			writer.Begin(StringTable.Lookup(1990480916));
			source = SourceElement();
			// A source stored as a name atom writes its text inline unless the text is null or the
			// excluded value, and the element is then written as well.
			if (source != null && source.GetAtom() is NameAtom sourceAtom) {
				string sourceText = sourceAtom.Text;
				if (!(sourceText == StringTable.Lookup(1990481040) || sourceText == null)) {
					writer.WriteValue(sourceText);
				}
			}
			if (source != null) source.Write(writer);
			writer.Begin(StringTable.Lookup(1990480926));
			secondary = SecondaryValues();
			if (secondary != null) secondary.Write(writer);
			writer.Begin(StringTable.Lookup(1990481317));
			target = TargetElement();
			if (target != null && target.GetAtom() is NameAtom targetAtom) {
				string targetText = targetAtom.Text;
				if (!(targetText == StringTable.Lookup(1990481040) || targetText == null)) {
					writer.WriteValue(targetText);
				}
			}
			if (target != null) target.Write(writer);
			writer.Begin(StringTable.Lookup(1990515669));
			body = Body();
			if (body != null && body.GetAtom() is NameAtom bodyAtom) {
				string bodyText = bodyAtom.Text;
				if (!(bodyText == StringTable.Lookup(1990496915) || bodyText == null)) {
					writer.WriteValue(bodyText);
				}
			}
			// The body is walked as a list only when its runtime type is a constructed
			// ArrayElement; any other element type gets its key announced and nothing more.
			if (body != null && body.GetType().IsGenericType && 
				body.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)) {
				// This cast assumes the array's items are DoubleArrayElement2; an array of another
				// item type throws here and is reported by the outer catch.
				IList<DoubleArrayElement2> bodyList = (IList<DoubleArrayElement2>)body;
				if (bodyList != null) {
					Int32 bodyCount = bodyList.Count;
					for (Int32 index = 0; index < bodyCount; index++) {
				    	if (bodyList[index] != null) bodyList[index].Write(writer);
				    }
				}
			}
			writer.Begin(StringTable.Lookup(1990480928));
			image = Image();
			if (image != null && image.GetAtom() is NameAtom imageAtom) {
				string imageText = imageAtom.Text;
				// The image excludes two table values as its default name, where source, target
				// and filter exclude only one.
				if (!(imageText == StringTable.Lookup(1990496915) || imageText == StringTable.Lookup(1990481040) || imageText == null)) {
					writer.WriteValue(imageText);
				}
			}
			if (image != null && image.GetType().IsGenericType && 
				image.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)) {
				IList<DoubleArrayElement2> imageList = (IList<DoubleArrayElement2>)image;
				if (imageList != null) {
					Int32 imageCount = imageList.Count;
					for (Int32 index = 0; index < imageCount; index++) {
				    	if (imageList[index] != null) imageList[index].Write(writer);
				    }
				}
			}
			writer.Begin(StringTable.Lookup(1990481391));
			filter = FilterElement();
			if (filter != null && filter.GetAtom() is NameAtom filterAtom) {
				string filterText = filterAtom.Text;
				if (!(filterText == StringTable.Lookup(1990481040) || filterText == null)) {
					writer.WriteValue(filterText);
				}
			}
			if (filter != null) filter.Write(writer);
			writer.Begin(StringTable.Lookup(1990481364));
			Angle();
			writer.Begin(StringTable.Lookup(1990481392));
			Ratio();
			writer.Begin(StringTable.Lookup(1990484680));
			Locked();
			writer.Begin(StringTable.Lookup(1990524615));
			IList<String> names = NameList();
			if (names != null) {
				Int32 nameCount = names.Count;
				try {
					NameArray.SetWriter(GetWriter());
					for (Int32 index = 0; index < nameCount; index++) {
						name = names[index];
						// Null names are skipped; names matching the listed table values are
						// skipped as well and never reach the writer.
						if (name == null) continue;
						if (name == StringTable.Lookup(1990523952) || name == StringTable.Lookup(1990523988) || name == StringTable.Lookup(1990524015)
							|| name == StringTable.Lookup(1990499812) || name == StringTable.Lookup(1990524034) || name == StringTable.Lookup(1990524099)
							|| name == StringTable.Lookup(1990524150) || name == StringTable.Lookup(1990524565) || name == StringTable.Lookup(1990523993)
							|| name == StringTable.Lookup(1990524028) || name == StringTable.Lookup(1990524051) || name == StringTable.Lookup(1990524067)
							|| name == StringTable.Lookup(1990524083) || name == StringTable.Lookup(1990524124) || name == StringTable.Lookup(1990523973)
							|| name == StringTable.Lookup(1990524140) || name == StringTable.Lookup(1990521607)) continue;
						writer.WriteValue(name);
					}
				} finally {
					NameArray.SetWriter(null);
				}
			}
			writer.Begin(StringTable.Lookup(1990524662));
			Element extra = Extra();
			if (extra != null && extra.GetAtom() is NameAtom extraAtom) {
				// The extra element's name text is read but never written; only the element itself
				// is written.
				_ = extraAtom.Text;
			}
			if (extra != null) extra.Write(writer);
			writer.Begin(StringTable.Lookup(1990523951));
			Offset();
			writer.Begin(StringTable.Lookup(1990523942));
			Margin();
			writer.Begin(StringTable.Lookup(1990487792));
			Hidden();
			writer.Begin(StringTable.Lookup(1990481401));
			Flipped();
			writer.Begin(StringTable.Lookup(1990480956));
			label = Label();
			if (!(label == null || label == StringTable.Lookup(1990481062) || label == StringTable.Lookup(1990481071) || label == StringTable.Lookup(1990481040))) {
				writer.WriteValue(label);
			}
			writer.Begin(StringTable.Lookup(1990480938));
			IList<double> offsets = OffsetList();
			if (offsets != null) {
				Int32 offsetCount = offsets.Count;
				// A count other than 2 is reported to the writer, but the loop still runs over
				// every entry, so one entry or three still pass through.
				if (offsetCount != 2) writer.ReportCountMismatch(2, offsetCount);
				try {
					Offsets.SetWriter(GetWriter());
					for (Int32 index = 0; index < offsetCount; index++) {
						// Entries are only read here and not written.
						_ = offsets[index];
					}
				} finally {
					Offsets.SetWriter(null);
				}
			}
 		} catch (Exception exc) {
			// Any exception after the first Begin is passed to the writer instead of being
			// rethrown, so one failing element does not abort writing its siblings.
			writer.ReportError(this, exc);
		} finally {
			// The writer is cleared before End, so this element no longer holds it once End is
			// called.
			SetWriter(null);
			writer.End(this);
		}
	}

	///<summary>
	///Dispose resources.
	///</summary>
	public override void ReleaseResources() {
		// The base releases first; these fields are only cleared afterwards, and any access
		// through them after release throws or returns null.
		base.ReleaseResources();
		ChildArray = null;
		ItemArray = null;
		PrimaryArray = null;
		SourceItem = null;
		SecondaryArray = null;
		TargetItem = null;
		BodyElement = null;
		ImageElement = null;
		FilterItem = null;
		NameArray = null;
		ExtraElement = null;
		Offsets = null;
	}
}
