/*
 * Stores a color as an opacity plus four double components whose meaning depends on a model tag
 * (CMYK, Gray or Lab), and defines three small types used alongside it. The model decides which
 * components count: equality, hashing, ApplyTransform and Clamp read only that model's fields, so
 * unused fields never affect comparisons. Byte and percent accessors convert between the stored
 * doubles and 0–255 or 0–100 scales through MathUtil. ShiftRightExpression pops two ints from an
 * Evaluator2 and pushes their unsigned right shift. TemplateElement exposes string-keyed entries
 * and reports them to a ContentVisitor.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#pragma warning disable IDE1006 // Naming Styles

[global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct ColorValue {

	/// <summary>
	/// Selects which component fields are meaningful; being private, it changes only through the
	/// constructors, SetModel and ApplyTransform.
	/// </summary>
	private ValueKind3 model;

	public double Opacity;

	public double Primary;

	public double Secondary;

	public double Tertiary;

	public double Quaternary;

	/// <summary>
	/// Starts at full opacity with the first three components zeroed; Quaternary defaults to 0 for
	/// Gray and 1 for every other model.
	/// </summary>
	public ColorValue(ValueKind3 kind) {
		this.model = kind;
		this.Opacity = 1d;
		this.Primary = 0d;
		this.Secondary = 0d;
		this.Tertiary = 0d;
		this.Quaternary = ((kind == ValueKind3.Gray) ? 0d : 1d);
	}

	/// <summary>
	/// The four-argument form tags the value as CMYK and zeroes Quaternary, which CMYK equality and
	/// hashing ignore.
	/// </summary>
	public ColorValue(double opacity, double primary, double secondary, double tertiary) {
		this.model = ValueKind3.CMYK;
		this.Opacity = opacity;
		this.Primary = primary;
		this.Secondary = secondary;
		this.Tertiary = tertiary;
		this.Quaternary = 0d;
	}

	public ColorValue(double opacity, double quaternary) {
		this.model = ValueKind3.Gray;
		this.Opacity = opacity;
		this.Primary = 0d;
		this.Secondary = 0d;
		this.Tertiary = 0d;
		this.Quaternary = quaternary;
	}

	/// <summary>
	/// Only the five-argument form produces a Lab value, where all four components are significant.
	/// </summary>
	public ColorValue(double opacity, double primary, double secondary, double tertiary, double quaternary) {
		this.model = ValueKind3.Lab;
		this.Opacity = opacity;
		this.Primary = primary;
		this.Secondary = secondary;
		this.Tertiary = tertiary;
		this.Quaternary = quaternary;
	}

	public static ColorValue CreateOpaque() {
		return new ColorValue(1d, 0d, 0d, 0d);
	}

	public static ColorValue CreateFull() {
		return new ColorValue(1d, 1d, 1d, 1d);
	}

	/// <summary>
	/// Each integer is divided by 255, so 255 becomes 1.0 and 51 becomes 0.2; inputs outside 0–255
	/// are not limited here, and the result uses the CMYK model.
	/// </summary>
	public static ColorValue FromBytes(int opacity, int primary, int secondary, int tertiary) {
		return new ColorValue(opacity / 255d, primary / 255d, secondary / 255d, tertiary / 255d);
	}

	public ValueKind3 GetModel() {
		return this.model;
	}

	/// <summary>
	/// Setting the current model keeps all components. Switching resets the components the new
	/// model uses: CMYK zeroes the first three, Gray zeroes Quaternary, and Lab zeroes the first
	/// three and sets Quaternary to 1. Opacity is kept. An undefined value throws before the model
	/// is assigned, so the struct is left unchanged.
	/// </summary>
	public void SetModel(ValueKind3 value) {
		if (value == this.model) {
			return;
		}
		switch (value) {
		case ValueKind3.CMYK:
			this.Tertiary = this.Secondary = this.Primary = 0d;
			break;
		case ValueKind3.Gray:
			this.Quaternary = 0d;
			break;
		case ValueKind3.Lab:
			this.Tertiary = this.Secondary = this.Primary = 0d;
			this.Quaternary = 1d;
			break;
		default:
			throw new InvalidEnumArgumentException();
		}
		this.model = value;
	}

	public double GetPrimary() {
		return this.Primary;
	}

	public void SetPrimary(double value) {
		this.Primary = value;
	}

	public double GetSecondary() {
		return this.Secondary;
	}

	public void SetSecondary(double value) {
		this.Secondary = value;
	}

	public double GetTertiary() {
		return this.Tertiary;
	}

	public void SetTertiary(double value) {
		this.Tertiary = value;
	}

	public byte GetOpacityByte() {
		return MathUtil.ToByteUnit(this.Opacity);
	}

	public void SetOpacityByte(byte value) {
		this.Opacity = value / 255d;
	}

	public byte GetPrimaryByte() {
		return MathUtil.ToByteUnit(this.Primary);
	}

	public void SetPrimaryByte(byte value) {
		this.Primary = value / 255d;
	}

	public byte GetSecondaryByte() {
		return MathUtil.ToByteUnit(this.Secondary);
	}

	public void SetSecondaryByte(byte value) {
		this.Secondary = value / 255d;
	}

	public byte GetTertiaryByte() {
		return MathUtil.ToByteUnit(this.Tertiary);
	}

	public void SetTertiaryByte(byte value) {
		this.Tertiary = value / 255d;
	}

	public byte GetQuaternaryPercent() {
		return MathUtil.ToByteHundred(this.Quaternary);
	}

	/// <summary>
	/// Percent setters divide by 100, so 50 becomes 0.5, and a byte above 100 gives a value above
	/// 1.0.
	/// </summary>
	public void SetQuaternaryPercent(byte value) {
		this.Quaternary = value / 100d;
	}

	public byte GetPrimaryPercent() {
		return MathUtil.ToByteHundred(this.Primary);
	}

	public void SetPrimaryPercent(byte value) {
		this.Primary = value / 100d;
	}

	public byte GetSecondaryPercent() {
		return MathUtil.ToByteHundred(this.Secondary);
	}

	public void SetSecondaryPercent(byte value) {
		this.Secondary = value / 100d;
	}

	public byte GetTertiaryPercent() {
		return MathUtil.ToByteHundred(this.Tertiary);
	}

	public void SetTertiaryPercent(byte value) {
		this.Tertiary = value / 100d;
	}

	/// <summary>
	/// A null or non-ColorValue argument returns false; otherwise the argument is unboxed into a
	/// copy and compared by IsEqualTo.
	/// </summary>
	public override bool Equals(object obj) {
		if (obj is ColorValue) {
			ColorValue other = (ColorValue)obj;
			return this.IsEqualTo(ref other);
		}
		return false;
	}

	/// <summary>
	/// Hashes the model and opacity, then only the components IsEqualTo compares for that model, so
	/// equal values share a hash. An unrecognized model hashes only model and opacity, matching
	/// IsEqualTo's fallback of true.
	/// </summary>
	public override int GetHashCode() {
		int hash = 17;
		HashCodeHelper.CombineHash(ref hash, ((int)this.model).GetHashCode());
		HashCodeHelper.CombineHash(ref hash, this.Opacity.GetHashCode());
		switch (this.model) {
		case ValueKind3.CMYK:
			HashCodeHelper.CombineHash(ref hash, this.Primary.GetHashCode());
			HashCodeHelper.CombineHash(ref hash, this.Secondary.GetHashCode());
			HashCodeHelper.CombineHash(ref hash, this.Tertiary.GetHashCode());
			break;
		case ValueKind3.Gray:
			HashCodeHelper.CombineHash(ref hash, this.Quaternary.GetHashCode());
			break;
		case ValueKind3.Lab:
			HashCodeHelper.CombineHash(ref hash, this.GetPrimary().GetHashCode());
			HashCodeHelper.CombineHash(ref hash, this.GetSecondary().GetHashCode());
			HashCodeHelper.CombineHash(ref hash, this.GetTertiary().GetHashCode());
			HashCodeHelper.CombineHash(ref hash, this.Quaternary.GetHashCode());
			break;
		}
		return hash;
	}

	/// <summary>
	/// Comparison uses exact double equality, so 0.1+0.2 and 0.3 differ, and a NaN component makes
	/// a value unequal even to itself.
	/// </summary>
	public bool IsEqualTo([In] ref ColorValue other) {
		if (this.model != other.model || this.Opacity != other.Opacity) {
			return false;
		}
		switch (this.model) {
		case ValueKind3.CMYK:
			return this.Primary == other.Primary && this.Secondary == other.Secondary && this.Tertiary == other.Tertiary;
		case ValueKind3.Gray:
			return this.Quaternary == other.Quaternary;
		case ValueKind3.Lab:
			return this.Primary == other.Primary && this.Secondary == other.Secondary && this.Tertiary == other.Tertiary && this.Quaternary == other.Quaternary;
		}
		return true;
	}

	/// <summary>
	/// Known models return early after normalizing their own components. Only an unrecognized model
	/// reaches the end, where the value is forced to Gray with Quaternary 0.
	/// </summary>
	public void ApplyTransform(IRealNumberOps ops) {
		this.Opacity = ops.RoundToPrecision(this.Opacity);
		switch (this.model) {
		case ValueKind3.CMYK:
			this.Primary = ops.NormalizeAngle(this.Primary);
			this.Secondary = ops.NormalizeAngle(this.Secondary);
			this.Tertiary = ops.NormalizeAngle(this.Tertiary);
			return;
		case ValueKind3.Gray:
			this.Quaternary = ops.NormalizeAngle(this.Quaternary);
			return;
		case ValueKind3.Lab:
			this.SetPrimary(ops.NormalizeAngle(this.GetPrimary()));
			this.SetSecondary(ops.NormalizeAngle(this.GetSecondary()));
			this.SetTertiary(ops.NormalizeAngle(this.GetTertiary()));
			this.Quaternary = ops.NormalizeAngle(this.Quaternary);
			return;
		}
		this.model = ValueKind3.Gray;
		this.Quaternary = 0d;
	}

	/// <summary>
	/// Opacity and each component the model uses are passed by reference to ClampUnitInPlace, so
	/// the fields change in place; with an unrecognized model, only opacity is processed.
	/// </summary>
	public void Clamp() {
		MathUtil.ClampUnitInPlace(ref this.Opacity);
		switch (this.model) {
		case ValueKind3.CMYK:
			MathUtil.ClampUnitInPlace(ref this.Primary);
			MathUtil.ClampUnitInPlace(ref this.Secondary);
			MathUtil.ClampUnitInPlace(ref this.Tertiary);
			return;
		case ValueKind3.Gray:
			MathUtil.ClampUnitInPlace(ref this.Quaternary);
			return;
		case ValueKind3.Lab:
			MathUtil.ClampUnitInPlace(ref this.Primary);
			MathUtil.ClampUnitInPlace(ref this.Secondary);
			MathUtil.ClampUnitInPlace(ref this.Tertiary);
			MathUtil.ClampUnitInPlace(ref this.Quaternary);
			break;
		}
	}
}

internal struct AnchorPoint {

	public double X;

	public double Y;

	public ColorRgba Direction;

	public AnchorPoint(double x, double y, ColorRgba direction) {
		this.X = x;
		this.Y = y;
		this.Direction = direction;
	}

	/// <summary>
	/// Copies all three fields, the same result as plain struct assignment.
	/// </summary>
	public AnchorPoint(AnchorPoint other) {
		this.X = other.X;
		this.Y = other.Y;
		this.Direction = other.Direction;
	}
}

internal sealed class ShiftRightExpression : Operation {

	public ShiftRightExpression() {
	}

	public override string ToString() {
		return ManifestStrings.ResolveString(-42049437);
	}

	[global::System.Runtime.CompilerServices.SpecialNameAttribute]
	public override OperatorKind Kind() {
		return OperatorKind.BitURShift;
	}

	/// <summary>
	/// If PopTwoInts returns an error object, that object goes through NullToUndefined and is
	/// returned, and nothing is pushed. Otherwise &gt;&gt;&gt; shifts in zeros: num -1 with shift
	/// 28 gives 15. C# uses only the low five bits of an int shift count, so a shift of 33 acts as
	/// 1.
	/// </summary>
	public override Expression2 Accept(Evaluator2 evaluator) {
		int num = default;
		int shift;
		Expression2 error = evaluator.PopTwoInts(out num, out shift);
		if (error != null) {
			return evaluator.NullToUndefined(error);
		}
		return evaluator.PushUnsigned((uint)(num >>> shift));
	}
}

internal sealed partial class TemplateElement : ElementBase3 {

	public TemplateElement() {
		this.SetOwnsAtom(true);
	}

	public TemplateElement(Atom atom, IndirectObject obj) : this() {
		if (!this.Initialize(atom, obj)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
		}
	}

	public TemplateElement(IndirectObject obj) : this() {
		if (!this.Initialize(obj)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
		}
	}

	/// <summary>
	/// this() already sets ownership. Owned keeps it, Referenced clears it, and any other mode
	/// leaves the default. Only source's document is taken from source.
	/// </summary>
	public TemplateElement(Element source, CreateMode mode = default) : this() {
		if (mode == CreateMode.Owned) {
			this.SetOwnsAtom(true);
		}
		if (mode == CreateMode.Referenced) {
			this.SetOwnsAtom(false);
		}
		this.AttachDocument(source.GetDocument());
	}

	internal override void CollectKeys(System.Collections.Generic.List<string> keys) {
		base.CollectKeys(keys);
		keys.AddRange(new string[] {
			ManifestStrings.ResolveString(-42070989)
		});
	}

	/// <summary>
	/// A nonzero result from the base class wins. Otherwise two keys are Required, the text key is
	/// TextString, and any other key keeps the base's zero.
	/// </summary>
	public override ElementFlags GetKeyKind(string key) {
		ElementFlags flags = base.GetKeyKind(key);
		if (flags != 0) {
			return flags;
		}
		if (key == ManifestStrings.ResolveString(-42070989)) {
			flags = ElementFlags.Required;
		} else if (key != ManifestStrings.ResolveString(-42008641)) {
			if (key == ManifestStrings.ResolveString(-42074012)) {
				flags = ElementFlags.TextString;
			}
		} else {
			flags = ElementFlags.Required;
		}
		return flags;
	}

	/// <summary>
	/// Exceptions are reported to the visitor, not rethrown. The finally block also runs when
	/// BeginElement returns false, so SetVisitor(null) and EndElement are called on every path.
	/// </summary>
	public override void Accept(ContentVisitor visitor) {
		try {
			if (!visitor.BeginElement(this)) {
				return;
			}
			base.Accept(visitor);
			this.SetVisitor(visitor);
			visitor.BeginKey(ManifestStrings.ResolveString(-42070989));
			string op = this.GetTypeName();
			// A null type name opens a block. A non-null name is sent as an operator unless it
			// equals one resolved string, in which case nothing is sent.
			if (op == null) {
				visitor.BeginBlock();
			}
			if (!(op == ManifestStrings.ResolveString(-42022418)) && op != null) {
				visitor.ProcessOperator(op);
			}
			visitor.BeginKey(ManifestStrings.ResolveString(-42008641));
			// GetName and Text are read for their effect through the attached visitor;
			// their return values are not used here.
			this.GetName();
			visitor.BeginKey(ManifestStrings.ResolveString(-42074012));
			_ = this.Text;
		} catch (Exception ex) {
			visitor.ReportError(this, ex);
		} finally {
			this.SetVisitor(null);
			visitor.EndElement(this);
		}
	}

	/// <summary>
	/// Name and Text are string entries in the element's storage, read and written under their
	/// resolved keys.
	/// </summary>
	public string GetName() {
		return this.GetStringValue(ManifestStrings.ResolveString(-42008641));
	}

	public void SetName(string value) {
		this.SetStringValue(ManifestStrings.ResolveString(-42008641), value);
	}

	public override string Text
	{
		get { return this.GetStringValue(ManifestStrings.ResolveString(-42074012)); }
		set { this.SetStringValue(ManifestStrings.ResolveString(-42074012), value); }
	}
}
