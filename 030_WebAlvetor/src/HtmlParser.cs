/*
 * Holds a set of small value and helper types. ColorData stores four normalized components, an
 * alpha and a colour-space tag, and Color2 wraps it with byte-based RGB and ARGB entry points.
 * Vector3 handles 3D arithmetic and point bounds, and Interpolator blends numbers, points,
 * rectangles, colours and matrices by a 16-bit weight. MeshShaderBuilder writes vertex and
 * fragment shader text whose attributes, uniforms and extra lines depend on bit 1 of its flags.
 * PlaybackOptions and LoadOptions pack booleans and a request method into a single byte, and
 * DocumentVisitor declares the callbacks a document walk invokes.
 */
using System;

/// <summary>
/// Reference wrapper around one ColorData value; every accessor reads the wrapped struct, so red,
/// green and blue map to its Secondary, Tertiary and Quaternary components.
/// </summary>
internal sealed class Color2
{
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	internal ColorData Value;
	/// <summary>
	/// The struct passed by reference is copied into the field on assignment, so later changes to
	/// the caller's variable do not reach this instance.
	/// </summary>
	public Color2([global::System.Runtime.InteropServices.In] [ImageRef] ref ColorData value)
	{
		this.Value = value;
	}
	/// <summary>
	/// The constant 255 fills the Primary slot, so FromRgb(255, 0, 0) yields Primary 1.0, Secondary
	/// 1.0, Tertiary 0.0, Quaternary 0.0 in colour space 3 with Alpha 0.0.
	/// </summary>
	public static Color2 FromRgb(int red, int green, int blue)
	{
		ColorData data;
		data = ColorData.FromBytes(255, red, green, blue);
		return new Color2(ref data);
	}
	/// <summary>
	/// Splits the int into four bytes, highest first: 0x80FF0000 gives 128, 255, 0, 0, stored as
	/// Primary about 0.502 and Secondary 1.0. Masking with 255 after the shift keeps the top byte
	/// correct even when the int is negative and the shift fills with sign bits.
	/// </summary>
	public static Color2 FromArgb(int argb)
	{
		ColorData data;
		data = ColorData.FromBytes(argb >> 24 & 255, argb >> 16 & 255, argb >> 8 & 255, argb & 255);
		return new Color2(ref data);
	}
	/// <summary>
	/// Packs only Secondary, Tertiary and Quaternary into the low 24 bits, so the Primary byte set
	/// by FromArgb is dropped. White() therefore gives 0xFFFFFF.
	/// </summary>
	public int ToInt()
	{
		int i;
		i = this.Value.GetSecondaryByte() << 16 | this.Value.GetTertiaryByte() << 8 | this.Value.GetQuaternaryByte();
		return i;
	}
	/// <summary>
	/// Each of the three channel getters converts the stored double back to a byte through the same
	/// helper that ColorData uses for its byte accessors.
	/// </summary>
	public byte GetRed()
	{
		byte result;
		result = this.Value.GetSecondaryByte();
		return result;
	}
	public byte GetGreen()
	{
		byte result;
		result = this.Value.GetTertiaryByte();
		return result;
	}
	public byte GetBlue()
	{
		byte result;
		result = this.Value.GetQuaternaryByte();
		return result;
	}
	public static Color2 Black()
	{
		Color2 result;
		result = Color2.FromRgb(0, 0, 0);
		return result;
	}
	public static Color2 White()
	{
		Color2 result;
		result = Color2.FromRgb(255, 255, 255);
		return result;
	}
	/// <summary>
	/// Returns a copy of the wrapped struct. Converting a null Color2 throws NullReferenceException
	/// because the field is read directly.
	/// </summary>
	public static implicit operator ColorData(Color2 color)
	{
		return color.Value;
	}
}
/// <summary>
/// Colour value whose meaningful fields depend on the colour-space tag: equality, hashing, mapping
/// and clamping all switch on it. Tags 3, 1 and 4 are handled explicitly, and any other tag only
/// takes part through Primary.
/// </summary>
[global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct ColorData
{
	/// <summary>
	/// Tag read by GetColorSpace and changed by SetColorSpace. ApplyMapping also rewrites it when
	/// the tag is not one of the handled values.
	/// </summary>
	private cif colorSpace;
	public double Primary;
	public double Secondary;
	public double Tertiary;
	public double Quaternary;
	public double Alpha;
	/// <summary>
	/// Starts with Primary 1.0 and the other components at zero. Alpha is 0.0 only for tag 1 and
	/// 1.0 for every other tag.
	/// </summary>
	public ColorData(cif colorspace)
	{
		this.colorSpace = colorspace;
		this.Primary = 1.0;
		this.Secondary = 0.0;
		this.Tertiary = 0.0;
		this.Quaternary = 0.0;
		this.Alpha = colorspace == (cif)1 ? 0.0 : 1.0;
	}
	/// <summary>
	/// Four-component form tagged 3. Alpha is set to 0.0 here, and tag 3 ignores Alpha in equality
	/// and hashing.
	/// </summary>
	public ColorData(double primary, double secondary, double tertiary, double quaternary)
	{
		this.colorSpace = (cif)3;
		this.Primary = primary;
		this.Secondary = secondary;
		this.Tertiary = tertiary;
		this.Quaternary = quaternary;
		this.Alpha = 0.0;
	}
	/// <summary>
	/// Two-value form tagged 1, carrying only Primary and Alpha.
	/// </summary>
	public ColorData(double primary, double alpha)
	{
		this.colorSpace = (cif)1;
		this.Primary = primary;
		this.Secondary = 0.0;
		this.Tertiary = 0.0;
		this.Quaternary = 0.0;
		this.Alpha = alpha;
	}
	/// <summary>
	/// Five-value form tagged 4, in which all four components and Alpha take part in equality.
	/// </summary>
	public ColorData(double primary, double secondary, double tertiary, double quaternary, double alpha)
	{
		this.colorSpace = (cif)4;
		this.Primary = primary;
		this.Secondary = secondary;
		this.Tertiary = tertiary;
		this.Quaternary = quaternary;
		this.Alpha = alpha;
	}
	/// <summary>
	/// Primary 1.0 with the rest zero, in tag 3.
	/// </summary>
	public static ColorData Default()
	{
		ColorData result;
		result = new ColorData(1.0, 0.0, 0.0, 0.0);
		return result;
	}
	public static ColorData Full()
	{
		ColorData result;
		result = new ColorData(1.0, 1.0, 1.0, 1.0);
		return result;
	}
	/// <summary>
	/// Divides each int by 255.0 without clamping, so 128 becomes about 0.50196 and 510 becomes
	/// 2.0. Out-of-range inputs are kept as they are until ClampComponents or ApplyMapping runs.
	/// </summary>
	public static ColorData FromBytes(int primary, int secondary, int tertiary, int quaternary)
	{
		ColorData result;
		result = new ColorData(primary / 255.0, secondary / 255.0, tertiary / 255.0, quaternary / 255.0);
		return result;
	}
	public cif GetColorSpace()
	{
		cif result;
		result = this.colorSpace;
		return result;
	}
	/// <summary>
	/// Leaves the value untouched when the tag is unchanged. Primary is kept across every switch.
	/// </summary>
	public void SetColorSpace(cif value)
	{
		if (value == this.colorSpace)
		{
			return;
		}
		// An unsupported tag throws before any field or the tag changes. Moving to 3 clears the
		// three components and keeps Alpha. Moving to 1 clears Alpha but keeps the components.
		// Moving to 4 clears the components and sets Alpha to 1.0.
		switch (value)
		{
		default:
			throw new global::System.ComponentModel.InvalidEnumArgumentException();
		case (cif)3:
			this.Quaternary = 0.0;
			this.Tertiary = 0.0;
			this.Secondary = 0.0;
			break;
		case (cif)1:
			this.Alpha = 0.0;
			break;
		case (cif)4:
			this.Quaternary = 0.0;
			this.Tertiary = 0.0;
			this.Secondary = 0.0;
			this.Alpha = 1.0;
			break;
		}
		this.colorSpace = value;
	}
	public double GetSecondary()
	{
		double result;
		result = this.Secondary;
		return result;
	}
	public void SetSecondary(double value)
	{
		this.Secondary = value;
	}
	public double GetTertiary()
	{
		double result;
		result = this.Tertiary;
		return result;
	}
	public void SetTertiary(double value)
	{
		this.Tertiary = value;
	}
	public double GetQuaternary()
	{
		double result;
		result = this.Quaternary;
		return result;
	}
	public void SetQuaternary(double value)
	{
		this.Quaternary = value;
	}
	/// <summary>
	/// Each byte getter converts its double through bli.yap. Each matching setter divides the byte
	/// by 255.0, so SetSecondaryByte(51) stores 0.2.
	/// </summary>
	public byte GetPrimaryByte()
	{
		byte result;
		result = bli.yap(this.Primary);
		return result;
	}
	public void SetPrimaryByte(byte value)
	{
		this.Primary = value / 255.0;
	}
	public byte GetSecondaryByte()
	{
		byte result;
		result = bli.yap(this.Secondary);
		return result;
	}
	public void SetSecondaryByte(byte value)
	{
		this.Secondary = value / 255.0;
	}
	public byte GetTertiaryByte()
	{
		byte result;
		result = bli.yap(this.Tertiary);
		return result;
	}
	public void SetTertiaryByte(byte value)
	{
		this.Tertiary = value / 255.0;
	}
	public byte GetQuaternaryByte()
	{
		byte result;
		result = bli.yap(this.Quaternary);
		return result;
	}
	public void SetQuaternaryByte(byte value)
	{
		this.Quaternary = value / 255.0;
	}
	/// <summary>
	/// The percent accessors work on a 0 to 100 scale: SetAlphaPercent(50) stores 0.5, and the
	/// getters convert back through bli.yaq.
	/// </summary>
	public byte GetAlphaPercent()
	{
		byte result;
		result = bli.yaq(this.Alpha);
		return result;
	}
	public void SetAlphaPercent(byte value)
	{
		this.Alpha = value / 100.0;
	}
	public byte GetSecondaryPercent()
	{
		byte result;
		result = bli.yaq(this.Secondary);
		return result;
	}
	public void SetSecondaryPercent(byte value)
	{
		this.Secondary = value / 100.0;
	}
	public byte GetTertiaryPercent()
	{
		byte result;
		result = bli.yaq(this.Tertiary);
		return result;
	}
	public void SetTertiaryPercent(byte value)
	{
		this.Tertiary = value / 100.0;
	}
	public byte GetQuaternaryPercent()
	{
		byte result;
		result = bli.yaq(this.Quaternary);
		return result;
	}
	public void SetQuaternaryPercent(byte value)
	{
		this.Quaternary = value / 100.0;
	}
	/// <summary>
	/// Null and any boxed value of another type give false. Otherwise the boxed struct is unboxed
	/// into a local copy and compared field by field.
	/// </summary>
	public override bool Equals(object obj)
	{
		bool result;
		if (!(obj is ColorData))
		{
			result = false;
			return result;
		}
		ColorData other;
		other = (ColorData)obj;
		result = this.IsEqualTo(ref other);
		return result;
	}
	/// <summary>
	/// Starts at 17 and mixes in the tag and Primary, then only the fields that IsEqualTo compares
	/// for that tag. Two values that compare equal therefore produce the same hash. Adding a field
	/// to one switch requires adding it to the other.
	/// </summary>
	public override int GetHashCode()
	{
		int hashCode;
		hashCode = 17;
		bnk.yrt(ref hashCode, this.colorSpace.GetHashCode());
		bnk.yrt(ref hashCode, this.Primary.GetHashCode());
		switch (this.colorSpace)
		{
		case (cif)3:
			bnk.yrt(ref hashCode, this.Secondary.GetHashCode());
			bnk.yrt(ref hashCode, this.Tertiary.GetHashCode());
			bnk.yrt(ref hashCode, this.Quaternary.GetHashCode());
			break;
		case (cif)1:
			bnk.yrt(ref hashCode, this.Alpha.GetHashCode());
			break;
		case (cif)4:
			bnk.yrt(ref hashCode, this.GetSecondary().GetHashCode());
			bnk.yrt(ref hashCode, this.GetTertiary().GetHashCode());
			bnk.yrt(ref hashCode, this.GetQuaternary().GetHashCode());
			bnk.yrt(ref hashCode, this.Alpha.GetHashCode());
			break;
		}
		return hashCode;
	}
	/// <summary>
	/// Compares the tag and Primary first. Tag 3 ignores Alpha, tag 1 ignores the three components,
	/// and any other tag is equal once the tag and Primary match. Doubles are compared with ==, so
	/// NaN never equals itself.
	/// </summary>
	public bool IsEqualTo([global::System.Runtime.InteropServices.In] ref ColorData other)
	{
		if (this.colorSpace != other.colorSpace)
		{
			return false;
		}
		if (this.Primary != other.Primary)
		{
			return false;
		}
		switch (this.colorSpace)
		{
		case (cif)3:
			return this.Secondary == other.Secondary && this.Tertiary == other.Tertiary && this.Quaternary == other.Quaternary;
		case (cif)1:
			return this.Alpha == other.Alpha;
		case (cif)4:
			return this.Secondary == other.Secondary && this.Tertiary == other.Tertiary && this.Quaternary == other.Quaternary && this.Alpha == other.Alpha;
		default:
			return true;
		}
	}
	/// <summary>
	/// Primary goes through Clamp and the other active fields through Normalize. Because ColorData
	/// is a struct, calling this on a copy changes only that copy.
	/// </summary>
	public void ApplyMapping(IRangeCheck visitor)
	{
		this.Primary = visitor.Clamp(this.Primary);
		switch (this.colorSpace)
		{
		case (cif)3:
			this.Secondary = visitor.Normalize(this.Secondary);
			this.Tertiary = visitor.Normalize(this.Tertiary);
			this.Quaternary = visitor.Normalize(this.Quaternary);
			break;
		case (cif)1:
			this.Alpha = visitor.Normalize(this.Alpha);
			break;
		case (cif)4:
			this.SetSecondary(visitor.Normalize(this.GetSecondary()));
			this.SetTertiary(visitor.Normalize(this.GetTertiary()));
			this.SetQuaternary(visitor.Normalize(this.GetQuaternary()));
			this.Alpha = visitor.Normalize(this.Alpha);
			break;
		// An unhandled tag is converted to tag 1 with Alpha 0.0. The three components are left as
		// they were but stop counting in equality.
		default:
			this.colorSpace = (cif)1;
			this.Alpha = 0.0;
			break;
		}
	}
	/// <summary>
	/// Passes each active field by reference to bli.yan so it is changed in place. With an
	/// unhandled tag only Primary is touched.
	/// </summary>
	public void ClampComponents()
	{
		bli.yan(ref this.Primary);
		switch (this.colorSpace)
		{
		case (cif)3:
			bli.yan(ref this.Secondary);
			bli.yan(ref this.Tertiary);
			bli.yan(ref this.Quaternary);
			break;
		case (cif)1:
			bli.yan(ref this.Alpha);
			break;
		case (cif)4:
			bli.yan(ref this.Secondary);
			bli.yan(ref this.Tertiary);
			bli.yan(ref this.Quaternary);
			bli.yan(ref this.Alpha);
			break;
		}
	}
}
internal sealed class NumericKindProvider : cji
{
	public NumericKindProvider()
	{
	}
	[global::System.Runtime.CompilerServices.SpecialName]
	public override c GetKind()
	{
		return (c)12;
	}
}
/// <summary>
/// Three-double vector used for plain arithmetic, for 2D points moved by an AffineMatrix, and as a
/// host for the point-bounds helper.
/// </summary>
internal struct Vector3
{
	public double X;
	public double Y;
	public double Z;
	/// <summary>
	/// The third argument, named w, is stored in Z.
	/// </summary>
	public Vector3(double x, double y, double w)
	{
		this.X = x;
		this.Y = y;
		this.Z = w;
	}
	/// <summary>
	/// Only x and y go through the matrix. Z takes w unchanged, so the matrix never affects depth.
	/// </summary>
	public Vector3(double x, double y, double w, AffineMatrix m)
	{
		m.aowt(x, y, out this.X, out this.Y);
		this.Z = w;
	}
	public static Vector3 Subtract([global::System.Runtime.InteropServices.In] [ImageRef] ref Vector3 p, [global::System.Runtime.InteropServices.In] [ImageRef] ref Vector3 q)
	{
		Vector3 result;
		result = new Vector3(p.X - q.X, p.Y - q.Y, p.Z - q.Z);
		return result;
	}
	public double LengthSquared()
	{
		double result;
		result = this.X * this.X + this.Y * this.Y + this.Z * this.Z;
		return result;
	}
	/// <summary>
	/// Non-positive squared lengths give 0.0 without calling Sqrt. A NaN component fails the test
	/// and yields NaN.
	/// </summary>
	public double Length()
	{
		double result;
		if (this.LengthSquared() <= 0.0)
		{
			result = 0.0;
		}
		else
		{
			result = global::System.Math.Sqrt(this.LengthSquared());
		}
		return result;
	}
	/// <summary>
	/// (3, 4, 0) has length 5 and becomes (0.6, 0.8, 0). A zero vector throws DecoderException
	/// instead of dividing by zero.
	/// </summary>
	public void Normalize()
	{
		double mag;
		mag = this.Length();
		if (mag == 0.0)
		{
			throw new DecoderException(StringTable.anny(1402601851));
		}
		this.X /= mag;
		this.Y /= mag;
		this.Z /= mag;
	}
	public double Dot([global::System.Runtime.InteropServices.In] [ImageRef] ref Vector3 other)
	{
		double result;
		result = this.X * other.X + this.Y * other.Y + this.Z * other.Z;
		return result;
	}
	/// <summary>
	/// Right-handed cross product: (1,0,0) x (0,1,0) gives (0,0,1).
	/// </summary>
	public static Vector3 Cross([global::System.Runtime.InteropServices.In] [ImageRef] ref Vector3 p, [global::System.Runtime.InteropServices.In] [ImageRef] ref Vector3 q)
	{
		Vector3 result;
		result = new Vector3(p.Y * q.Z - p.Z * q.Y, p.Z * q.X - p.X * q.Z, p.X * q.Y - p.Y * q.X);
		return result;
	}
	/// <summary>
	/// Overwrites X and Y in place through the out arguments. Z is left as is.
	/// </summary>
	public void Transform(AffineMatrix m)
	{
		m.aowt(this.X, this.Y, out this.X, out this.Y);
	}
	/// <summary>
	/// An empty list gives default(RectValue). Otherwise aixt supplies the left and right extremes
	/// and Y the top and bottom. For (2,5), (-1,3), (4,7) the result is RectValue(-1, 3, 5, 4),
	/// with width and height taken as differences.
	/// </summary>
	public static RectValue ComputeBounds(global::System.Collections.Generic.IList<OffsetPoint> points)
	{
		RectValue result;
		if (points.Count == 0)
		{
			result = default(RectValue);
		}
		else
		{
			OffsetPoint p;
			double left;
			left = points[0].aixt;
			double right;
			right = left;
			double top;
			top = points[0].Y;
			double bottom;
			bottom = top;
			for (int i = 1; i < points.Count; i++)
			{
				p = points[i];
				// else-if is sound because left and right start equal, so a value below left can
				// never also exceed right.
				if (p.aixt < left)
				{
					left = p.aixt;
				}
				else if (p.aixt > right)
				{
					right = p.aixt;
				}
				if (p.Y < top)
				{
					top = p.Y;
				}
				else if (p.Y > bottom)
				{
					bottom = p.Y;
				}
			}
			result = new RectValue(left, top, right - left, bottom - top);
		}
		return result;
	}
}
/// <summary>
/// Produces GLSL-style source for the TriangleSet_Texture_Light kind. Bit 1 of the flags adds
/// tangent, bitangent and normal-map inputs and the lines that use them.
/// </summary>
internal sealed class MeshShaderBuilder : bjq
{
	/// <summary>
	/// Attributes and uniforms are derived from the same flags before the base is built. They must
	/// agree with the bit the Append methods read back through base.sqm().
	/// </summary>
	public MeshShaderBuilder(ShaderWriterBase.ShaderWriterArgs flags) : base(ShaderWriterBase.ShaderKind.TriangleSet_Texture_Light, MeshShaderBuilder.GetAttributes(flags), MeshShaderBuilder.GetUniforms(flags), flags)
	{
	}
	/// <summary>
	/// Emits the base preamble and declarations through the base helpers, then this kind's own
	/// lines, then the function body.
	/// </summary>
	public override void AppendFragmentSource(global::System.Text.StringBuilder builder, [global::System.Runtime.InteropServices.In] [ImageRef] ref ShaderContext stage)
	{
		base.sqo(builder, ref stage, true, true);
		base.xly(builder, ref stage);
		bool normalMap;
		// This test must match GetAttributes and GetUniforms. Emitting normal-map lines without
		// the matching attributes and uniforms would produce mismatched declarations.
		normalMap = (base.sqm() & (ShaderWriterBase.ShaderWriterArgs)1) != 0;
		base.sqp(builder, ref stage);
		base.sqr(builder, ref stage, true, true, true, true, false, true, false);
		builder.Append(stage.afcq()).Append(StringTable.anny(1402578734)).Append(stage.afch);
		builder.Append(stage.afcq()).Append(StringTable.anny(1402584362)).Append(stage.afch);
		builder.Append(stage.afcq()).Append(StringTable.anny(1402584334)).Append(stage.afch);
		if (normalMap)
		{
			builder.Append(stage.afcq()).Append(StringTable.anny(1402577635)).Append(stage.afch);
			builder.Append(stage.afcq()).Append(StringTable.anny(1402577606)).Append(stage.afch).Append(stage.afch);
		}
		else
		{
			builder.Append(stage.afcq()).Append(StringTable.anny(1402577582)).Append(stage.afch).Append(stage.afch);
		}
		builder.Append(stage.afcq()).Append(StringTable.anny(1402585059)).Append(stage.afch);
		// Each afcn(1, '{') here is balanced by one afco(1, '}') below. Adding an opening brace
		// call without a closing one would leave the body unclosed.
		builder.Append(stage.afcn(1, '{'));
		builder.Append(stage.afcq()).Append(StringTable.anny(1402578699)).Append(StringTable.anny(1402584847)).Append(';').Append(stage.afch);
		if (normalMap)
		{
			builder.Append(stage.afcq()).Append(StringTable.anny(1402577537)).Append(StringTable.anny(1402584281)).Append(';').Append(stage.afch);
		}
		builder.Append(stage.afch);
		builder.Append(stage.afcq()).Append(StringTable.anny(1402577513)).Append(StringTable.anny(1402584621)).Append(StringTable.anny(1402585006)).Append(StringTable.anny(1402584667)).Append(StringTable.anny(1402577527)).Append(StringTable.anny(1402584707)).Append(StringTable.anny(1402577478)).Append(stage.afch).Append(stage.afch);
		builder.Append(stage.afcq()).Append(StringTable.anny(1402577493)).Append(StringTable.anny(1402584621)).Append(StringTable.anny(1402577422)).Append(StringTable.anny(1402584425)).Append('.').Append(StringTable.anny(1402577433)).Append(StringTable.anny(1402577896)).Append(stage.afch).Append(stage.afch);
		if (normalMap)
		{
			builder.Append(stage.afcq()).Append(StringTable.anny(1402577889)).Append(StringTable.anny(1402584621)).Append(StringTable.anny(1402577422)).Append(StringTable.anny(1402584531)).Append(StringTable.anny(1402585006)).Append(StringTable.anny(1402584850)).Append(StringTable.anny(1402577896)).Append(stage.afch);
			builder.Append(stage.afcq()).Append(StringTable.anny(1402577885)).Append(StringTable.anny(1402584621)).Append(StringTable.anny(1402577422)).Append(StringTable.anny(1402584531)).Append(StringTable.anny(1402585006)).Append(StringTable.anny(1402584291)).Append(StringTable.anny(1402577896)).Append(stage.afch);
			builder.Append(stage.afcq()).Append(StringTable.anny(1402577802)).Append(StringTable.anny(1402584621)).Append(StringTable.anny(1402577422)).Append(StringTable.anny(1402584531)).Append(StringTable.anny(1402585006)).Append(StringTable.anny(1402584309)).Append(StringTable.anny(1402577896)).Append(stage.afch).Append(stage.afch);
			builder.Append(stage.afcq()).Append(StringTable.anny(1402577785)).Append(stage.afch).Append(stage.afch);
		}
		else
		{
			builder.Append(stage.afcq()).Append(StringTable.anny(1402577713)).Append(StringTable.anny(1402584621)).Append(StringTable.anny(1402577422)).Append(StringTable.anny(1402584531)).Append(StringTable.anny(1402585006)).Append(StringTable.anny(1402584850)).Append(StringTable.anny(1402577896)).Append(stage.afch).Append(stage.afch);
		}
		builder.Append(stage.afcq()).Append(StringTable.anny(1402577128)).Append(StringTable.anny(1402584638)).Append(StringTable.anny(1402577149)).Append(stage.afch);
		builder.Append(stage.afco(1, '}'));
	}
	/// <summary>
	/// Follows the same pattern as the fragment source but adds xlz, sqq and xmb and passes a
	/// different set of flags to sqr. It opens three brace levels and closes three.
	/// </summary>
	public override void AppendVertexSource(global::System.Text.StringBuilder builder, [global::System.Runtime.InteropServices.In] [ImageRef] ref ShaderContext stage)
	{
		base.sqo(builder, ref stage, true, true);
		base.xly(builder, ref stage);
		base.xlz(builder, ref stage);
		bool normalMap;
		// Same bit as in the fragment source, so both stages switch their normal-map lines
		// together.
		normalMap = (base.sqm() & (ShaderWriterBase.ShaderWriterArgs)1) != 0;
		base.sqq(builder, ref stage);
		base.sqr(builder, ref stage, false, false, false, false, false, true, true);
		builder.Append(stage.afcq()).Append(StringTable.anny(1402578734)).Append(stage.afch);
		builder.Append(stage.afcq()).Append(StringTable.anny(1402584362)).Append(stage.afch);
		builder.Append(stage.afcq()).Append(StringTable.anny(1402584334)).Append(stage.afch);
		if (normalMap)
		{
			builder.Append(stage.afcq()).Append(StringTable.anny(1402577635)).Append(stage.afch);
			builder.Append(stage.afcq()).Append(StringTable.anny(1402577606)).Append(stage.afch).Append(stage.afch);
		}
		else
		{
			builder.Append(stage.afcq()).Append(StringTable.anny(1402577582)).Append(stage.afch).Append(stage.afch);
		}
		builder.Append(stage.afcq()).Append(StringTable.anny(1402577106)).Append(stage.afch);
		builder.Append(stage.afcq()).Append(StringTable.anny(1402577081)).Append(stage.afch);
		builder.Append(stage.afcq()).Append(StringTable.anny(1402577042)).Append(stage.afch);
		builder.Append(stage.afcq()).Append(StringTable.anny(1402576971)).Append(stage.afch);
		builder.Append(stage.afcq()).Append(StringTable.anny(1402576933)).Append(stage.afch);
		builder.Append(stage.afcq()).Append(StringTable.anny(1402576926)).Append(stage.afch).Append(stage.afch);
		base.xmb(builder, ref stage);
		builder.Append(stage.afcq()).Append(StringTable.anny(1402585059)).Append(stage.afch);
		builder.Append(stage.afcn(1, '{'));
		builder.Append(stage.afcq()).Append(StringTable.anny(1402577405)).Append(StringTable.anny(1402669907)).Append('.').Append(StringTable.anny(1402577371)).Append(StringTable.anny(1402577325)).Append(stage.afch);
		builder.Append(stage.afcl(1)).Append(StringTable.anny(1402577339)).Append(stage.afcm(1, true)).Append(stage.afch).Append(stage.afch);
		builder.Append(stage.afcq()).Append(StringTable.anny(1402578089)).Append(stage.afch);
		builder.Append(stage.afcq()).Append(StringTable.anny(1402578069)).Append(stage.afch);
		builder.Append(stage.afcq()).Append(StringTable.anny(1402577217)).Append(StringTable.anny(1402669907)).Append('.').Append(StringTable.anny(1402577185)).Append(StringTable.anny(1402584984)).Append(stage.afch);
		builder.Append(stage.afcq()).Append(StringTable.anny(1402577984)).Append(StringTable.anny(1402669907)).Append('.').Append(StringTable.anny(1402658503)).Append(';').Append(stage.afch).Append(stage.afch);
		builder.Append(stage.afcq()).Append(StringTable.anny(1402577171)).Append(StringTable.anny(1402584425)).Append('.').Append(StringTable.anny(1402578670)).Append(StringTable.anny(1402578682)).Append(stage.afch);
		builder.Append(stage.afcn(1, '{'));
		if (normalMap)
		{
			builder.Append(stage.afcq()).Append(StringTable.anny(1402578635)).Append(StringTable.anny(1402584166)).Append(StringTable.anny(1402578606)).Append(stage.afch);
			builder.Append(stage.afcq()).Append(StringTable.anny(1402578567)).Append(stage.afch).Append(stage.afch);
		}
		else
		{
			builder.Append(stage.afcq()).Append(StringTable.anny(1402578551)).Append(stage.afch).Append(stage.afch);
		}
		builder.Append(stage.afcq()).Append(StringTable.anny(1402578490)).Append(stage.afch);
		builder.Append(stage.afcl(1)).Append(StringTable.anny(1402578437)).Append(stage.afch);
		builder.Append(stage.afcm(1, false)).Append(StringTable.anny(1402578916)).Append(stage.afch);
		builder.Append(stage.afcl(1)).Append(StringTable.anny(1402578943)).Append(stage.afch).Append(stage.afch);
		builder.Append(stage.afcm(1, true));
		builder.Append(stage.afcq()).Append(StringTable.anny(1402578911)).Append(stage.afch).Append(stage.afch);
		builder.Append(stage.afcq()).Append(StringTable.anny(1402578855)).Append(stage.afch);
		// Closes the block opened just before the normal-map branch. The two closes at the end
		// match the remaining two opens.
		builder.Append(stage.afco(1, '}'));
		builder.Append(stage.afcq()).Append(StringTable.anny(1402578916)).Append(stage.afch);
		builder.Append(stage.afcn(1, '{'));
		builder.Append(stage.afcq()).Append(StringTable.anny(1402578785)).Append(stage.afch);
		builder.Append(stage.afco(1, '}'));
		builder.Append(stage.afco(1, '}'));
	}
	/// <summary>
	/// Without bit 1: Position, TexCoord and Normal. With it, Tangent, Bitangent and NormalMapCoord
	/// are added.
	/// </summary>
	private static ShaderWriterBase.MeshAttributes GetAttributes(ShaderWriterBase.ShaderWriterArgs flags)
	{
		ShaderWriterBase.MeshAttributes result;
		result = (flags & (ShaderWriterBase.ShaderWriterArgs)1) == (ShaderWriterBase.ShaderWriterArgs)0 ? ShaderWriterBase.MeshAttributes.Position | ShaderWriterBase.MeshAttributes.TexCoord | ShaderWriterBase.MeshAttributes.Normal : ShaderWriterBase.MeshAttributes.Position | ShaderWriterBase.MeshAttributes.TexCoord | ShaderWriterBase.MeshAttributes.Normal | ShaderWriterBase.MeshAttributes.Tangent | ShaderWriterBase.MeshAttributes.Bitangent | ShaderWriterBase.MeshAttributes.NormalMapCoord;
		return result;
	}
	/// <summary>
	/// Adds the NormalMap uniform only when bit 1 is set. DiffuseTexture is requested either way.
	/// </summary>
	private static ShaderWriterBase.MeshUniforms GetUniforms(ShaderWriterBase.ShaderWriterArgs flags)
	{
		ShaderWriterBase.MeshUniforms result;
		result = (flags & (ShaderWriterBase.ShaderWriterArgs)1) == (ShaderWriterBase.ShaderWriterArgs)0 ? ShaderWriterBase.MeshUniforms.DiffuseTexture : ShaderWriterBase.MeshUniforms.DiffuseTexture | ShaderWriterBase.MeshUniforms.NormalMap;
		return result;
	}
}
/// <summary>
/// Exposes HostContext and Target through explicit py interface members, so they are reached only
/// through that interface.
/// </summary>
internal abstract class BoundObjectBase : apm, py, IIndexedSource, IPaintSource
{
	public dpc HostContext;
	public d Target;
	protected BoundObjectBase()
	{
	}
	dpc py.izs()
	{
		dpc result;
		result = this.HostContext;
		return result;
	}
	/// <summary>
	/// Casts Target to IFontMetrics. A Target that does not implement it throws
	/// InvalidCastException, and a null Target yields null.
	/// </summary>
	IFontMetrics py.izt()
	{
		IFontMetrics result;
		result = (IFontMetrics)this.Target;
		return result;
	}
}
/// <summary>
/// Two booleans packed into one byte. ToByte and SetValue expose the raw byte for storage.
/// </summary>
internal struct PlaybackOptions
{
	[global::System.Flags]
	private enum PlaybackFlags : byte
	{
		Play = 1,
		HasSceneBias = 2
	}
	private PlaybackOptions.PlaybackFlags flags;
	/// <summary>
	/// Sets the bit with OR, or clears it by ANDing with its complement. Other bits are kept either
	/// way.
	/// </summary>
	private void SetFlag(PlaybackOptions.PlaybackFlags f, bool value)
	{
		if (value)
		{
			this.flags |= f;
			return;
		}
		this.flags = (PlaybackOptions.PlaybackFlags)((byte)((byte)this.flags & (byte)(~(byte)f)));
	}
	/// <summary>
	/// A [Flags] enum prints combined names, so value 3 shows as "Play, HasSceneBias". Undefined
	/// bits make it print the number instead.
	/// </summary>
	public override string ToString()
	{
		string result;
		result = this.flags.ToString();
		return result;
	}
	public byte ToByte()
	{
		byte result;
		result = (byte)this.flags;
		return result;
	}
	/// <summary>
	/// Stores the byte unchecked, so bits other than 1 and 2 survive and come back through ToByte.
	/// </summary>
	public void SetValue(byte value)
	{
		this.flags = (PlaybackOptions.PlaybackFlags)value;
	}
	public bool IsPlaying()
	{
		bool result;
		result = (this.flags & PlaybackOptions.PlaybackFlags.Play) != (PlaybackOptions.PlaybackFlags)0;
		return result;
	}
	public void SetPlaying(bool value)
	{
		this.SetFlag(PlaybackOptions.PlaybackFlags.Play, value);
	}
	public bool IsSceneBiasEnabled()
	{
		bool result;
		result = (this.flags & PlaybackOptions.PlaybackFlags.HasSceneBias) != (PlaybackOptions.PlaybackFlags)0;
		return result;
	}
	public void SetSceneBiasEnabled(bool value)
	{
		this.SetFlag(PlaybackOptions.PlaybackFlags.HasSceneBias, value);
	}
}
/// <summary>
/// Every overload weights by a ushort: 0 returns lhs, 65535 returns rhs, and values in between
/// blend linearly.
/// </summary>
internal static class Interpolator
{
	/// <summary>
	/// Alpha 32768 between 0 and 255 gives about 127.502, which Convert.ToByte rounds to 128. The
	/// result lies between two byte inputs, so it never overflows.
	/// </summary>
	public static byte Lerp(ushort alpha, byte lhs, byte rhs)
	{
		byte result;
		result = global::System.Convert.ToByte(Interpolator.Lerp(alpha, (double)lhs, (double)rhs));
		return result;
	}
	/// <summary>
	/// (65535 - alpha) is computed in int, so it cannot wrap. Alpha 16384 from 10.0 to 20.0 gives
	/// about 12.5.
	/// </summary>
	public static double Lerp(ushort alpha, double lhs, double rhs)
	{
		double result;
		result = (lhs * (65535 - alpha) + rhs * alpha) / 65535.0;
		return result;
	}
	public static OffsetPoint Lerp(ushort alpha, Point2 lhs, Point2 rhs)
	{
		OffsetPoint result;
		result = new OffsetPoint(Interpolator.Lerp(alpha, (double)lhs.X, (double)rhs.X), Interpolator.Lerp(alpha, (double)lhs.Y, (double)rhs.Y));
		return result;
	}
	public static OffsetPoint Lerp(ushort alpha, OffsetPoint lhs, OffsetPoint rhs)
	{
		OffsetPoint result;
		result = new OffsetPoint(Interpolator.Lerp(alpha, lhs.aixt, rhs.aixt), Interpolator.Lerp(alpha, lhs.Y, rhs.Y));
		return result;
	}
	public static Point2D Lerp(ushort alpha, IntPair lhs, IntPair rhs)
	{
		Point2D result;
		result = new Point2D(Interpolator.Lerp(alpha, (double)lhs.First, (double)rhs.First), Interpolator.Lerp(alpha, (double)lhs.Second, (double)rhs.Second));
		return result;
	}
	public static Point2D Lerp(ushort alpha, Point2D lhs, Point2D rhs)
	{
		Point2D result;
		result = new Point2D(Interpolator.Lerp(alpha, lhs.X, rhs.X), Interpolator.Lerp(alpha, lhs.aduk, rhs.aduk));
		return result;
	}
	public static RectValue Lerp(ushort alpha, IntRect lhs, IntRect rhs)
	{
		RectValue result;
		result = new RectValue(Interpolator.Lerp(alpha, (double)lhs.X, (double)rhs.X), Interpolator.Lerp(alpha, (double)lhs.Y, (double)rhs.Y), Interpolator.Lerp(alpha, (double)lhs.Width, (double)rhs.Width), Interpolator.Lerp(alpha, (double)lhs.Height, (double)rhs.Height));
		return result;
	}
	public static ArgbColor Lerp(ushort alpha, ArgbColor lhs, ArgbColor rhs)
	{
		ArgbColor result;
		result = ArgbColor.ecw(Interpolator.Lerp(alpha, lhs.ecq, rhs.ecq), Interpolator.Lerp(alpha, lhs.ecr, rhs.ecr), Interpolator.Lerp(alpha, lhs.ecs, rhs.ecs), Interpolator.Lerp(alpha, lhs.ect, rhs.ect));
		return result;
	}
	/// <summary>
	/// Blends six values read from lhs and rhs, four through aehk() and two by casting to double,
	/// into a new AffineMatrix.
	/// </summary>
	public static AffineMatrix Lerp(ushort alpha, ref d lhs, ref d rhs)
	{
		AffineMatrix result;
		result = new AffineMatrix(Interpolator.Lerp(alpha, lhs.dum.aehk(), rhs.dum.aehk()), Interpolator.Lerp(alpha, lhs.duo.aehk(), rhs.duo.aehk()), Interpolator.Lerp(alpha, lhs.dup.aehk(), rhs.dup.aehk()), Interpolator.Lerp(alpha, lhs.dun.aehk(), rhs.dun.aehk()), Interpolator.Lerp(alpha, (double)lhs.duq, (double)rhs.duq), Interpolator.Lerp(alpha, (double)lhs.dur, (double)rhs.dur));
		return result;
	}
}
/// <summary>
/// Operator whose evaluation turns a numeric argument into a one-character string.
/// </summary>
internal sealed class AsciiCharConverter : OperatorBase
{
	public AsciiCharConverter()
	{
	}
	public override string ToString()
	{
		string result;
		result = StringTable.anny(1402985566);
		return result;
	}
	[global::System.Runtime.CompilerServices.SpecialName]
	public override OperatorKind GetConversionKind()
	{
		OperatorKind result;
		result = OperatorKind.AsciiToChar;
		return result;
	}
	public override Expression Evaluate(ParseContext c)
	{
		Expression result;
		result = AsciiCharConverter.EvaluateArgument(c);
		return result;
	}
	/// <summary>
	/// When c.jzj returns an expression, that expression is passed to c.jzd instead of being
	/// converted. Otherwise the number goes through ParseContext.jwj, is cast to char, and is
	/// returned as a one-character string through c.jyx.
	/// </summary>
	public static Expression EvaluateArgument(ParseContext c)
	{
		double doubleValue;
		Expression value;
		value = c.jzj(out doubleValue);
		if (value != null)
		{
			return c.jzd(value);
		}
		return c.jyx(((char)ParseContext.jwj(doubleValue)).ToString());
	}
}
internal sealed class StringKindProvider : yk
{
	public StringKindProvider()
	{
	}
	[global::System.Runtime.CompilerServices.SpecialName]
	public override c GetKind()
	{
		return (c)2;
	}
}
/// <summary>
/// Packs two booleans in bits 1 and 2 and a request method in the top two bits (64 and 128) of one
/// byte.
/// </summary>
internal struct LoadOptions
{
	[global::System.Flags]
	private enum LoadFlags : byte
	{
		LoadVariables = 1,
		LoadTarget = 2,
		/// <summary>
		/// The zero member makes ToString print "NoMethod" for an all-clear byte.
		/// </summary>
		NoMethod = 0,
		GetMethod = 64,
		PostMethod = 128,
		RequestMethodMask = 192
	}
	private LoadOptions.LoadFlags flags;
	private void SetFlag(LoadOptions.LoadFlags f, bool value)
	{
		if (value)
		{
			this.flags |= f;
			return;
		}
		this.flags = (LoadOptions.LoadFlags)((byte)((byte)this.flags & (byte)(~(byte)f)));
	}
	public override string ToString()
	{
		string result;
		result = this.flags.ToString();
		return result;
	}
	public byte GetByte()
	{
		byte result;
		result = (byte)this.flags;
		return result;
	}
	public void SetByte(byte value)
	{
		this.flags = (LoadOptions.LoadFlags)value;
	}
	public bool IsLoadVariables()
	{
		bool result;
		result = (this.flags & LoadOptions.LoadFlags.LoadVariables) != (LoadOptions.LoadFlags)0;
		return result;
	}
	public void SetLoadVariables(bool value)
	{
		this.SetFlag(LoadOptions.LoadFlags.LoadVariables, value);
	}
	public bool IsLoadTarget()
	{
		bool result;
		result = (this.flags & LoadOptions.LoadFlags.LoadTarget) != (LoadOptions.LoadFlags)0;
		return result;
	}
	public void SetLoadTarget(bool value)
	{
		this.SetFlag(LoadOptions.LoadFlags.LoadTarget, value);
	}
	/// <summary>
	/// Only the values 64 and 128 map to methods 1 and 2. No method bits, or both bits set (192),
	/// give method 0.
	/// </summary>
	public cyd GetRequestMethod()
	{
		cyd result;
		switch (this.flags & LoadOptions.LoadFlags.RequestMethodMask)
		{
		case LoadOptions.LoadFlags.GetMethod:
			result = (cyd)1;
			return result;
		case LoadOptions.LoadFlags.PostMethod:
			result = (cyd)2;
			return result;
		}
		result = (cyd)0;
		return result;
	}
	/// <summary>
	/// Unknown method values return without touching the flags.
	/// </summary>
	public void SetRequestMethod(cyd value)
	{
		LoadOptions.LoadFlags method;
		switch (value)
		{
		case (cyd)0:
			method = LoadOptions.LoadFlags.NoMethod;
			break;
		case (cyd)1:
			method = LoadOptions.LoadFlags.GetMethod;
			break;
		case (cyd)2:
			method = LoadOptions.LoadFlags.PostMethod;
			break;
		default:
			return;
		}
		// Clears both method bits before OR-ing in the new ones, keeping the low flags. Flags 0x41
		// set to method 2 becomes 0x81.
		this.flags = (this.flags & ~LoadOptions.LoadFlags.RequestMethodMask) | method;
	}
}
/// <summary>
/// Callbacks a document walk calls on a subclass, all abstract so each subclass must implement
/// every one. VisitElement is the only callback that returns a result.
/// </summary>
internal abstract class DocumentVisitor
{
	public abstract bool VisitElement(global::WebAlvetor.IG.Elements.Element element);
	public abstract void VisitText(string text);
	public abstract void VisitIndex(int index);
	public abstract void EndElement(global::WebAlvetor.IG.Elements.Element element);
	public abstract void VisitNode(ImageReferenceAtom node);
	public abstract void VisitProcessingInstruction(string name, dlp data);
	public abstract void VisitComment(string comment);
	public abstract void VisitCData(string s);
	public abstract void EndText();
	public abstract void EndDocument();
	public abstract void VisitAttribute(string src, string mime, global::WebAlvetor.IG.Atoms.Atom group);
	public abstract void VisitRange(int start, int end);
	public abstract void OnError(global::WebAlvetor.IG.Elements.Element element, global::System.Exception exception);
	public abstract void Finish();
	public DocumentVisitor()
	{
	}
}
