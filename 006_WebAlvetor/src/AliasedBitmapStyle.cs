/*
 * A ReferenceHolder whose one addition is reporting the aliased-bitmap paint kind.
 */
using System.Runtime.CompilerServices;

internal sealed class AliasedBitmapStyle : ReferenceHolder {
	[SpecialName]
	public override PaintKind GetPaintKind() {
		return PaintKind.AliasedBitmap;
	}
}
