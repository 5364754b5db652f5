/*
 * Holds a mutable bundle of colour-conversion settings: source and destination profiles with their
 * values and spaces, tone and scale parameters, a tag, and a region built from matrices. Region
 * handling has two levels. AppendRegion composes matrices into the working region. CommitRegion
 * folds an unclipped working region into the committed one and resets the working one to identity.
 * TakeRegion and GetCombinedRegion join both regions for readers. Rarely used options live in a
 * lazily created ExtraColorOptions, whose getters fall back to the same defaults that it starts
 * with. That object is therefore allocated only when a non-default value is set.
 */
using System;
using WebAlvetor.IG.Atoms;

#nullable enable

#pragma warning disable CS1591
#pragma warning disable CS1711
#pragma warning disable CS9107

internal partial class ColorOptions
{




	/// <summary>
	/// Holds the product of every committed working region. It stays null until the first
	/// CommitRegion call with an unclipped region.
	/// </summary>
	private AffineMatrix3 committedRegion;




	/// <summary>
	/// The working region starts as a new AffineMatrix3. AppendRegion reassigns it, and
	/// CommitRegion resets it to identity.
	/// </summary>
	private AffineMatrix3 region;





	private Atom sourceProfile;





	private Atom destProfile;





	/// <summary>
	/// Values are set together with a profile or a space and stored by reference. Later changes to
	/// the caller's array therefore show through until a copy is made.
	/// </summary>
	private double[] sourceValues;





	private AtomReference sourceSpace;





	private double[] destValues;





	private AtomReference destSpace;





	private double contrast;




	private double saturation;





	private double hue;





	private double maxValue;





	private double minValue;





	private ColorAlgorithm algorithm;





	private double threshold;





	private double tolerance;




	private AlignmentKind engine;




	private BlendMode flags;




	private double scale;





	private double[] weights;





	private double offset;




	private RenderingIntent2 renderingIntent;





	private AtomReference proofProfile;





	private bool useBlackPoint;






	private BlendMode3 filter;





	private object tag;





	private AffineMatrix3 tagRegion;



	private double scaleX;

	private double scaleY;



	private double magnification;




	private bool isLocked;





	private bool enabled;





	/// <summary>
	/// Stays null until a setter below receives a non-default value.
	/// </summary>
	private ExtraColorOptions extra;






	/// <summary>
	/// These name atoms are shared, and SRgbName is the initial source and destination profile.
	/// </summary>
	public static readonly NameAtom SRgbName = new NameAtom(ManifestStrings.ResolveString(-42045617));




	public static readonly NameAtom GrayName = new NameAtom(ManifestStrings.ResolveString(-42065539));




	public static readonly NameAtom CmykName = new NameAtom(ManifestStrings.ResolveString(-42067375));




	public static readonly NameAtom AlternateName = new NameAtom(ManifestStrings.ResolveString(-42067327));

	/// <summary>
	/// Fields not set here stay at zero, false or null, for example contrast, hue, minValue,
	/// weights and isLocked.
	/// </summary>
	public ColorOptions()
	{
		region = new AffineMatrix3();
		sourceProfile = SRgbName;
		destProfile = SRgbName;
		maxValue = 100;
		algorithm = ColorAlgorithm.Standard;
		tolerance = 1;
		engine = AlignmentKind.Near;
		flags = BlendMode.Normal;
		scale = 10;
		renderingIntent = RenderingIntent2.RelativeColorimetric;
		scaleX = 1;
		scaleY = 1;
		magnification = 1;
		enabled = true;
	}

	public ColorOptions(ColorOptions other)
	{
		committedRegion = other.committedRegion;
		// The working region is cloned and both value arrays are copied into new arrays.
		// committedRegion, tagRegion, weights, the profile atoms and the tag are shared with the
		// source object.
		region = other.region.Clone();
		sourceProfile = other.sourceProfile;
		destProfile = other.destProfile;
		if (other.sourceValues != null) {
			sourceValues = new double[other.sourceValues.Length];
			Array.Copy(other.sourceValues, sourceValues, sourceValues.Length);
		}
		sourceSpace = other.sourceSpace;
		if (other.destValues != null) {
			destValues = new double[other.destValues.Length];
			Array.Copy(other.destValues, destValues, destValues.Length);
		}
		destSpace = other.destSpace;
		proofProfile = other.proofProfile;
		contrast = other.contrast;
		saturation = other.saturation;
		hue = other.hue;
		maxValue = other.maxValue;
		minValue = other.minValue;
		algorithm = other.algorithm;
		threshold = other.threshold;
		tolerance = other.tolerance;
		engine = other.engine;
		flags = other.flags;
		scale = other.scale;
		// Both instances keep the same weights array, so writing into it through one of them
		// affects the other.
		weights = other.weights;
		offset = other.offset;
		renderingIntent = other.renderingIntent;
		if (other.extra != null) {
			// A fresh ExtraColorOptions keeps the optional settings of the clone independent of
			// the source's.
			extra = new ExtraColorOptions(other.extra);
		}
		useBlackPoint = other.useBlackPoint;
		filter = other.filter;
		tag = other.tag;
		tagRegion = other.tagRegion;
		scaleX = other.scaleX;
		scaleY = other.scaleY;
		magnification = other.magnification;
		isLocked = other.isLocked;
		enabled = other.enabled;
	}

	public virtual ColorOptions Clone()
	{
		return new ColorOptions(this);
	}

	public AffineMatrix3 IntersectRegion(AffineMatrix3 matrix)
	{
		// When matrix equals the working region, the argument itself is returned and nothing is
		// allocated. Otherwise the result is a clone of the working region, or null when there is
		// none.
		if (region == null) {
			return null;
		}
		if ((matrix != null) && region.IsEqualTo(matrix)) {
			return matrix;
		}
		return region.Clone();
	}

	public void CommitRegion()
	{
		// A clipped working region is discarded, not committed. The first commit stores a clone,
		// so the identity reset that follows leaves the committed region intact.
		if (!region.IsClipped()) {
			committedRegion = ((committedRegion != null) ? new AffineMatrix3(committedRegion, region) : region.Clone());
		}
		region.SetIdentity();
	}

	public AffineMatrix3 TakeRegion(out bool shared)
	{
		// shared is true when the returned object is held by this instance: the working region, or
		// the committed region when the working one is clipped. Only the unclipped case with a
		// committed region builds a new combined matrix, and it reports false.
		if (committedRegion == null) {
			shared = true;
			return region;
		}
		if (region.IsClipped()) {
			shared = true;
			return committedRegion;
		}
		shared = false;
		return new AffineMatrix3(committedRegion, region);
	}

	public AffineMatrix3 GetCombinedRegion()
	{
		// Makes the same choice as TakeRegion but without the flag. No committed region gives the
		// working region, and a clipped working region gives the committed one. Otherwise the
		// result is a new combination of both.
		if (committedRegion != null) {
			if (!region.IsClipped()) {
				return new AffineMatrix3(committedRegion, region);
			}
			return committedRegion;
		}
		else {
			return region;
		}
	}

	public AffineMatrix3 GetRegion()
	{
		return region;
	}

	public Atom GetSourceProfile()
	{
		return sourceProfile;
	}

	public void SetSourceProfile(Atom profile, double[] values, AtomReference space)
	{
		// Profile, values and space are replaced together, so passing null values clears the
		// previous ones.
		sourceProfile = profile;
		sourceValues = values;
		sourceSpace = space;
	}

	public Atom GetDestProfile()
	{
		return destProfile;
	}

	public void SetDestProfile(Atom profile, double[] values, AtomReference space)
	{
		destProfile = profile;
		destValues = values;
		destSpace = space;
	}

	public double[] GetSourceValues()
	{
		return sourceValues;
	}

	public AtomReference GetSourceSpace()
	{
		return sourceSpace;
	}

	/// <summary>
	/// Changes the values and the space but keeps the current profile atom.
	/// </summary>
	public void SetSourceValues(double[] values, AtomReference space)
	{
		sourceValues = values;
		sourceSpace = space;
	}

	public double[] GetDestValues()
	{
		return destValues;
	}

	public AtomReference GetDestSpace()
	{
		return destSpace;
	}

	public void SetDestValues(double[] values, AtomReference space)
	{
		destValues = values;
		destSpace = space;
	}

	public AtomReference GetProofProfile()
	{
		return proofProfile;
	}

	public void SetProofProfile(AtomReference value)
	{
		proofProfile = value;
	}

	public double GetContrast()
	{
		return contrast;
	}

	public void SetContrast(double value)
	{
		contrast = value;
	}

	public double GetSaturation()
	{
		return saturation;
	}

	public void SetSaturation(double value)
	{
		saturation = value;
	}

	public double GetHue()
	{
		return hue;
	}

	public void SetHue(double value)
	{
		hue = value;
	}

	public double GetMaxValue()
	{
		return maxValue;
	}

	public void SetMaxValue(double value)
	{
		maxValue = value;
	}

	public double GetMinValue()
	{
		return minValue;
	}

	public void SetMinValue(double value)
	{
		minValue = value;
	}

	public ColorAlgorithm GetAlgorithm()
	{
		return algorithm;
	}

	public void SetAlgorithm(ColorAlgorithm value)
	{
		algorithm = value;
	}

	public double GetThreshold()
	{
		return threshold;
	}

	public void SetThreshold(double value)
	{
		threshold = value;
	}

	public double GetTolerance()
	{
		return tolerance;
	}

	public void SetTolerance(double value)
	{
		tolerance = value;
	}

	public AlignmentKind GetEngine()
	{
		return engine;
	}

	public void SetEngine(AlignmentKind value)
	{
		engine = value;
	}

	public BlendMode GetFlags()
	{
		return flags;
	}

	public void SetFlags(BlendMode value)
	{
		flags = value;
	}

	public double GetScale()
	{
		return scale;
	}

	public void SetScale(double value)
	{
		scale = value;
	}

	public double[] GetWeights()
	{
		return weights;
	}

	public void SetWeights(double[] value)
	{
		weights = value;
	}

	public double GetOffset()
	{
		return offset;
	}

	public void SetOffset(double value)
	{
		offset = value;
	}

	public RenderingIntent2 GetRenderingIntent()
	{
		return renderingIntent;
	}

	public void SetRenderingIntent(RenderingIntent2 value)
	{
		renderingIntent = value;
	}

	public bool GetUseBlackPoint()
	{
		return useBlackPoint;
	}

	public void SetUseBlackPoint(bool value)
	{
		useBlackPoint = value;
	}

	public BlendMode3 GetFilter()
	{
		return filter;
	}

	public void SetFilter(BlendMode3 value)
	{
		filter = value;
	}

	public object GetTag()
	{
		return tag;
	}

	public AffineMatrix3 GetTagRegion()
	{
		return tagRegion;
	}

	public void SetTag(object value, AffineMatrix3 valueRegion)
	{
		tag = value;
		tagRegion = valueRegion;
	}

	public double GetScaleX()
	{
		return scaleX;
	}

	public void SetScaleX(double value)
	{
		scaleX = value;
	}

	public double GetScaleY()
	{
		return scaleY;
	}

	public void SetScaleY(double value)
	{
		scaleY = value;
	}

	public double GetMagnification()
	{
		return magnification;
	}

	public void SetMagnification(double value)
	{
		magnification = value;
	}

	public double GetEffectiveScaleX()
	{
		// Magnification multiplies each axis scale. Magnification 2 with scaleX 1.5 gives 3, and
		// the defaults give 1.
		return magnification * scaleX;
	}

	public double GetEffectiveScaleY()
	{
		return magnification * scaleY;
	}

	public bool GetIsLocked()
	{
		return isLocked;
	}

	public void SetIsLocked(bool value)
	{
		isLocked = value;
	}

	public bool GetEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}

	public bool IsEnhanced()
	{
		// Without extra settings, the flag reads as false, which matches a fresh
		// ExtraColorOptions.
		return (extra != null) && extra.GetEnhanced();
	}

	public void SetEnhanced(bool value)
	{
		// Once extra exists, every value is stored in it. Before that, only true allocates it, so
		// SetEnhanced(false) on a fresh instance changes nothing observable.
		if (extra != null) {
			extra.SetEnhanced(value);
			return;
		}
		if (value) {
			extra = new ExtraColorOptions();
			extra.SetEnhanced(value);
		}
	}

	public bool IsCompensated()
	{
		return (extra != null) && extra.GetCompensated();
	}

	public void SetCompensated(bool value)
	{
		if (extra != null) {
			extra.SetCompensated(value);
			return;
		}
		if (value) {
			extra = new ExtraColorOptions();
			extra.SetCompensated(value);
		}
	}

	public int GetLevel()
	{
		if (extra != null) {
			return extra.GetLevel();
		}
		// The fallback 0 equals the level of a new ExtraColorOptions, so SetLevel(0) needs no
		// allocation.
		return 0;
	}

	public void SetLevel(int value)
	{
		if (extra != null) {
			extra.SetLevel(value);
			return;
		}
		if (value != 0) {
			extra = new ExtraColorOptions();
			extra.SetLevel(value);
		}
	}

	public AtomReference GetPrimary()
	{
		if (extra != null) {
			return extra.GetPrimary();
		}
		return null;
	}

	public void SetPrimary(AtomReference value)
	{
		if (extra != null) {
			extra.SetPrimary(value);
			return;
		}
		if (value != null) {
			extra = new ExtraColorOptions();
			extra.SetPrimary(value);
		}
	}

	public AtomReference GetSecondary()
	{
		if (extra != null) {
			return extra.GetSecondary();
		}
		return null;
	}

	public void SetSecondary(AtomReference value)
	{
		if (extra != null) {
			extra.SetSecondary(value);
			return;
		}
		if (value != null) {
			extra = new ExtraColorOptions();
			extra.SetSecondary(value);
		}
	}

	public AtomReference GetTertiary()
	{
		if (extra != null) {
			return extra.GetTertiary();
		}
		return null;
	}

	public void SetTertiary(AtomReference value)
	{
		if (extra != null) {
			extra.SetTertiary(value);
			return;
		}
		if (value != null) {
			extra = new ExtraColorOptions();
			extra.SetTertiary(value);
		}
	}

	public AtomReference GetQuaternary()
	{
		if (extra != null) {
			return extra.GetQuaternary();
		}
		return null;
	}

	public void SetQuaternary(AtomReference value)
	{
		if (extra != null) {
			extra.SetQuaternary(value);
			return;
		}
		if (value != null) {
			extra = new ExtraColorOptions();
			extra.SetQuaternary(value);
		}
	}

	public double GetGain()
	{
		if (extra != null) {
			return extra.GetGain();
		}
		// The fallback 1.0 mirrors the gain set in the ExtraColorOptions constructor. SetGain(1.0)
		// without extra does nothing, while SetGain(2.0) creates extra, after which GetGain
		// returns 2.
		return 1.0;
	}

	public void SetGain(double value)
	{
		if (extra != null) {
			extra.SetGain(value);
			return;
		}
		if (value != 1.0) {
			extra = new ExtraColorOptions();
			extra.SetGain(value);
		}
	}

	public double? GetOverride()
	{
		if (extra != null) {
			return extra.GetOverride();
		}
		return null;
	}

	public void SetOverride(double? value)
	{
		if (extra != null) {
			extra.SetOverride(value);
			return;
		}
		// A null override is the default, so only a value such as 0.5 creates the extra settings.
		if (value != null) {
			extra = new ExtraColorOptions();
			extra.SetOverride(value);
		}
	}

	public void AppendRegion(AffineMatrix3 matrix)
	{
		// Each call composes matrix onto the working region through a new AffineMatrix3. A
		// reference obtained earlier from GetRegion no longer tracks the field after this call.
		region = new AffineMatrix3(region, matrix);
	}

	/// <summary>
	/// Holds the optional settings behind the lazy accessors of ColorOptions. Every field starts at
	/// its type default except gain, which starts at 1.0.
	/// </summary>
	private sealed class ExtraColorOptions
	{
		private bool enhanced;

		private bool compensated;

		private int level;

		private AtomReference primary;

		private AtomReference secondary;

		private AtomReference tertiary;

		private AtomReference quaternary;

		private double gain;

		private double? overrideValue;

		public ExtraColorOptions()
		{
			gain = 1.0;
		}

		/// <summary>
		/// Copies every field, and the four AtomReference values are shared rather than duplicated.
		/// </summary>
		public ExtraColorOptions(ExtraColorOptions other)
		{
			enhanced = other.enhanced;
			compensated = other.compensated;
			level = other.level;
			primary = other.primary;
			secondary = other.secondary;
			tertiary = other.tertiary;
			quaternary = other.quaternary;
			gain = other.gain;
			overrideValue = other.overrideValue;
		}

		public bool GetEnhanced()
		{
			return enhanced;
		}

		public void SetEnhanced(bool value)
		{
			enhanced = value;
		}

		public bool GetCompensated()
		{
			return compensated;
		}

		public void SetCompensated(bool value)
		{
			compensated = value;
		}

		public int GetLevel()
		{
			return level;
		}

		public void SetLevel(int value)
		{
			level = value;
		}

		public AtomReference GetPrimary()
		{
			return primary;
		}

		public void SetPrimary(AtomReference value)
		{
			primary = value;
		}

		public AtomReference GetSecondary()
		{
			return secondary;
		}

		public void SetSecondary(AtomReference value)
		{
			secondary = value;
		}

		public AtomReference GetTertiary()
		{
			return tertiary;
		}

		public void SetTertiary(AtomReference value)
		{
			tertiary = value;
		}

		public AtomReference GetQuaternary()
		{
			return quaternary;
		}

		public void SetQuaternary(AtomReference value)
		{
			quaternary = value;
		}

		public double GetGain()
		{
			return gain;
		}

		public void SetGain(double value)
		{
			gain = value;
		}

		public double? GetOverride()
		{
			return overrideValue;
		}

		public void SetOverride(double? value)
		{
			overrideValue = value;
		}
	}
}
