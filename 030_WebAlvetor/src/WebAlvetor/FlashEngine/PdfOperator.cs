/*
 * Holds one content-stream operator token, which ToString writes out verbatim.
 */
namespace WebAlvetor.FlashEngine {
	internal sealed class PdfOperator : PdfContent {
		private string _op;

		internal PdfOperator(string op) {
			_op = op;
		}

		public override string ToString() {
			return _op;
		}
	}
}
