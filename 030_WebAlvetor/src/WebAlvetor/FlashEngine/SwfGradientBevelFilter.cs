/*
 * Gradient filter that reports its filter type as gradient bevel.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal sealed class SwfGradientBevelFilter : SwfGradientFilter {
		public override SwfFilterType FilterType { get { return SwfFilterType.GradientBevel; } }
	}
}
