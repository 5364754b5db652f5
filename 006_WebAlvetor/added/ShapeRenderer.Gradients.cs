using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

internal sealed partial class ShapeRenderer
{
	private static class GradientNames
	{
		internal const string ColorSpace = "[name ColorSpace]";
		internal const string DeviceGray = "[name DeviceGray]";
		internal const string Function = "[name Function]";
		internal const string Extend = "[name Extend]";
		internal const string FunctionType = "[name FunctionType]";
		internal const string Domain = "[name Domain]";
		internal const string C0 = "[name C0]";
		internal const string C1 = "[name C1]";
		internal const string N = "[name N]";
		internal const string Functions = "[name Functions]";
		internal const string Bounds = "[name Bounds]";
		internal const string Encode = "[name Encode]";
	}

	private void CreateGradientFunctions(IList<PositionedValue> stops, ISystemSnapshot colorTransform, bool found, AssemblyEmitContext.MethodKey key, out IdentityBase solid, out DictAtom colorShading, out DictAtom alphaShading) {
		solid = null;
		colorShading = null;
		alphaShading = null;
		if (stops == null || stops.Count <= 0) {
			return;
		}
		if (stops.Count == 1) {
			solid = new BoundKey(ApplyTransform(colorTransform, stops[0].Color));
			return;
		}
		PositionedValue first = stops[0];
		PositionedValue last = stops[stops.Count - 1];
		if (first.Position == last.Position) {
			Color32 a = first.Color, b = last.Color;
			solid = new BoundKey(ApplyTransform(colorTransform, Color32.FromBytes((byte)((a.R + b.R) / 2), (byte)((a.G + b.G) / 2), (byte)((a.B + b.B) / 2), (byte)((a.A + b.A) / 2))));
			return;
		}
		List<double> positions = new List<double>();
		List<Color32> colors = new List<Color32>();
		bool translucent = false;
		foreach (PositionedValue stop in stops) {
			double position = stop.Position / 255d;
			// Stops at or before the previous position are merged into it; the later colour wins.
			if (positions.Count > 0 && position <= positions[positions.Count - 1]) {
				position = positions[positions.Count - 1];
				positions.RemoveAt(positions.Count - 1);
				colors.RemoveAt(colors.Count - 1);
			}
			Color32 color = ApplyTransform(colorTransform, stop.Color);
			if (color.A < 255) {
				translucent = true;
			}
			positions.Add(position);
			colors.Add(color);
		}
		colorShading = CreateShading(ManifestStrings.ResolveString(-42065539), CreateStitching(positions, colors, false));
		if (translucent) {
			alphaShading = CreateShading(GradientNames.DeviceGray, CreateStitching(positions, colors, true));
		}
	}

	private static DictAtom CreateShading(string colorSpace, DictAtom function) {
		DictAtom shading = new DictAtom();
		shading[GradientNames.ColorSpace] = new NameAtom(colorSpace);
		shading[GradientNames.Function] = function;
		ArrayAtom extend = new ArrayAtom();
		extend.Append(new BooleanAtom(true));
		extend.Append(new BooleanAtom(true));
		shading[GradientNames.Extend] = extend;
		return shading;
	}

	private static ArrayAtom CreateComponents(Color32 color, bool alpha) {
		ArrayAtom values = new ArrayAtom();
		if (alpha) {
			values.Append(color.A / 255d);
		}
		else {
			values.Append(color.R / 255d);
			values.Append(color.G / 255d);
			values.Append(color.B / 255d);
		}
		return values;
	}

	private static ArrayAtom CreateUnitRange() {
		ArrayAtom range = new ArrayAtom();
		range.Append(0);
		range.Append(1);
		return range;
	}

	// Type 2 (exponential, N = 1): a straight blend from one colour to the next over the domain [0 1].
	private static DictAtom CreateBlend(Color32 from, Color32 to, bool alpha) {
		DictAtom function = new DictAtom();
		function[GradientNames.FunctionType, int.MaxValue] = 2;
		function[GradientNames.Domain] = CreateUnitRange();
		function[GradientNames.C0] = CreateComponents(from, alpha);
		function[GradientNames.C1] = CreateComponents(to, alpha);
		function[GradientNames.N, int.MaxValue] = 1;
		return function;
	}

	// Type 3 (stitching) over [0 1]: one blend per pair of neighbouring stops, a flat segment before the first and
	// after the last stop when they lie inside the range; each sub-function's domain is mapped onto [0 1] (Encode).
	private static DictAtom CreateStitching(List<double> positions, List<Color32> colors, bool alpha) {
		List<double> bounds = new List<double>();
		ArrayAtom functions = new ArrayAtom();
		if (positions[0] > 0d) {
			functions.Append(CreateBlend(colors[0], colors[0], alpha));
			bounds.Add(positions[0]);
		}
		for (int i = 1; i < positions.Count; i++) {
			functions.Append(CreateBlend(colors[i - 1], colors[i], alpha));
			if (i < positions.Count - 1) {
				bounds.Add(positions[i]);
			}
		}
		if (positions[positions.Count - 1] < 1d) {
			bounds.Add(positions[positions.Count - 1]);
			functions.Append(CreateBlend(colors[colors.Count - 1], colors[colors.Count - 1], alpha));
		}
		DictAtom function = new DictAtom();
		function[GradientNames.FunctionType, int.MaxValue] = 3;
		function[GradientNames.Domain] = CreateUnitRange();
		function[GradientNames.Functions] = functions;
		ArrayAtom boundsArray = new ArrayAtom();
		foreach (double bound in bounds) {
			boundsArray.Append(bound);
		}
		function[GradientNames.Bounds] = boundsArray;
		ArrayAtom encode = new ArrayAtom();
		for (int i = 0; i <= bounds.Count; i++) {
			encode.Append(0);
			encode.Append(1);
		}
		function[GradientNames.Encode] = encode;
		return function;
	}
}
