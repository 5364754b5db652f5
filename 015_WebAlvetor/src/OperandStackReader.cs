/*
 * Scans a Type 2 charstring for the four-operand endchar form. ReadCharString pulls tokens from
 * ReadToken and keeps a stack that is cleared at each operator. It counts stem hints so that it
 * can skip hintmask and cntrmask data bytes, and on a qualifying endchar it stores the top two
 * values and sets HasResult. HasResult stays false when the stream ends first or when an endchar
 * has fewer than four stack entries.
 */
using System.Collections.Generic;
using System.IO;

internal sealed partial class OperandStackReader {
    public bool HasResult;
    public int FirstOperand;
    public int SecondOperand;
    public void ReadCharString(Stream stream) {
        Token token = null;
        int horizontalStems = 0;
        int verticalStems = 0;
        Stack<Token> operands = new Stack<Token>();
        while (true) {
            token = ReadToken(stream);
            if (token == null)
                break;
            if (token.Kind == bxz.Operator) {
                if (token.GetOperator() == bya.hstem || token.GetOperator() == bya.hstemhm)
                    horizontalStems = operands.Count / 2;
                if (token.GetOperator() == bya.vstem || token.GetOperator() == bya.vstemhm)
                    verticalStems = operands.Count / 2;
                if (token.GetOperator() == bya.hintmask || token.GetOperator() == bya.cntrmask) {
                    // Mask data uses one bit per stem, rounded up to whole bytes: 3 horizontal
                    // plus 6 vertical stems give (9+7)/8 = 2 bytes skipped.
                    for (int maskBytes = (horizontalStems + verticalStems + 8 - 1) / 8, index = 0; index < maskBytes; index++)
                        stream.ReadByte();
                }
                if (token.GetOperator() == bya.endchar) {
                    if (operands.Count < 4)
                        break;
                    // The two character codes are pushed last, so FirstOperand takes the topmost
                    // value and SecondOperand the one beneath it.
                    FirstOperand = operands.Pop().Value;
                    SecondOperand = operands.Pop().Value;
                    HasResult = true;
                    return;
                }
                operands.Clear();
            }
            // Operators are pushed too, after the clear, so each later stem count and the endchar
            // check include that one token.
            operands.Push(token);
        }
    }
    private static Token ReadToken(Stream stream) {
        int first = stream.ReadByte();
        if (first < 0)
            return null;
        Token token = new Token();
        if (first >= 0 && first <= 11)
            return token.SetOperator(first);
        if (first == 12) {
            // Escaped operators combine both bytes: 12 followed by 3 gives 3 << 8 | 12 = 780.
            int second = first == 12 ? stream.ReadByte() : 0;
            return token.SetOperator(second << 8 | first);
        }
        if (first >= 13 && first <= 27)
            return token.SetOperator(first);
        if (first >= 29 && first <= 31)
            return token.SetOperator(first);
        // One-byte numbers span -107 to 107: 32 gives -107 and 246 gives 107.
        if (first >= 32 && first <= 246)
            return token.SetNumber(first - 139);
        int byte1 = stream.ReadByte();
        if (first >= 247 && first <= 250) {
            // Two-byte positives span 108 to 1131: 247,0 gives 108 and 250,255 gives 1131.
            token.SetNumber((first - 247) * 256 + byte1 + 108);
            return token;
        }
        if (first >= 251 && first <= 254) {
            // The negative mirror, so 251,0 gives -108 and 254,255 gives -1131.
            token.SetNumber((int)(-(first - 251) * 256L - byte1 - 108));
            return token;
        }
        int byte2 = stream.ReadByte();
        if (first == 28) {
            // A signed 16-bit big-endian value, so 0xFF,0x38 gives -200.
            token.SetNumber((sbyte)byte1 << 8 | byte2);
            return token;
        }
        int byte3 = stream.ReadByte();
        int byte4 = stream.ReadByte();
        if (first == 255) {
            // Four bytes packed big-endian into one 32-bit value, stored as the raw integer.
            token.SetNumber((sbyte)byte1 << 24 | byte2 << 16 | byte3 << 8 | byte4);
            return token;
        }
        return token;
    }
    /// <summary>
    /// Value holds either a number or an operator code, and Kind says which; both setters return
    /// the token itself.
    /// </summary>
    internal sealed class Token {
        public int Value;
        public bxz Kind;
        public Token SetNumber(int value) {
            this.Value = value;
            this.Kind = bxz.Operand;
            return this;
        }
        public Token SetOperator(int value) {
            this.Value = value;
            this.Kind = bxz.Operator;
            return this;
        }
        public bya GetOperator() {
            return (bya)this.Value;
        }
    }
}
