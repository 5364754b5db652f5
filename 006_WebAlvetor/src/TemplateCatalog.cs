/*
 * Describes composite templates on top of ColorSpaceBase2 as a main definition plus an array of
 * child templates. The public factories build a catalog from a TemplateSpec and wrap it in a
 * ColorSpaceWrapper with an AtomFlag. The static fields use these factories to build a fixed set
 * of shared templates when the type is initialized. TemplateSpec turns a count into a definition,
 * reusing cached ones for 2, 3, 4 and any negative count; it can also take two counts or a ready
 * definition.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal sealed partial class TemplateCatalog : ColorSpaceBase2
{
	/// <summary>
	/// Set once in every constructor; the copying constructor shares the same definition and child
	/// array with its source rather than copying the array.
	/// </summary>
	public readonly ExpressionBuilder3 mainTemplate;
	public readonly ExpressionBuilder3[] childTemplates;

	public TemplateCatalog(SpecVersion a, PdfObjectKind b, string e, TemplateCatalog.TemplateSpec g) : base(a, b, e)
	{
		mainTemplate = g.definition;
		childTemplates = g.children;
	}

	private TemplateCatalog(SpecVersion a, string b, TemplateCatalog.TemplateSpec e) : base(a, b)
	{
		mainTemplate = e.definition;
		childTemplates = e.children;
	}

	private TemplateCatalog(TemplateCatalog a, NumberedNode[] b) : base(a, b)
	{
		mainTemplate = a.mainTemplate;
		childTemplates = a.childTemplates;
	}

	/// <summary>
	/// Presets differ in the AtomFlag (0 or 1), the definition chosen by the TemplateSpec, and the
	/// child templates; this one takes count 2 with AltItem as its child.
	/// </summary>
	public static readonly ExpressionBuilder3 ZeroAltTemplate = CreateTemplate(ColorSpaceBase2.CreateMinValue(), 0, new TemplateCatalog.TemplateSpec(2, new ExpressionBuilder3[] { ChoiceItem.AltItem }));

	public static readonly ExpressionBuilder3 ZeroRefTemplate = CreateTemplate(ColorSpaceBase2.CreateMinValue(), 0, new TemplateCatalog.TemplateSpec(AtomType.DiscreteStepTwo, new ExpressionBuilder3[] { AtomType.Discrete }));

	public static readonly ExpressionBuilder3 OneRefTemplate = CreateTemplate(ColorSpaceBase2.CreateMinValue(), (AtomFlag)1, new TemplateCatalog.TemplateSpec(AtomType.DiscreteStepTwo, new ExpressionBuilder3[] { AtomType.Discrete }));


	public static readonly ExpressionBuilder3 ZeroStreamTemplate = CreateSingleRefTemplate(0, AtomType.Discrete);

	public static readonly ExpressionBuilder3 ZeroUnitStreamTemplate = CreateSingleRefTemplate(0, AtomType.UnitUnit);


	/// <summary>
	/// Here flag 1 is applied to the child itself, while the wrapper keeps flag 0.
	/// </summary>
	public static readonly ExpressionBuilder3 ZeroFourTemplate = CreateTemplate(ColorSpaceBase2.CreateMinValue(), 0, new TemplateCatalog.TemplateSpec(4, new ExpressionBuilder3[] { AtomType.Discrete.WithFlag(1) }));

	public static readonly ExpressionBuilder3 ZeroThreeTemplate = CreateTemplate(ColorSpaceBase2.CreateMinValue(), 0, new TemplateCatalog.TemplateSpec(3, new ExpressionBuilder3[] { AtomType.Discrete }));

	public static readonly ExpressionBuilder3 OneThreeTemplate = CreateTemplate(ColorSpaceBase2.CreateMinValue(), (AtomFlag)1, new TemplateCatalog.TemplateSpec(3, new ExpressionBuilder3[] { AtomType.Discrete }));

	public static readonly ExpressionBuilder3 ZeroSixTemplate = CreateTemplate(ColorSpaceBase2.CreateMinValue(), 0, new TemplateCatalog.TemplateSpec(6, new ExpressionBuilder3[] { AtomType.Discrete }));

	public static readonly ExpressionBuilder3 OneSixTemplate = CreateTemplate(ColorSpaceBase2.CreateMinValue(), (AtomFlag)1, new TemplateCatalog.TemplateSpec(6, new ExpressionBuilder3[] { AtomType.Discrete }));


	public static readonly ExpressionBuilder3 ZeroEmbeddedFileTemplate = CreateEmbeddedFileTemplate(ColorSpaceBase2.CreateMinValue(), 0);

	public static readonly ExpressionBuilder3 OneStreamTemplate = CreateSingleRefTemplate((AtomFlag)1, AtomType.Discrete);

	/// <summary>
	/// Count -1 selects the shared AnyDefinition, and the child carries one ValueNode condition.
	/// </summary>
	public static readonly ExpressionBuilder3 OneAnyTemplate = CreateTemplate(ColorSpaceBase2.CreateMinValue(), (AtomFlag)1, new TemplateCatalog.TemplateSpec(-1, new ExpressionBuilder3[] { AtomType.Discrete.WithConditions(new FlagBase[] { ValueNode.Create() }) }));

	public static readonly ExpressionBuilder3 ZeroDigestTemplate = CreateZeroDigestTemplate(ColorSpaceBase2.CreateMinValue());

	public static readonly ExpressionBuilder3 OneDigestTemplate = CreateOneDigestTemplate(ColorSpaceBase2.CreateMinValue());

	/// <summary>
	/// The definition here is built directly with four tick entries at 0, 1, 3 and 4 instead of
	/// from a count.
	/// </summary>
	public static readonly ExpressionBuilder3 ZeroTickTemplate = CreateTemplate(ColorSpaceBase2.CreateMinValue(), 0, new TemplateCatalog.TemplateSpec(AtomType.Create(ColorSpaceBase2.CreateMinValue(), (AtomFlag)1, 0, 0d, 0d, double.NaN, double.NaN, 0, -1, 0, new KeyValuePair<double, AtomType.NumericPair>[] { AtomType.MakeTick(0d), AtomType.MakeTick(1d), AtomType.MakeTick(3d), AtomType.MakeTick(4d) }), new ExpressionBuilder3[] { AtomType.DiscreteOffsetOne }));

	/// <summary>
	/// Four children, the last being a nested flag-1 template of any count with a DiscreteZeroBased
	/// child.
	/// </summary>
	public static readonly ExpressionBuilder3 OneFunctionTemplate = CreateTemplate(ColorSpaceBase2.CreateMinValue(), 0, new TemplateCatalog.TemplateSpec(AtomType.Create(ColorSpaceBase2.CreateMinValue(), (AtomFlag)1, 0, 0d, 1d, 3d, 4d, 0, -1, 0, null), new ExpressionBuilder3[] { AtomType.Discrete, AtomType.Discrete, AtomType.Discrete, CreateTemplate(ColorSpaceBase2.CreateMinValue(), (AtomFlag)1, new TemplateCatalog.TemplateSpec(-1, new ExpressionBuilder3[] { AtomType.DiscreteZeroBased })) }));

	public static readonly ExpressionBuilder3 ZeroRangeTemplate = CreateRangeTemplate(ColorSpaceBase2.CreateMinValue(), 0);

	public static readonly ExpressionBuilder3 OneRangeTemplate = CreateRangeTemplate(ColorSpaceBase2.CreateMinValue(), (AtomFlag)1);

	public static readonly ExpressionBuilder3 ZeroLangTemplate = CreateTemplate(ColorSpaceBase2.CreateMinValue(), 0, new TemplateCatalog.TemplateSpec(AtomType.DiscreteStepTwo, new ExpressionBuilder3[] { new DerivedStyleNode(ColorSpaceBase2.CreateMinValue(), PdfObjectKind.Lang, (AtomFlag)1, null, null), ChoiceItem.AltItem }));

	/// <summary>
	/// Returns the same AtomKind for every catalog.
	/// </summary>
	public override AtomKind CreateWriter()
	{
		return (AtomKind)6;
	}

	/// <summary>
	/// Uses a fixed resolved name; the overload below takes the name from the caller.
	/// </summary>
	public static ExpressionBuilder3 CreateTemplate(SpecVersion a, AtomFlag b, TemplateCatalog.TemplateSpec e)
	{
		return new ColorSpaceBase2.ColorSpaceWrapper(new TemplateCatalog(a, ManifestStrings.ResolveString(-42295785), e), b);
	}

	public static ExpressionBuilder3 CreateTemplate(SpecVersion a, string b, AtomFlag e, TemplateCatalog.TemplateSpec g)
	{
		return new ColorSpaceBase2.ColorSpaceWrapper(new TemplateCatalog(a, b, g), e);
	}

	/// <summary>
	/// Wraps b, with flag 1 applied to it, as the only child under the DiscreteStepTwo definition.
	/// </summary>
	public static ExpressionBuilder3 CreateSingleRefTemplate(AtomFlag a, ExpressionBuilder3 b)
	{
		return CreateTemplate(ColorSpaceBase2.CreateMinValue(), a, new TemplateCatalog.TemplateSpec(AtomType.DiscreteStepTwo, new ExpressionBuilder3[] { b.WithFlag(1) }));
	}

	public static ExpressionBuilder3 CreateEmbeddedFileTemplate(SpecVersion a, AtomFlag b)
	{
		return CreateTemplate(a, b, new TemplateCatalog.TemplateSpec(AtomType.DiscreteStepTwo, new ExpressionBuilder3[] { ChoiceItem.AltItem, new DerivedStyleNode(ColorSpaceBase2.CreateMinValue(), PdfObjectKind.EmbeddedFile, (AtomFlag)1, null, null) }));
	}

	/// <summary>
	/// Unlike CreateDefinition, this passes 8 where CreateDefinition passes 1, and NaN for both
	/// values that CreateDefinition derives from a count.
	/// </summary>
	public static ExpressionBuilder3 CreateRangeTemplate(SpecVersion a, AtomFlag b)
	{
		return CreateTemplate(a, b, new TemplateCatalog.TemplateSpec(AtomType.Create(ColorSpaceBase2.CreateMinValue(), (AtomFlag)1, 0, 0d, 8d, double.NaN, double.NaN, 0, -1, 0, null), new ExpressionBuilder3[] { AtomType.Discrete }));
	}

	/// <summary>
	/// The two digest factories differ only in the AtomFlag: 0 here and 1 below.
	/// </summary>
	public static ExpressionBuilder3 CreateZeroDigestTemplate(SpecVersion a)
	{
		return CreateTemplate(a, 0, new TemplateCatalog.TemplateSpec(3, new ExpressionBuilder3[] { AtomType.DiscreteOffsetOne }));
	}

	public static ExpressionBuilder3 CreateOneDigestTemplate(SpecVersion a)
	{
		return CreateTemplate(a, (AtomFlag)1, new TemplateCatalog.TemplateSpec(3, new ExpressionBuilder3[] { AtomType.DiscreteOffsetOne }));
	}

	[StructLayout(LayoutKind.Auto)]
	internal struct TemplateSpec
	{
		public readonly ExpressionBuilder3 definition;

		public readonly ExpressionBuilder3[] children;

		/// <summary>
		/// Counts 2, 3 and 4 and every negative count reuse cached definitions; any other count
		/// builds a new one, so 6 calls CreateDefinition(6) each time and -5 gets AnyDefinition.
		/// </summary>
		public TemplateSpec(int a, params ExpressionBuilder3[] b)
		{
			switch (a)
			{
				case 2:
					definition = TwoDefinition;
					break;
				case 3:
					definition = ThreeDefinition;
					break;
				case 4:
					definition = FourDefinition;
					break;
				case -1:
					definition = AnyDefinition;
					break;
				default:
					definition = a < 0 ? AnyDefinition : CreateDefinition(a);
					break;
			}
			// The params array is stored as given, not copied.
			children = b;
		}

		/// <summary>
		/// Puts a and b directly into the definition, with a negative b turned into NaN; for
		/// example, (1, -1) gives 1 and NaN.
		/// </summary>
		public TemplateSpec(int a, int b, params ExpressionBuilder3[] e)
		{
			definition = AtomType.Create(ColorSpaceBase2.CreateMinValue(), (AtomFlag)1, 0, 0d, 1d, a, b < 0 ? double.NaN : b, 0, -1, 0, null);
			children = e;
		}

		public TemplateSpec(ExpressionBuilder3 a, params ExpressionBuilder3[] b)
		{
			definition = a;
			children = b;
		}

		private static readonly ExpressionBuilder3 AnyDefinition = CreateDefinition(-1);

		private static readonly ExpressionBuilder3 TwoDefinition = CreateDefinition(2);

		private static readonly ExpressionBuilder3 ThreeDefinition = CreateDefinition(3);

		private static readonly ExpressionBuilder3 FourDefinition = CreateDefinition(4);

		/// <summary>
		/// A negative a becomes 0 and NaN, so -1 gives (0, NaN); a non-negative a appears twice, so
		/// 3 gives (3, 3).
		/// </summary>
		private static ExpressionBuilder3 CreateDefinition(int a)
		{
			return AtomType.Create(ColorSpaceBase2.CreateMinValue(), (AtomFlag)1, 0, 0d, 1d, Math.Max(0, a), a < 0 ? double.NaN : a, 0, -1, 0, null);
		}
	}
}
