/*
 * Holds raw bytes for a node and renders them as rows of formatted byte values, both for ToString
 * and, after the node's kind, as the string value that Accept hands to the evaluator.
 */
using System.Text;

internal sealed class ByteArrayValue : UnknownNode {

	public byte[] Bytes;

	public ByteArrayValue(OperatorKind a) : base(a) {}

	public override string ToString() { StringBuilder res = new StringBuilder(ManifestStrings.ResolveString(-42062496)); AppendBytes(res); return res.ToString(); }
	public override Expression2 Accept(Evaluator2 a) { var res = new StringBuilder(ManifestStrings.ResolveString(-42063436)); res.AppendLine(Kind().ToString()).Append(ManifestStrings.ResolveString(-42062474)); AppendBytes(res); return a.CreateRootValue(false, res.ToString()); }

	private void AppendBytes(StringBuilder sb) {
		if(Bytes.Length == 0) {
			sb.Append(ManifestStrings.ResolveString(-42062523));
		} else {
			// Prints at most four rows of 16 bytes and indents later rows by 12 spaces; e.g. 20
			// bytes give one full row, then bytes 16 to 19 and a '.' once index 20 reaches the
			// length.
			for(var i = 0; i < 4; i++) {
				sb.Append(Bytes[i * 0x10].ToString(ManifestStrings.ResolveString(-42062511)));
				for(var j = 1; j < 16; j++) {
					if(0x10 * i + j >= Bytes.Length) { sb.Append('.'); return; }
					sb.Append(' ').Append(Bytes[i * 0x10 + j].ToString(ManifestStrings.ResolveString(-42062511)));
				}
				if(0x10 * (i + 1) >= Bytes.Length) { sb.Append('.'); return; }
				else sb.AppendLine().Append(' ', 0xC);
			}
			sb.Append(Bytes.Length >= 0x40 ? ManifestStrings.ResolveString(-42062418) : ManifestStrings.ResolveString(-42046708));
		}
	}

}
