/*
 * Turns a document atom into a typed Element wrapper by resolving it through an IndirectObject and
 * then testing its shape and chosen dictionary entries in a fixed priority order. CreateElement is
 * the general dispatcher. When no entry decides the type, it falls back to FindMatchingElement,
 * which scores every candidate in LookupTables.TypeTable against the dictionary's keys and
 * remembers the winner in the static TypeCache, keyed by the key list. The other factories take
 * the same (Atom, IndirectObject, object) parameters but handle narrower cases, and several return
 * null when the atom does not fit. CreateFilteredElement, CreateOptionalElement and
 * CreateRequiredElement build on CreateElement's result.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

/// <summary>
/// Stateless apart from TypeCache, which every call to FindMatchingElement reads and writes.
/// </summary>
internal static class ElementFactory
{
/// <summary>
/// Maps a joined dictionary key list to the Element type that matched it, or to null when no type
/// matched, so later dictionaries with the same keys skip the full table scan.
/// </summary>
private static TimedCache<string, Type> TypeCache = new TimedCache<string, Type>(1000);

		#region Binders
		/// <summary>
		/// Picks the Element subclass for an atom. Numbers become plain Elements. Names and arrays
		/// are tried as colour spaces first. Dictionaries run through several entry lookups in
		/// order, and the first hit returns. Anything still unmatched goes to the stream check,
		/// then to structural matching, and finally to a plain Element, so every path ends in a
		/// return.
		/// </summary>
		public static Element CreateElement (Atom a, IndirectObject b, object e)
		{
			// Type tests use the resolved value, but every constructor receives the original atom
			// a together with b, so a reference and its target give the same kind of wrapper.
			Atom resolved = b.ResolveAtom(a);
			if (resolved is NumberAtom)
				return new Element (a, b);

			// A name that is not a colour space is kept as a plain Element rather than going on to
			// the later fallbacks.
			if (resolved is NameAtom)
				{
				NameAtom name = (NameAtom) resolved;
				// When this check passes, CreateColorSpace decides the concrete class from the
				// atom a. It can return null for a kind outside its switch.
				if (ColorSpaceElement2.ResolveColorSpace(b, name) != default)
					return CreateColorSpace(a, b, e);
				return new Element (a, b);
				}

			// Arrays are checked for a colour space first, then for an explicit destination. Any
			// other array becomes a generic ArrayElement of Elements.
			if (resolved is ArrayAtom)
				{
				ArrayAtom arr = (ArrayAtom) resolved;
				if (ColorSpaceElement2.ResolveColorSpace(b, arr) != default)
					return CreateColorSpace(a, b, e);
				// The destination is detected only by ParseFit returning a non-default result for
				// the resolved array and b.
				if (ExplicitDestination.ParseFit(arr, b) != default)
					return new ExplicitDestination(a, b);
				return new ArrayElement<Element>(a, b);
				}

			if (resolved is DictAtom)
				{
				DictAtom dict = (DictAtom) resolved;
				string g;

				// First chain: dispatch on the name stored under this key. If the resolved entry
				// is not a NameAtom, the cast yields null and the whole chain is skipped.
				NameAtom subtype = b.ResolveAtom(dict[ManifestStrings.ResolveString(-42045466)]) as NameAtom;
				g = subtype == null ? null : subtype.Text;
				// A name that matches none of the comparisons below falls through to the next
				// chain rather than returning, so an unknown value here can still be classified by
				// a later key.
				if (g != null)
					{
					if (g == ManifestStrings.ResolveString(-42008694))
						return new TextNode(a, b);
					if (g == ManifestStrings.ResolveString(-42011140))
						return new ContainerElement6(a, b);
					if (g == ManifestStrings.ResolveString(-42011175))
						return new ContainerElement21(a, b);
					if (g == ManifestStrings.ResolveString(-42022358))
						return new TableElement(a, b);
					if (g == ManifestStrings.ResolveString(-42070954))
						return new GroupElement16(a, b);
					if (g == ManifestStrings.ResolveString(-42070305))
						return new ReferenceElement(a, b);
					if (g == ManifestStrings.ResolveString(-42073006))
						return new ContainerElement16(a, b);
					if (g == ManifestStrings.ResolveString(-42022361))
						return new NestedElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022352))
						return new LinkElement3(a, b);
					if (g == ManifestStrings.ResolveString(-42022387))
						return new StyleElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022370))
						return new ContainerElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42012609))
						return new GraphicElement(a, b);
					if (g == ManifestStrings.ResolveString(-42012028))
						return new ImageRecordElement(a, b);
					if (g == ManifestStrings.ResolveString(-42008797))
						return new TableElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42070943))
						return new StyleRule(a, b);
					if (g == ManifestStrings.ResolveString(-42022293))
						return new CompositeElement7(a, b);
					if (g == ManifestStrings.ResolveString(-42073132))
						return new LinkedElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42045443))
						return new SequenceElement(a, b);
					if (g == ManifestStrings.ResolveString(-42073374))
						return new SectionElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42009208))
						return new NumericArrayElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42022298))
						return new LabeledElement(a, b);
					if (g == ManifestStrings.ResolveString(-42008723))
						return new ArrayElement4(a, b);
					if (g == ManifestStrings.ResolveString(-42022275))
						return new PageElement4(a, b);
					if (g == ManifestStrings.ResolveString(-42022333))
						return new LabelledElement(a, b);
					if (g == ManifestStrings.ResolveString(-42072561))
						return new PageElement3(a, b);
					if (g == ManifestStrings.ResolveString(-42022319))
						return new NodeElement(a, b);
					if (g == ManifestStrings.ResolveString(-42073951))
						return new Extensions(a, b);
					if (g == ManifestStrings.ResolveString(-42073910))
						return new FieldSetElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022237))
						return new StringValueElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022224))
						return new ItemElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022271))
						return new SvgDocument(a, b);
					if (g == ManifestStrings.ResolveString(-42074039))
						return new GroupElement13(a, b);
					if (g == ManifestStrings.ResolveString(-42045574))
						return new GraphicElement3(a, b);
					if (g == ManifestStrings.ResolveString(-42070282))
						return new ImageElement4(a, b);
					if (g == ManifestStrings.ResolveString(-42070382))
						return new NamedElement3(a, b);
					if (g == ManifestStrings.ResolveString(-42011968))
						return new NamedElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022250))
						return new SimpleElement3(a, b);
					if (g == ManifestStrings.ResolveString(-42022175))
						return new ArrayElement3(a, b);
					if (g == ManifestStrings.ResolveString(-42022160))
						return new GroupElement5(a, b);
					if (g == ManifestStrings.ResolveString(-42073758))
						return new ContainerElement10(a, b);
					if (g == ManifestStrings.ResolveString(-42008606))
						return new MeasureElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42022205))
						return new ResourceElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42022190))
						return new MeasuredElement(a, b);
					if (g == ManifestStrings.ResolveString(-42073780))
						return new UriAction(a, b);
					if (g == ManifestStrings.ResolveString(-42022099))
						return new ReferenceNode2(a, b);
					if (g == ManifestStrings.ResolveString(-42022096))
						return new SourceElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022137))
						return new TextFieldElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022038))
						return new ChildGroupElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022023))
						return new ContainerElement12(a, b);
					if (g == ManifestStrings.ResolveString(-42022068))
						return new FormField(a, b);
					if (g == ManifestStrings.ResolveString(-42072625))
						return new NoteElement(a, b);
					if (g == ManifestStrings.ResolveString(-42073340))
						return new GraphicElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42067405))
						return new TextArrayElement(a, b);
					if (g == ManifestStrings.ResolveString(-42009117))
						return new ColorValue2(a, b);
					if (g == ManifestStrings.ResolveString(-42073717))
						return new ValueElement(a, b);
					if (g == ManifestStrings.ResolveString(-42067383))
						return new LinkElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42022061))
						return new HeaderFooterElement(a, b);
					if (g == ManifestStrings.ResolveString(-42021957))
						return new FrameElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42022013))
						return new TypedElement(a, b);
					if (g == ManifestStrings.ResolveString(-42021909))
						return new LinkElement(a, b);
					if (g == ManifestStrings.ResolveString(-42012540))
						return new FieldElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42021901))
						return new ContainerElement7(a, b);
					if (g == ManifestStrings.ResolveString(-42021927))
						return new ConfigElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022871))
						return new FormattedValueElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022855))
						return new EmbeddedSlideShow(a, b);
					if (g == ManifestStrings.ResolveString(-42070733))
						return new ResourceLinkElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022903))
						return new ColorSpaceElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022905))
						return new ImageResourceElement(a, b);
					if (g == ManifestStrings.ResolveString(-42072624))
						return new TextElement4(a, b);
					if (g == ManifestStrings.ResolveString(-42022883))
						return new ContainerElement11(a, b);
					if (g == ManifestStrings.ResolveString(-42022812))
						return new CaptionedElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022833))
						return new PropertyElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42009391))
						return new FieldElement3(a, b);
					if (g == ManifestStrings.ResolveString(-42009100))
						return new NamedElement6(a, b);
					if (g == ManifestStrings.ResolveString(-42072663))
						return new ValueElement3(a, b);
					if (g == ManifestStrings.ResolveString(-42022826))
						return new ContainerElement20(a, b);
					if (g == ManifestStrings.ResolveString(-42022728))
						return new ActionElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42022782))
						return new FormElement3(a, b);
					if (g == ManifestStrings.ResolveString(-42022764))
						return new ContainerElement17(a, b);
					if (g == ManifestStrings.ResolveString(-42022658))
						return new LabelledTextElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022694))
						return new ControlElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022618))
						return new CustomElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022641))
						return new IndexedListElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022636))
						return new MeasurementElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022536))
						return new CollectionElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42022580))
						return new IndexPairElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022576))
						return new LabelElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42022492))
						return new StyledElement3(a, b);
					// The same string also appears in the next chain under a different key.
					// Because this chain runs first, a dictionary carrying that value under this
					// key becomes a GroupElement4 whatever its other entries hold.
					if (g == ManifestStrings.ResolveString(-42009251))
						return new GroupElement4(a, b);
					}

				// Second chain: dispatch on the name under a different key. It is reached only
				// when the first chain found no entry or no matching value.
				NameAtom type = b.ResolveAtom(dict[ManifestStrings.ResolveString(-42070989)]) as NameAtom;
				g = type == null ? null : type.Text;
				if (g != null)
					{
					if (g == ManifestStrings.ResolveString(-42071824))
						return new LabelledElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42022467))
						return new SectionElement3(a, b);
					// The mapping is not one-to-one. Several values here lead to the same class,
					// for example the three ValueListElement3 branches and the two
					// StyledTextElement branches.
					if (g == ManifestStrings.ResolveString(-42009251))
						return new FormElement4(a, b);
					if (g == ManifestStrings.ResolveString(-42060123))
						return new NumericArrayElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42070132))
						return new ImageElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42070290))
						return new GroupElement14(a, b);
					if (g == ManifestStrings.ResolveString(-42022518))
						return new StyledTextElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022522))
						return new SampledFunction(a, b);
					if (g == ManifestStrings.ResolveString(-42022510))
						return new ItemListElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42022418))
						return new TemplateElement(a, b);
					if (g == ManifestStrings.ResolveString(-42070821))
						return new FlagElement(a, b);
					if (g == ManifestStrings.ResolveString(-42073987))
						return new NamedTextElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42070382))
						return new ContentElement5(a, b);
					if (g == ManifestStrings.ResolveString(-42022406))
						return new ContainerElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42022410))
						return new AppearanceStream(a, b);
					if (g == ManifestStrings.ResolveString(-42022451))
						return new SettingsElement(a, b);
					if (g == ManifestStrings.ResolveString(-42070748))
						return new ValueListElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42022440))
						return new PlaceObjectElement(a, b);
					if (g == ManifestStrings.ResolveString(-42022441))
						return new StyledTextElement(a, b);
					if (g == ManifestStrings.ResolveString(-42021343))
						return new ElementNode3(a, b);
					if (g == ManifestStrings.ResolveString(-42021325))
						return new ListContainerElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42067309))
						return new ContainerElement22(a, b);
					if (g == ManifestStrings.ResolveString(-42021363))
						return new SizedFrame(a, b);
					if (g == ManifestStrings.ResolveString(-42021348))
						return new SeriesElement(a, b);
					if (g == ManifestStrings.ResolveString(-42021265))
						return new PageElement(a, b);
					if (g == ManifestStrings.ResolveString(-42021250))
						return new ValueListElement3(a, b);
					if (g == ManifestStrings.ResolveString(-42009475))
						return new EmbeddedSlideShow(a, b);
					if (g == ManifestStrings.ResolveString(-42009184))
						return new LinkedElement(a, b);
					if (g == ManifestStrings.ResolveString(-42012462))
						return new ContainerElement22(a, b);
					if (g == ManifestStrings.ResolveString(-42073253))
						return new CompositeElement(a, b);
					if (g == ManifestStrings.ResolveString(-42073170))
						return new CompositeElement(a, b);
					if (g == ManifestStrings.ResolveString(-42021303))
						return new PairElement(a, b);
					if (g == ManifestStrings.ResolveString(-42021287))
						return new ValueListElement3(a, b);
					if (g == ManifestStrings.ResolveString(-42021207))
						return new ValueListElement3(a, b);
					if (g == ManifestStrings.ResolveString(-42021191))
						return new ValueListElement3(a, b);
					if (g == ManifestStrings.ResolveString(-42021239))
						return new ContainerElement18(a, b);
					if (g == ManifestStrings.ResolveString(-42021223))
						return new ValueRangeElement(a, b);
					if (g == ManifestStrings.ResolveString(-42046086))
						return new ObjectGroupElement(a, b);
					if (g == ManifestStrings.ResolveString(-42072950))
						return new UnitIntervalElement(a, b);
					if (g == ManifestStrings.ResolveString(-42021142))
						return new AttributedElement(a, b);
					if (g == ManifestStrings.ResolveString(-42021145))
						return new GradientElement(a, b);
					if (g == ManifestStrings.ResolveString(-42021136))
						return new ContainerElement14(a, b);
					if (g == ManifestStrings.ResolveString(-42009273))
						return new ShapeElement3(a, b);
					if (g == ManifestStrings.ResolveString(-42012067))
						return new DataElement(a, b);
					if (g == ManifestStrings.ResolveString(-42012015))
						return new ArrayElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42009406))
						return new DataElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42011958))
						return new DataSeriesElement(a, b);
					if (g == ManifestStrings.ResolveString(-42009209))
						return new GradientElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42044578))
						return new UriAction(a, b);
					if (g == ManifestStrings.ResolveString(-42070825))
						return new TextElement6(a, b);
					if (g == ManifestStrings.ResolveString(-42021170))
						return new GroupElement19(a, b);
					if (g == ManifestStrings.ResolveString(-42021165))
						return new LabelElement(a, b);
					}

				// Third chain, on a third key. A few string values tested here also appear in the
				// earlier chains, and there they map to other classes, because each chain reads a
				// different entry.
				NameAtom kind = b.ResolveAtom(dict[ManifestStrings.ResolveString(-42045496)]) as NameAtom;
				g = kind == null ? null : kind.Text;
				if (g != null)
					{
					if (g == ManifestStrings.ResolveString(-42070368))
						return new ElementWithFlags(a, b);
					if (g == ManifestStrings.ResolveString(-42070337))
						return new HideAction(a, b);
					if (g == ManifestStrings.ResolveString(-42070390))
						return new ToggleField(a, b);
					if (g == ManifestStrings.ResolveString(-42070394))
						return new FormControlElement(a, b);
					if (g == ManifestStrings.ResolveString(-42070382))
						return new ToggleElement(a, b);
					if (g == ManifestStrings.ResolveString(-42070290))
						return new FieldElement(a, b);
					if (g == ManifestStrings.ResolveString(-42070278))
						return new CaptionElement(a, b);
					if (g == ManifestStrings.ResolveString(-42070282))
						return new ButtonElement(a, b);
					if (g == ManifestStrings.ResolveString(-42070334))
						return new ButtonControl(a, b);
					if (g == ManifestStrings.ResolveString(-42070305))
						return new GroupElement8(a, b);
					if (g == ManifestStrings.ResolveString(-42070235))
						return new FlaggedElement(a, b);
					if (g == ManifestStrings.ResolveString(-42021068))
						return new SignatureFieldNode(a, b);
					if (g == ManifestStrings.ResolveString(-42021118))
						return new DocumentNode(a, b);
					if (g == ManifestStrings.ResolveString(-42021096))
						return new TextElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42021098))
						return new IntegerListElement(a, b);
					if (g == ManifestStrings.ResolveString(-42070221))
						return new ObjectListElement(a, b);
					if (g == ManifestStrings.ResolveString(-42070272))
						return new SingleChildElement(a, b);
					if (g == ManifestStrings.ResolveString(-42070255))
						return new ContentElement4(a, b);
					if (g == ManifestStrings.ResolveString(-42070170))
						return new NamedElement4(a, b);
					if (g == ManifestStrings.ResolveString(-42070153))
						return new ListElement3(a, b);
					if (g == ManifestStrings.ResolveString(-42070201))
						return new GroupElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42021012))
						return new FormField(a, b);
					if (g == ManifestStrings.ResolveString(-42020996))
						return new FormField(a, b);
					if (g == ManifestStrings.ResolveString(-42021036))
						return new HeaderFooterElement2(a, b);
					if (g == ManifestStrings.ResolveString(-42020947))
						return new ChildListElement(a, b);
					// Single-letter names are compared as literals. These four are the only
					// comparisons in the method that do not go through ManifestStrings.
					if (g == "F")
						return new LayoutElement(a, b);
					if (g == "M")
						return new ReferenceNode(a, b);
					if (g == "S")
						return new MeasuredElement(a, b);
					if (g == "T")
						return new TextElement5(a, b);
					if (g == ManifestStrings.ResolveString(-42021087))
						return new GraphicElement3(a, b);
					if (g == ManifestStrings.ResolveString(-42070185))
						return new ArrayGroupElement(a, b);
					if (g == ManifestStrings.ResolveString(-42070107))
						return new SequenceElement3(a, b);
					if (g == ManifestStrings.ResolveString(-42021044))
						return new PageElement4(a, b);
					if (g == ManifestStrings.ResolveString(-42020934))
						return new FormField(a, b);
					}

				// Integer-coded chains follow. Each reads a number under its own key, and a value
				// without a case, such as 1 here, falls through to the next key instead of
				// returning.
				NumberAtom code1 = b.ResolveAtom(dict[ManifestStrings.ResolveString(-42020939)]) as NumberAtom;
				if (code1 != null)
					{
					switch (code1.IntValue)
						{
						case 0:
							return new SheetElement(a, b);
						case 2:
							return new DashArrayElement(a, b);
						case 3:
							return new ArrayNode(a, b);
						case 4:
							return new ValueElement2(a, b);
						}
					}

				// Only 1 and 2 are recognised for this key. Any other number continues to the next
				// lookup.
				NumberAtom code2 = b.ResolveAtom(dict[ManifestStrings.ResolveString(-42020968)]) as NumberAtom;
				if (code2 != null)
					{
					switch (code2.IntValue)
						{
						case 1:
							return new DashStyleElement(a, b);
						case 2:
							return new ColorMatrix2(a, b);
						}
					}

				// Values 1 to 7 each map to their own class, while 0 or 8 falls through.
				NumberAtom code3 = b.ResolveAtom(dict[ManifestStrings.ResolveString(-42064030)]) as NumberAtom;
				if (code3 != null)
					{
					switch (code3.IntValue)
						{
						case 1:
							return new CoordinateElement(a, b);
						case 2:
							return new GeometryElement(a, b);
						case 3:
							return new ArrayDataElement(a, b);
						case 4:
							return new NumericArrayElement(a, b);
						case 5:
							return new ValuesElement(a, b);
						case 6:
							return new GroupElement10(a, b);
						case 7:
							return new BorderedAnnotation(a, b);
						}
					}

				// The recognised codes are sparse (1, 5, 6, 10, 16), and every other value falls
				// through.
				NumberAtom code4 = b.ResolveAtom(dict[ManifestStrings.ResolveString(-42020882)]) as NumberAtom;
				if (code4 != null)
					{
					switch (code4.IntValue)
						{
						case 1:
							return new ImageElement(a, b);
						case 5:
							return new PropertyElement(a, b);
						case 6:
							return new SectionElement(a, b);
						case 10:
							return new SourceBlock(a, b);
						case 16:
							return new SettingsElement2(a, b);
						}
					}

				// Name chain on a fourth key. Eleven values produce AnnotationColorElement, in two
				// groups separated by the ContainerElement5 test. CreateStyledElement tests the
				// same values on the same key.
				NameAtom style = b.ResolveAtom(dict[ManifestStrings.ResolveString(-42070639)]) as NameAtom;
				g = style == null ? null : style.Text;
				if (g != null)
					{
					if (g == ManifestStrings.ResolveString(-42020922)
						|| g == ManifestStrings.ResolveString(-42020911)
						|| g == ManifestStrings.ResolveString(-42021856)
						|| g == ManifestStrings.ResolveString(-42021837)
						|| g == ManifestStrings.ResolveString(-42021886)
						|| g == ManifestStrings.ResolveString(-42021859)
						|| g == ManifestStrings.ResolveString(-42021779))
						return new AnnotationColorElement(a, b);
					if (g == ManifestStrings.ResolveString(-42020867))
						return new ContainerElement5(a, b);
					if (g == ManifestStrings.ResolveString(-42070551)
						|| g == ManifestStrings.ResolveString(-42070534)
						|| g == ManifestStrings.ResolveString(-42070543)
						|| g == ManifestStrings.ResolveString(-42070586))
						return new AnnotationColorElement(a, b);
					}

				// This number is matched through its ToString text, so it only matches when that
				// text equals the resolved string exactly.
				NumberAtom chart = b.ResolveAtom(dict[ManifestStrings.ResolveString(-42074043)]) as NumberAtom;
				if (chart != null)
					{
					g = chart.ToString();
					if (g == ManifestStrings.ResolveString(-42021763))
						return new ChartElement(a, b);
					if (g == ManifestStrings.ResolveString(-42021813))
						return new ContainerElement9(a, b);
					}

				// Last dictionary rule: the mere presence of a number under this key selects
				// FieldLayoutElement, whatever its value.
				if (b.ResolveAtom(dict[ManifestStrings.ResolveString(-42021823)]) is NumberAtom)
					return new FieldLayoutElement(a, b);
				}

			// Reached by dictionaries that matched nothing above and by atoms of any other kind,
			// such as strings. The object behind a is checked for a stream.
			if (b.ResolveObject(a) is StreamObject)
				return new TypedArrayElement(a, b);
			
			// Structural fallback. It returns null for anything that is not a dictionary with at
			// least three keys.
			Element fe = ElementFactory.FindMatchingElement(a, b, e);
			if (fe != null)
				return fe;
			
			// The final default, so CreateElement returns null only if CreateColorSpace does.
			return new Element (a, b);
		}

		/// <summary>
		/// Finds the first type in LookupTables.TypeTable whose instance initialises from the
		/// dictionary, knows every key of its own dictionary, and finds all of its collected keys
		/// in the source dictionary. The result is cached by key list, so the scan runs once for
		/// each distinct key set while the cache keeps the entry.
		/// </summary>
		internal static Element FindMatchingElement(Atom a, IndirectObject b, object e)
		{
			DictAtom dict = b.ResolveAtom(a) as DictAtom;
			// Small dictionaries are rejected before any cache work. The null returned here is not
			// cached.
			if (dict == null || dict.Count < 3)
				return null;
			// The cache key is every dictionary key joined by a separator. Two dictionaries with
			// the same keys in the same KeyList order share one cache entry, even when their
			// values differ.
			string key = string.Join(ManifestStrings.ResolveString(-42047742), (IEnumerable<string>) dict.KeyList);

			Type kt;
			// On a cache hit, a cached null means an earlier scan found no match, so the scan is
			// skipped.
			if (ElementFactory.TypeCache.TryGet(key, out kt))
				{
				if (kt == null)
					return null;
				// A cached type still has to initialise from this particular dictionary. If
				// Initialize fails, the code falls through to a full rescan, and the rescan's
				// result replaces the cache entry.
				Element e1 = Activator.CreateInstance(kt) as Element;
				if (e1?.Initialize(a, b) == true)
					return e1;
				}

			// Candidates are built through their parameterless constructors, one for each table
			// entry.
			List<Element> ret = new List<Element>();
			for (int i = 0; i < LookupTables.TypeTable.Length; i++)
				{
				Element ej = Activator.CreateInstance(LookupTables.TypeTable[i]) as Element;
				if (ej?.Initialize(a, b) == true)
					{
					// The fixed flag is cleared while the candidate's own dictionary is inspected
					// and restored only for accepted candidates. Rejected instances are dropped
					// with the flag left cleared.
					bool oriched = ej.IsFixed();
					ej.SetFixed(false);
					bool match = true;
					// First test: every key already present in the candidate's dictionary must
					// have a non-default kind from GetKeyKind. One unknown key rejects the
					// candidate.
					using (DictAtom.PairEnumerator defs = ej.GetDictionary().GetPairEnumerator())
						{
						while (defs.MoveNext())
							{
							KeyValuePair<string, Atom> def = defs.Current;
							match = ej.GetKeyKind(def.Key) != default;
							if (!match)
								break;
							}
						}
					if (!match)
						continue;

					// Second test: every key the candidate reports through CollectKeys must exist
					// in the source dictionary. So a type that requires keys X and Y rejects a
					// dictionary holding only X.
					List<string> dkeys = new List<string>();
					ej.CollectKeys(dkeys);
					foreach (string k in dkeys)
						{
						match = dict.HasKey(k);
						if (!match)
							break;
						}
					if (!match)
						continue;

					ej.SetFixed(oriched);
					ret.Add(ej);
					}
				}

			// Table order decides ties. Only the first accepted candidate is returned and cached.
			Element ret1 = ret.Count > 0 ? ret[0] : null;
			// The cache stores null when nothing matched, and later lookups return null through
			// the cached-null branch.
			ElementFactory.TypeCache.Add(key, ret1?.GetType());
			return ret1;
			}

		/// <summary>
		/// Needs a dictionary whose entry under this key resolves to a name. One specific name
		/// yields ChoiceFieldElement, and any other name yields StreamFilterElement.
		/// </summary>
		internal static StyledElement CreateNamedElement(Atom a, IndirectObject b, object e)
		{
			Atom action = b.ResolveAtom(a);
			DictAtom action_dict = action as DictAtom;
			if (action_dict != null)
			{
			NameAtom t = b.ResolveAtom(action_dict[ManifestStrings.ResolveString(-42058400)]) as NameAtom;
			if (t != null)
				{
				if (t.Text == ManifestStrings.ResolveString(-42021802))
					return new ChoiceFieldElement(a, b);
					
				return new StreamFilterElement(a, b);
				}
			}
			// Non-dictionaries and dictionaries without a name under that key give null.
			return null;

		}

		/// <summary>
		/// Never returns null: when CreateFieldElement declines, a generic CompositeElement5 wraps
		/// the atom instead.
		/// </summary>
		internal static CompositeElement5 CreateElementOrDefault(Atom a, IndirectObject b, object e)
		{
			CompositeElement5 ret1 = ElementFactory.CreateFieldElement(a, b, e);
			if (ret1 == null)
				return new CompositeElement5(a, b);
			return ret1;
		
		}

		/// <summary>
		/// Classifies a dictionary in two stages. It first checks that the dictionary qualifies
		/// through its array entry, then reads a name and a bit-mask number, following a chain of
		/// parent objects when they are absent. Either stage can end in null.
		/// </summary>
		internal static CompositeElement5 CreateFieldElement(Atom a, IndirectObject b, object e)
		{
			Atom xo = b.ResolveAtom(a);
			DictAtom xo_dict = xo as DictAtom;
			if (xo_dict != null)
				{
				// Qualification: the dictionary passes when this entry is missing (null), and also
				// when it is an array whose items all pass the test below. Any other value
				// disqualifies it.
				Atom sub = b.ResolveAtom(xo_dict[ManifestStrings.ResolveString(-42021727)]);
				bool is_form = sub == null || sub is ArrayAtom;
				// An empty array leaves is_form true. Each item is checked in order, and the first
				// failing item stops the loop.
				if (sub is ArrayAtom)
					foreach (Atom att in (ArrayAtom) sub)
						{
						NameAtom n;
						DictAtom sub1 = b.ResolveAtom(att) as DictAtom;
						// Every item must resolve to a dictionary. Otherwise the whole call throws
						// ArgumentException instead of returning null.
						if (sub1 == null)
							throw new ArgumentException(ManifestStrings.ResolveString(-42021700));
						n = b.ResolveAtom(sub1[ManifestStrings.ResolveString(-42070989)]) as NameAtom;
						IndirectObject t = b.ResolveObject(sub1[ManifestStrings.ResolveString(-42010631)]);
						bool custom = (n != null) && (n.Text == ManifestStrings.ResolveString(-42021142));
						bool has = t != null;
						// An item passes only when its name is the specific value and it has no
						// object under the link key. Either condition failing disqualifies the
						// dictionary.
						if (! custom || has)
							{
							is_form = false;
							break;
							}
						}
				
				if (! is_form)
					return null;


				// Walks from the dictionary up through the object under the link key, the same key
				// tested on the items above. The nearest dictionary that supplies the name or the
				// number wins, because each is read only while it is still null.
				HashSet<int> seen = new HashSet<int>();
				NameAtom sub_n = null;
				NumberAtom sub_match = null;
				DictAtom sub2 = xo_dict;
				while (sub2 != null)
					{
					if (sub_n == null)
						sub_n = b.ResolveAtom(sub2[ManifestStrings.ResolveString(-42021653)]) as NameAtom;
				
					// For these two names the mask is not needed, because neither branch below
					// reads m, so the walk stops at once.
					if (sub_n != null && (sub_n.Text == ManifestStrings.ResolveString(-42021664) || sub_n.Text == ManifestStrings.ResolveString(-42022903)))
						break;

					if (sub_match == null)
						sub_match = b.ResolveAtom(sub2[ManifestStrings.ResolveString(-42073031)]) as NumberAtom;
					// Once both values are found, no further parents are visited.
					if (sub_n != null && sub_match != null)
						break;

					IndirectObject arr = b.ResolveObject(sub2[ManifestStrings.ResolveString(-42010631)]);
					if (arr == null)
						break;
					// ObjectIds already visited are recorded, so a parent chain that loops back
					// ends the walk instead of repeating forever.
					if (seen.Contains(arr.ObjectId))
						break;
					seen.Add(arr.ObjectId);

					// The parent's content is cast to DictAtom directly, so content of any other
					// type raises InvalidCastException.
					sub2 = (DictAtom) arr.Content;
					}

				if (sub_n != null)
					{
					// A missing number counts as 0. Every flag test then fails, and each name
					// takes its last-listed default class.
					int m = sub_match == null ? 0 : sub_match.IntValue;
					string ft = sub_n.Text;

					if (ft == ManifestStrings.ResolveString(-42021639))
						{
						// Bit 16 (65536) is tested before bit 15 (32768). For example, m = 98304
						// has both bits set and yields SoftMaskElement.
						if ((m & 65536) != 0)
							return new SoftMaskElement(a, b);
						if ((m & 32768) != 0)
							return new SimpleElement(a, b);
						return new FlagElement2(a, b);
						}
					if (ft == ManifestStrings.ResolveString(-42021664))
						return new ScaledElement2(a, b);
					if (ft == ManifestStrings.ResolveString(-42021641))
						{
						// For this name only bit 17 (131072) matters. With it set the result is
						// IntegerListElement2, otherwise ListBoxField.
						if ((m & 131072) != 0)
							return new IntegerListElement2(a, b);
						return new ListBoxField(a, b);
						}
					if (ft == ManifestStrings.ResolveString(-42022903))
						return new ChoiceFieldNode(a, b);
					}
				}

				// Also returned when no name was found anywhere in the chain, or when the name
				// matches none of the four tested values.
				return null;

		}

		/// <summary>
		/// Succeeds only for a dictionary whose name under this key equals one value, the same pair
		/// that CreateElement's second chain maps to AttributedElement. Every other input gives
		/// null.
		/// </summary>
		internal static AttributedElement CreateNamedFieldElement(Atom a, IndirectObject b, object e)
		{
			Atom xo = b.ResolveAtom(a);
			DictAtom xo_dict = xo as DictAtom;
			if (xo_dict != null)
				{
				NameAtom t = b.ResolveAtom(xo_dict[ManifestStrings.ResolveString(-42070989)]) as NameAtom;
				if (t != null && t.Text == ManifestStrings.ResolveString(-42021142))
					return new AttributedElement(a, b);
				}

			return null;


		}

		/// <summary>
		/// Runs the full CreateElement dispatch but keeps only StyleRule and GroupElement13
		/// results. Any other class is discarded as null, while a null result passes through
		/// unchanged.
		/// </summary>
		internal static Element CreateFilteredElement(Atom a, IndirectObject b, object e)
		{
			Element ret1 = CreateElement(a, b, e);

			if (ret1 == null || ret1 is StyleRule || ret1 is GroupElement13)
				return ret1;
			return null;
		}

		/// <summary>
		/// Numbers become plain Elements. For dictionaries, two subtype values get specific
		/// classes. A missing subtype, or a third value, gives SvgDocument.
		/// </summary>
		internal static Element CreateTypedElement(Atom a, IndirectObject b, object e)
		{
			Atom seg = b.ResolveAtom(a);
			if (seg is NumberAtom)
				return new Element (a, b);

			if (seg is DictAtom)
			{
			DictAtom seg_dict = (DictAtom) seg;
			NameAtom seg_type = b.ResolveAtom(seg_dict[ManifestStrings.ResolveString(-42045466)]) as NameAtom;
			string seg1 = seg_type == null ? null : seg_type.Text;
		
			if (seg1 == ManifestStrings.ResolveString(-42022905))
				return new ImageResourceElement(a, b);

			if (seg1 == ManifestStrings.ResolveString(-42022298))
				return new LabeledElement(a, b);

			if (seg1 == null || seg1 == ManifestStrings.ResolveString(-42022271))
				return new SvgDocument(a, b);
			}
			
			// Dictionaries with any other subtype, and atoms that are neither numbers nor
			// dictionaries, give null.
			return null;

		}

		/// <summary>
		/// A single dictionary becomes one SvgDocument, and an array becomes an ArrayElement typed
		/// to SvgDocument. Nothing else is accepted.
		/// </summary>
		internal static Element CreateArrayElementOrNull(Atom a, IndirectObject b, object e)
		{
			Atom seg = b.ResolveAtom(a);
			
			if (seg is DictAtom)
			{
			return new SvgDocument(a, b);
			}
			
			if (seg is ArrayAtom)
			{
			return new ArrayElement<SvgDocument>(a, b);
			}
			
			return null;
		}

		/// <summary>
		/// Covers only the style-key part of CreateElement's dispatch and never returns null.
		/// Values outside the tested set, non-dictionaries and dictionaries without the entry all
		/// become plain Elements.
		/// </summary>
		internal static Element CreateStyledElement(Atom a, IndirectObject b, object e)
		{
			Atom r = b.ResolveAtom(a);
			if (r is NumberAtom)
				return new Element (a, b);

			if (r is DictAtom)
			{
			DictAtom dict = (DictAtom) r;
			NameAtom subtype = b.ResolveAtom(dict[ManifestStrings.ResolveString(-42070639)]) as NameAtom;
			string g = subtype == null ? null : subtype.Text;
			
			if (g != null)
				{
				if (g == ManifestStrings.ResolveString(-42070534)
					|| g == ManifestStrings.ResolveString(-42020922)
					|| g == ManifestStrings.ResolveString(-42020911)
					|| g == ManifestStrings.ResolveString(-42021856)
					|| g == ManifestStrings.ResolveString(-42021837)
					|| g == ManifestStrings.ResolveString(-42021886)
					|| g == ManifestStrings.ResolveString(-42021859)
					|| g == ManifestStrings.ResolveString(-42021779)
					|| g == ManifestStrings.ResolveString(-42070551)
					|| g == ManifestStrings.ResolveString(-42070543)
					|| g == ManifestStrings.ResolveString(-42070586))
					return new AnnotationColorElement(a, b);
				// This value goes to ElementWithTwoTexts here. In CreateElement's second chain,
				// the same string under another key gives ValueListElement2.
				if (g == ManifestStrings.ResolveString(-42070748))
					return new ElementWithTwoTexts(a, b);
				if (g == ManifestStrings.ResolveString(-42020867))
					return new ContainerElement5(a, b);
				}

			}
			
			return new Element (a, b);

		}

		/// <summary>
		/// Maps the colour-space kind reported for the atom to a wrapper class. The three device
		/// kinds share ReferenceElement2.
		/// </summary>
		internal static ColorSpaceElement2 CreateColorSpace(Atom a, IndirectObject b, object e)
		{
			b.ResolveAtom(a);

			switch (ColorSpaceElement2.ResolveColorSpace(b, a))
				{
				case ColorSpaceKind.DeviceGray:
				case ColorSpaceKind.DeviceRGB:
				case ColorSpaceKind.DeviceCMYK:
					return new ReferenceElement2(a, b);
				case ColorSpaceKind.CalGray:
					return new ElementWrapper(a, b);
				case ColorSpaceKind.CalRGB:
					return new ChildElement(a, b);
				case ColorSpaceKind.ICCBased:
					return new WrappedElement(a, b);
				case ColorSpaceKind.Lab:
					return new ContainerElement3(a, b);
				case ColorSpaceKind.Indexed:
					return new WrapperElement(a, b);
				case ColorSpaceKind.Pattern:
					return new PatternCS(a, b);
				case ColorSpaceKind.Separation:
					return new ContentElement3(a, b);
				case ColorSpaceKind.DeviceN:
					return new FormElement2(a, b);
				// Kinds outside this switch end in null, and that null passes through
				// CreateElement to its caller.
				default:
					break;
				}
			
			return null;
		}

		/// <summary>
		/// Strings become plain Elements, and streams are wrapped through TypedArrayElement's
		/// stream constructor. Anything else gives null.
		/// </summary>
		internal static Element CreateReferenceElement(Atom a, IndirectObject b, object e)
		{
			if (b.ResolveAtom(a) is StringAtom)
				return new Element (a, b);

			StreamObject item_stream = b.ResolveObject(a) as StreamObject;
			if (item_stream != null)
				return new TypedArrayElement(item_stream);
			
			return null;

		}

		/// <summary>
		/// Strings become NamedAtomElement and dictionaries become GoToAction. Every other atom
		/// kind gives null.
		/// </summary>
		internal static SimpleElement3 CreateListElement(Atom a, IndirectObject b, object e)
		{
			Atom item = b.ResolveAtom(a);
			if (item is StringAtom)
				return new NamedAtomElement(a, b);

			if (item is DictAtom)
				return new GoToAction(a, b);

			return null;

		}

		/// <summary>
		/// e must be a boxed int, because the unboxing cast throws for null or any other type. Even
		/// values require the atom to resolve to a string and then yield a plain Element, while odd
		/// values such as 3 always yield ReferenceNode2 whatever the atom holds.
		/// </summary>
		internal static Element CreateEvenOddElement(Atom a, IndirectObject b, object e)
		{
			if ((int) e % 2 == 0)
				{
				Atom stm = b.ResolveAtom(a);
				if (stm == null || !(stm is StringAtom))
					return null;

				return new Element (a, b);			
				}
		
			return new ReferenceNode2(a, b);

		}

		/// <summary>
		/// Dictionaries count only when they have an entry under this key. Arrays become
		/// ExplicitDestination without the ParseFit check that CreateElement makes, and all other
		/// input gives null.
		/// </summary>
		internal static Element CreateOptionalElement(Atom a, IndirectObject b, object e)
		{
			Atom item = b.ResolveAtom(a);
			if (item is DictAtom && ((DictAtom) item)[ManifestStrings.ResolveString(-42071005)] != null)
				{
				// The full dispatch result is kept only when it is a GroupElement15. Otherwise the
				// same atom is rewrapped as WrapperElement2, so this branch never returns null.
				Element group = ElementFactory.CreateElement(a, b, e) as GroupElement15;
				if (group != null)
					return group;

				return new WrapperElement2(a, b);

				}
			else if (item is ArrayAtom)
				return new ExplicitDestination (a, b);
			return null;

		}

		/// <summary>
		/// Marks the dispatched element as fixed. FindMatchingElement reads and temporarily clears
		/// the same flag through IsFixed and SetFixed.
		/// </summary>
		internal static Element CreateRequiredElement(Atom a, IndirectObject b, object e)
		{
			Element ret = ElementFactory.CreateElement(a, b, e);
			if (ret != null)
				ret.SetFixed(true);
			return ret;

		}

		/// <summary>
		/// Any dictionary is accepted. The one type value maps to ShapeElement3, as it does in
		/// CreateElement's second chain, and every other value, or a missing one, gives
		/// SectionElement3.
		/// </summary>
		internal static SimpleElement2 CreateIndirectElement(Atom a, IndirectObject b, object e)
		{
			Atom dest = b.ResolveAtom(a);
			if (dest is DictAtom)
				{
				DictAtom dict = (DictAtom) dest;
				NameAtom type = b.ResolveAtom(dict[ManifestStrings.ResolveString(-42070989)]) as NameAtom;
				if (type != null && type.Text == ManifestStrings.ResolveString(-42009273))
					return new ShapeElement3(a, b);
				
				return new SectionElement3(a, b);

				}
		
			return null;
		}

		/// <summary>
		/// Dictionaries become StyleRule for one subtype value, the same value CreateElement's
		/// first chain maps to StyleRule, and SvgDocument otherwise. Numbers become plain Elements,
		/// and all else gives null.
		/// </summary>
		internal static Element CreateLeafElement(Atom a, IndirectObject b, object e)
		{
			Atom dict = b.ResolveAtom(a);

			if (dict is DictAtom)
				{
				DictAtom dict1 = (DictAtom)dict;
				NameAtom filter = b.ResolveAtom(dict1[ManifestStrings.ResolveString(-42045466)]) as NameAtom;
		
				if (filter != null && filter.Text == ManifestStrings.ResolveString(-42070943))
					return new StyleRule(a, b);
					
				return new SvgDocument(a, b);
				}

			if (dict is NumberAtom)
				return new Element(a, b);

			return null;
		}
		#endregion
}
