/*
 * Gradient filter that reports its filter type as gradient glow.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfGradientGlowFilter : SwfGradientFilter {
		public override SwfFilterType FilterType { get { return SwfFilterType.GradientGlow; } }
	}
}
