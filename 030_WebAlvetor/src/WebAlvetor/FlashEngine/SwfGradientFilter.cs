/*
 * Base for border filters whose colours come from gradient records.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal abstract class SwfGradientFilter : SwfBorderFilter {
		public SwfGradientRecord[] Records;
	}
}
