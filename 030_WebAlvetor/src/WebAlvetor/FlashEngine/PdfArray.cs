/*
 * PDF array value that converts its items to an ArrayAtom in list order and formats itself as PDF
 * text, wrapping lines according to the item types.
 */
namespace WebAlvetor.FlashEngine {
	using System;
	using System.Collections.Generic;
	using System.Text;
	
	internal sealed class PdfArray : PdfData {
		private List<PdfData> _list;
		public PdfArray(List<PdfData> list) {
			_list = list;
		}
		public override Atom ToAtom() {
			ArrayAtom v = new ArrayAtom();
			for (int i = 0; i < _list.Count; i++) {
				v.AddAtom(_list[i].ToAtom());
			}
			return v;
		}
		/// <summary>
		/// Items per line: 10 when every item is a number that is whole after rounding to 6 places,
		/// 5 when any number has a fraction, 4 when any reference appears, and 1 as soon as any
		/// other kind appears. Twelve whole numbers print ten on the first line, then CRLF and two
		/// spaces before the eleventh; an empty list prints "[ ]".
		/// </summary>
		public override string ToString() {
			int lineBreak = 10;
			for (int i = 0; i < _list.Count; i++) {
				PdfData data = _list[i];
				if (data is PdfNumber) {
					if (lineBreak > 5) {
						double n = Math.Round(((PdfNumber)data).Value, 6);
						if (n != Math.Truncate(n)) {
							lineBreak = 5;
						}
					}
				}
				else if (data is PdfReference) {
					if (lineBreak > 4) {
						lineBreak = 4;
					}
				}
				else {
					lineBreak = 1;
					break;
				}
			}
			StringBuilder v = new StringBuilder();
			v.Append('[');
			int br = 0;
			for (int i = 0; i < _list.Count; i++) {
				if (br < lineBreak) {
					br++;
					v.Append(' ');
				}
				else {
					br = 1;
					v.Append("\r\n  ");
				}
				v.Append(_list[i].ToString());
			}
			v.Append(" ]");
			return v.ToString();
		}
	}
}
