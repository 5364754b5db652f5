/*
 * Holds five mutable axis settings (a nullable scale identity, a minimum, a maximum, a blend mode
 * and an alignment kind) behind getter and setter pairs that store values with no range or order
 * check.
 */
using System.Security;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;

#nullable enable

internal sealed class AxisOptions {	
	private IdentityBase? scale;
	private double minimum;
	private double maximum;
	private BlendMode mode;
	private AlignmentKind kind;
	
	/// <summary>
	/// The color overload wraps the color in a BoundKey and chains to the second constructor. Both
	/// start with maximum 10, so a minimum of 12 leaves minimum above maximum until SetMaximum is
	/// called.
	/// </summary>
	public AxisOptions(Color32 color, double minimum) : this(new BoundKey(color), minimum) { }public AxisOptions(IdentityBase? scale, double minimum) {
		this.scale = scale;
		this.minimum = minimum;
		maximum = 10;
		mode = default;
		kind = default;
	}
	
	public IdentityBase? GetScale() {
		return scale;
	}
	
	public void SetScale(IdentityBase? value) {
		scale = value;
	}
	
	public double GetMinimum() {
		return minimum;
	}
	
	public void SetMinimum(double value) {
		minimum = value;
	}
	
	public double GetMaximum() {
		return maximum;
	}
	
	public void SetMaximum(double value) {
		maximum = value;
	}
	
	public BlendMode GetMode() {
		return mode;
	}
	
	public void SetMode(BlendMode value) {
		mode = value;
	}
	
	public AlignmentKind GetKind() {
		return kind;
	}
	
	public void SetKind(AlignmentKind value) {
		kind = value;
	}
}
