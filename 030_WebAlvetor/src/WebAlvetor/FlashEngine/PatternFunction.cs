/*
 * Holds a function object and its mask object, both fixed at construction and exposed read-only.
 */
namespace WebAlvetor.FlashEngine {
	internal sealed class PatternFunction {
		private SwfObject _func;
		private SwfObject _mask;
		public PatternFunction(SwfObject func, SwfObject mask) {
			_func = func;
			_mask = mask;
		}
		public SwfObject Function {
			get {
				return _func;
			}
		}
		public SwfObject Mask {
			get {
				return _mask;
			}
		}
	}
}
