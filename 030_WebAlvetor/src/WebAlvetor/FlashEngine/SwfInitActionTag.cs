/*
 * Abstract tag type that adds nothing to the do-action tag base.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine {
	internal abstract class SwfInitActionTag : SwfDoActionBaseTag { }
}
