/*
 * Scans a CFF Type 2 charstring for an endchar carrying at least four operands and records its
 * last two. Parse takes tokens from ReadToken and stacks operands until an operator clears them.
 * It counts stem hints so that the mask bytes after hintmask and cntrmask are skipped rather than
 * read as tokens. Without such an endchar, hasResult, firstValue and secondValue stay as they
 * were.
 */
using System.Collections.Generic;
using System.IO;

internal sealed partial class CharStringReader
{
	public bool hasResult;
	public int firstValue;
	public int secondValue;
	public CharStringReader ()
	{
	}
	public void Parse (Stream stream)
	{
		CharStringToken token;
		Stack<CharStringToken> stack;
		int horizontalHints = 0;
		int verticalHints = 0;
		stack = new Stack<CharStringToken> ();
		while (true) {
			token = ReadToken (stream);
			if (token == null)
				break;
			if (token.Kind == TokenKind.Operator) {
				// Each operand pair on the stack counts as one declared hint.
				if (token.GetOperator () == OperatorCode.HStem || token.GetOperator () == OperatorCode.HStemAlt)
					horizontalHints = stack.Count / 2;
				if (token.GetOperator () == OperatorCode.VStem || token.GetOperator () == OperatorCode.VStemAlt)
					verticalHints = stack.Count / 2;
				if (token.GetOperator () == OperatorCode.HintMask || token.GetOperator () == OperatorCode.CntrMask) {
					// Operand pairs left before the mask declare implicit vertical stems.
					verticalHints += stack.Count / 2;
					// One mask bit per stem, rounded up to whole bytes: 9 stems give (9 + 7) / 8 =
					// 2 bytes.
					int maskBytes = (horizontalHints + verticalHints + 7) / 8;
					for (int i = 0; i < maskBytes; i++)
						stream.ReadByte ();
				}
				if (token.GetOperator () == OperatorCode.EndChar) {
					if (stack.Count < 4)
						break;
					// The stack pops in reverse, so firstValue is the last operand pushed and
					// secondValue the one before it.
					firstValue = stack.Pop ().Value;
					secondValue = stack.Pop ().Value;
					hasResult = true;
					return;
				}
				stack.Clear ();
			}
			stack.Push (token);
		}
	}
	private static CharStringToken ReadToken (Stream stream)
	{
		int b0 = stream.ReadByte ();
		if (b0 < 0)
			return null;
		CharStringToken token = new CharStringToken ();
		if (b0 >= 0 && b0 <= 11)
			return token.SetOperator (b0);
		int b1, b2, b3, b4;
		if (b0 == 12) {
			int escaped = b0 == 12 ? stream.ReadByte () : 0;
			return token.SetOperator (escaped << 8 | b0);
		}
		if (b0 >= 13 && b0 <= 27)
			return token.SetOperator (b0);
		if (b0 >= 29 && b0 <= 31)
			return token.SetOperator (b0);
		// One-byte numbers: 32 gives -107, 139 gives 0, 246 gives 107.
		if (b0 >= 32 && b0 <= 246)
			return token.SetNumber (b0 - 139);
		b1 = stream.ReadByte ();
		if (b0 >= 247 && b0 <= 250) {
			token.SetNumber ((b0 - 247) * 256 + b1 + 108);
			return token;
		}
		if (b0 >= 251 && b0 <= 254) {
			token.SetNumber (-(b0 - 251) * 256 - b1 - 108);
			return token;
		}
		b2 = stream.ReadByte ();
		if (b0 == 28) {
			// The sbyte cast sign-extends the high byte: b1 = 0xFF, b2 = 0x38 gives -200.
			token.SetNumber ((sbyte)b1 << 8 | b2);
			return token;
		}
		b3 = stream.ReadByte ();
		b4 = stream.ReadByte ();
		if (b0 == 255) {
			token.SetNumber ((sbyte)b1 << 24 | b2 << 16 | b3 << 8 | b4);
			return token;
		}
		return token;
	}
	internal sealed class CharStringToken
	{
		public int Value;
		public TokenKind Kind;
		public CharStringToken ()
		{
		}
		public CharStringToken SetNumber (int value)
		{
			Value = value;
			Kind = TokenKind.Number;
			return this;
		}
		public CharStringToken SetOperator (int value)
		{
			Value = value;
			Kind = TokenKind.Operator;
			return this;
		}
		public OperatorCode GetOperator ()
		{
			return (OperatorCode)Value;
		}
	}
}
