/*
 * Pairs a SwfObject with a mask object, both fixed at construction, and carries two public fields
 * for mask transparency data that the constructor leaves unset.
 */
namespace WebAlvetor.FlashEngine {
	using System;
	
	internal sealed class Pattern {
		private SwfObject _obj;
		private SwfObject _mask;
		public PdfTransparencyGroup MaskTransparencyGroup;
		public SwfObject MaskExtGState;
		public Pattern(SwfObject obj, SwfObject mask) {
			_obj = obj;
			_mask = mask;
		}
		public SwfObject Object {
			get {
				return _obj;
			}
		}
		public SwfObject Mask {
			get {
				return _mask;
			}
		}
	}
}
