/*
 * Builds an affine matrix that maps a view-box rectangle onto a viewport rectangle, using one of
 * ten fit modes chosen by text. The first mode scales each axis on its own. The others use the
 * smaller scale for both axes and then shift the box to the start, middle or end of each axis. The
 * default is the mode that centers on both axes.
 */
using System;
internal sealed class ViewBoxTransformer {
	public ViewBoxTransformer() {}
	protected static readonly string[] FitModes=new string[] { ManifestStrings.ResolveString(-42044248),ManifestStrings.ResolveString(-42218695),ManifestStrings.ResolveString(-42218744),ManifestStrings.ResolveString(-42218725),ManifestStrings.ResolveString(-42218646),ManifestStrings.ResolveString(-42218651),ManifestStrings.ResolveString(-42218636),ManifestStrings.ResolveString(-42218706),ManifestStrings.ResolveString(-42218681),ManifestStrings.ResolveString(-42218666) };
	private string fitMode=ManifestStrings.ResolveString(-42218706);
	/// <summary>
	/// The first listed mode found as a substring of value wins. If nothing matches, the current
	/// mode is kept.
	/// </summary>
	public void SelectFitMode(string value) {
		for (int i=0;i<FitModes.Length;++i)
			if (value.IndexOf(FitModes[i],StringComparison.Ordinal)>=0) { fitMode=FitModes[i]; break; }
	}
	public AffineMatrix3 ComputeTransform(XRect2 viewport,XRect2 viewBox) {
		AffineMatrix3 result=null;
		double scaleX=viewport.Width/viewBox.Width,scaleY=viewport.Height/viewBox.Height;
		if (fitMode==ManifestStrings.ResolveString(-42044248)) result=new AffineMatrix3(scaleX,0,0,scaleY,-viewBox.Left*scaleX,-viewBox.Bottom*scaleY);
		else {
		// Viewport 200x100 and view box 0,0,100,100 give scaleX 2 and scaleY 1, so scale is 1. The
		// both-centered mode then shifts x by (−100+200)/2=50 and y by 0.
		double scale=Math.Min(scaleX,scaleY);
		string mode=fitMode;
		if (mode==ManifestStrings.ResolveString(-42218695)) result=new AffineMatrix3(scale,0,0,scale,-viewBox.Left*scale,-viewBox.Bottom*scale);
		else if (mode==ManifestStrings.ResolveString(-42218744)) result=new AffineMatrix3(scale,0,0,scale,-viewBox.Left*scale+(-viewBox.Width*scale+viewport.Width)/2,-viewBox.Bottom*scale);
		else if (mode==ManifestStrings.ResolveString(-42218725)) result=new AffineMatrix3(scale,0,0,scale,-viewBox.Left*scale-viewBox.Width*scale+viewport.Width,-viewBox.Bottom*scale);
		else if (mode==ManifestStrings.ResolveString(-42218666)) result=new AffineMatrix3(scale,0,0,scale,-viewBox.Left*scale,-viewBox.Bottom*scale+(-viewBox.Height*scale+viewport.Height)/2);
		else if (mode==ManifestStrings.ResolveString(-42218706)) result=new AffineMatrix3(scale,0,0,scale,-viewBox.Left*scale+(-viewBox.Width*scale+viewport.Width)/2,-viewBox.Bottom*scale+(-viewBox.Height*scale+viewport.Height)/2);
		else if (mode==ManifestStrings.ResolveString(-42218651)) result=new AffineMatrix3(scale,0,0,scale,-viewBox.Left*scale-viewBox.Width*scale+viewport.Width,-viewBox.Bottom*scale+(-viewBox.Height*scale+viewport.Height)/2);
		else if (mode==ManifestStrings.ResolveString(-42218681)) result=new AffineMatrix3(scale,0,0,scale,-viewBox.Left*scale,-viewBox.Bottom*scale-viewBox.Height*scale+viewport.Height);
		else if (mode==ManifestStrings.ResolveString(-42218636)) result=new AffineMatrix3(scale,0,0,scale,-viewBox.Left*scale+(-viewBox.Width*scale+viewport.Width)/2,-viewBox.Bottom*scale-viewBox.Height*scale+viewport.Height);
		else if (mode==ManifestStrings.ResolveString(-42218646)) result=new AffineMatrix3(scale,0,0,scale,-viewBox.Left*scale-viewBox.Width*scale+viewport.Width,-viewBox.Bottom*scale-viewBox.Height*scale+viewport.Height);
		} return result??new AffineMatrix3(); }
}
