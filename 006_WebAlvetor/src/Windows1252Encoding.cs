/// <summary>
/// Single-byte text encoding driven by a 256-entry byte-to-char table built once in the static
/// constructor. Decoding indexes the table directly. Encoding writes chars up to the last identity
/// slot as their own value, looks up the rest in a reverse dictionary built from the same table,
/// and otherwise uses the EncoderFallback and finally byte 63. Each char yields one byte and each
/// byte one char, so every count method returns its input count.
/// </summary>
internal sealed class Windows1252Encoding : System.Text.Encoding {
    /// <summary>
    /// Indexed by byte value. All 256 slots are filled, so any byte decodes to some char.
    /// </summary>
    private static char[] charMap;
    /// <summary>
    /// Highest char in the leading run where charMap[i] == i; encoding writes any char up to it as
    /// its own byte value.
    /// </summary>
    private static char lastIdentityChar;
    /// <summary>
    /// Holds char-to-byte entries only for slots after the identity run.
    /// </summary>
    private static System.Collections.Generic.Dictionary<char, byte> reverseMap;
    static Windows1252Encoding() {
        charMap = new char[256];
        charMap[0] = '\0';
        charMap[1] = '\u0001';
        charMap[2] = '\u0002';
        charMap[3] = '\u0003';
        charMap[4] = '\u0004';
        charMap[5] = '\u0005';
        charMap[6] = '\u0006';
        charMap[7] = '\u0007';
        charMap[8] = '\u0008';
        charMap[9] = '\t';
        charMap[10] = '\n';
        charMap[11] = '\u000B';
        charMap[12] = '\u000C';
        charMap[13] = '\r';
        charMap[14] = '\u000E';
        charMap[15] = '\u000F';
        charMap[16] = '\u0010';
        charMap[17] = '\u0011';
        charMap[18] = '\u0012';
        charMap[19] = '\u0013';
        charMap[20] = '\u0014';
        charMap[21] = '\u0015';
        charMap[22] = '\u0016';
        charMap[23] = '\u0017';
        charMap[24] = '\u0018';
        charMap[25] = '\u0019';
        charMap[26] = '\u001A';
        charMap[27] = '\u001B';
        charMap[28] = '\u001C';
        charMap[29] = '\u001D';
        charMap[30] = '\u001E';
        charMap[31] = '\u001F';
        charMap[32] = ' ';
        charMap[33] = '!';
        charMap[34] = '"';
        charMap[35] = '#';
        charMap[36] = '$';
        charMap[37] = '%';
        charMap[38] = '&';
        charMap[39] = '\'';
        charMap[40] = '(';
        charMap[41] = ')';
        charMap[42] = '*';
        charMap[43] = '+';
        charMap[44] = ',';
        charMap[45] = '-';
        charMap[46] = '.';
        charMap[47] = '/';
        charMap[48] = '0';
        charMap[49] = '1';
        charMap[50] = '2';
        charMap[51] = '3';
        charMap[52] = '4';
        charMap[53] = '5';
        charMap[54] = '6';
        charMap[55] = '7';
        charMap[56] = '8';
        charMap[57] = '9';
        charMap[58] = ':';
        charMap[59] = ';';
        charMap[60] = '<';
        charMap[61] = '=';
        charMap[62] = '>';
        charMap[63] = '?';
        charMap[64] = '@';
        charMap[65] = 'A';
        charMap[66] = 'B';
        charMap[67] = 'C';
        charMap[68] = 'D';
        charMap[69] = 'E';
        charMap[70] = 'F';
        charMap[71] = 'G';
        charMap[72] = 'H';
        charMap[73] = 'I';
        charMap[74] = 'J';
        charMap[75] = 'K';
        charMap[76] = 'L';
        charMap[77] = 'M';
        charMap[78] = 'N';
        charMap[79] = 'O';
        charMap[80] = 'P';
        charMap[81] = 'Q';
        charMap[82] = 'R';
        charMap[83] = 'S';
        charMap[84] = 'T';
        charMap[85] = 'U';
        charMap[86] = 'V';
        charMap[87] = 'W';
        charMap[88] = 'X';
        charMap[89] = 'Y';
        charMap[90] = 'Z';
        charMap[91] = '[';
        charMap[92] = '\\';
        charMap[93] = ']';
        charMap[94] = '^';
        charMap[95] = '_';
        charMap[96] = '`';
        charMap[97] = 'a';
        charMap[98] = 'b';
        charMap[99] = 'c';
        charMap[100] = 'd';
        charMap[101] = 'e';
        charMap[102] = 'f';
        charMap[103] = 'g';
        charMap[104] = 'h';
        charMap[105] = 'i';
        charMap[106] = 'j';
        charMap[107] = 'k';
        charMap[108] = 'l';
        charMap[109] = 'm';
        charMap[110] = 'n';
        charMap[111] = 'o';
        charMap[112] = 'p';
        charMap[113] = 'q';
        charMap[114] = 'r';
        charMap[115] = 's';
        charMap[116] = 't';
        charMap[117] = 'u';
        charMap[118] = 'v';
        charMap[119] = 'w';
        charMap[120] = 'x';
        charMap[121] = 'y';
        charMap[122] = 'z';
        charMap[123] = '{';
        charMap[124] = '|';
        charMap[125] = '}';
        charMap[126] = '~';
        charMap[127] = '\u007F';
        charMap[128] = '€';
        charMap[129] = '\u0081';
        charMap[130] = '‚';
        charMap[131] = 'ƒ';
        charMap[132] = '„';
        charMap[133] = '…';
        charMap[134] = '†';
        charMap[135] = '‡';
        charMap[136] = 'ˆ';
        charMap[137] = '‰';
        charMap[138] = 'Š';
        charMap[139] = '‹';
        charMap[140] = 'Œ';
        charMap[141] = '\u008D';
        charMap[142] = 'Ž';
        charMap[143] = '\u008F';
        charMap[144] = '\u0090';
        charMap[145] = '‘';
        charMap[146] = '’';
        charMap[147] = '“';
        charMap[148] = '”';
        charMap[149] = '•';
        charMap[150] = '–';
        charMap[151] = '—';
        charMap[152] = '˜';
        charMap[153] = '™';
        charMap[154] = 'š';
        charMap[155] = '›';
        charMap[156] = 'œ';
        charMap[157] = '\u009D';
        charMap[158] = 'ž';
        charMap[159] = 'Ÿ';
        charMap[160] = '\u00A0';
        charMap[161] = '¡';
        charMap[162] = '¢';
        charMap[163] = '£';
        charMap[164] = '¤';
        charMap[165] = '¥';
        charMap[166] = '¦';
        charMap[167] = '§';
        charMap[168] = '¨';
        charMap[169] = '©';
        charMap[170] = 'ª';
        charMap[171] = '«';
        charMap[172] = '¬';
        charMap[173] = '\u00AD';
        charMap[174] = '®';
        charMap[175] = '¯';
        charMap[176] = '°';
        charMap[177] = '±';
        charMap[178] = '²';
        charMap[179] = '³';
        charMap[180] = '´';
        charMap[181] = 'µ';
        charMap[182] = '¶';
        charMap[183] = '·';
        charMap[184] = '¸';
        charMap[185] = '¹';
        charMap[186] = 'º';
        charMap[187] = '»';
        charMap[188] = '¼';
        charMap[189] = '½';
        charMap[190] = '¾';
        charMap[191] = '¿';
        charMap[192] = 'À';
        charMap[193] = 'Á';
        charMap[194] = 'Â';
        charMap[195] = 'Ã';
        charMap[196] = 'Ä';
        charMap[197] = 'Å';
        charMap[198] = 'Æ';
        charMap[199] = 'Ç';
        charMap[200] = 'È';
        charMap[201] = 'É';
        charMap[202] = 'Ê';
        charMap[203] = 'Ë';
        charMap[204] = 'Ì';
        charMap[205] = 'Í';
        charMap[206] = 'Î';
        charMap[207] = 'Ï';
        charMap[208] = 'Ð';
        charMap[209] = 'Ñ';
        charMap[210] = 'Ò';
        charMap[211] = 'Ó';
        charMap[212] = 'Ô';
        charMap[213] = 'Õ';
        charMap[214] = 'Ö';
        charMap[215] = '×';
        charMap[216] = 'Ø';
        charMap[217] = 'Ù';
        charMap[218] = 'Ú';
        charMap[219] = 'Û';
        charMap[220] = 'Ü';
        charMap[221] = 'Ý';
        charMap[222] = 'Þ';
        charMap[223] = 'ß';
        charMap[224] = 'à';
        charMap[225] = 'á';
        charMap[226] = 'â';
        charMap[227] = 'ã';
        charMap[228] = 'ä';
        charMap[229] = 'å';
        charMap[230] = 'æ';
        charMap[231] = 'ç';
        charMap[232] = 'è';
        charMap[233] = 'é';
        charMap[234] = 'ê';
        charMap[235] = 'ë';
        charMap[236] = 'ì';
        charMap[237] = 'í';
        charMap[238] = 'î';
        charMap[239] = 'ï';
        charMap[240] = 'ð';
        charMap[241] = 'ñ';
        charMap[242] = 'ò';
        charMap[243] = 'ó';
        charMap[244] = 'ô';
        charMap[245] = 'õ';
        charMap[246] = 'ö';
        charMap[247] = '÷';
        charMap[248] = 'ø';
        charMap[249] = 'ù';
        charMap[250] = 'ú';
        charMap[251] = 'û';
        charMap[252] = 'ü';
        charMap[253] = 'ý';
        charMap[254] = 'þ';
        charMap[255] = 'ÿ';
        reverseMap = new System.Collections.Generic.Dictionary<char, byte>();
        bool identity = true;
        for (int i = 0; i < 256; i++) {
            if (identity && charMap[i] != i) {
                identity = false;
            }
            if (identity) {
                lastIdentityChar = (char)i;
            } else {
                // If two slots held the same char, the indexer would overwrite the entry and the
                // later byte would win.
                reverseMap[charMap[i]] = (byte)i;
            }
        }
    }
    public Windows1252Encoding() {
    }
    /// <summary>
    /// Always one byte per char, so the count equals count; the chars themselves are not inspected.
    /// </summary>
    public override int GetByteCount(char[] chars, int index, int count) {
        return count;
    }
    /// <summary>
    /// Writes exactly charCount bytes starting at byteIndex. The bytes array must have that room,
    /// or indexing throws.
    /// </summary>
    public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex) {
        System.Text.EncoderFallbackBuffer fallbackBuffer = null;
        for (int n = 0; n < charCount; n++) {
            char ch = chars[charIndex + n];
            if (ch <= lastIdentityChar) {
                bytes[byteIndex + n] = (byte)ch;
            } else {
                byte mapped = 0;
                // For example, '€' is found here and written as byte 128.
                if (reverseMap.TryGetValue(ch, out mapped)) {
                    bytes[byteIndex + n] = mapped;
                } else {
                    // The fallback buffer is created on the first unmappable char and reused for
                    // later ones in the same call.
                    if (fallbackBuffer == null) {
                        fallbackBuffer = EncoderFallback.CreateFallbackBuffer();
                    }
                    // The index passed is n, the offset within this call's run, not an absolute
                    // index into chars.
                    if (fallbackBuffer.Fallback(ch, n)) {
                        // Only the first replacement char is used, and it goes through the same
                        // two lookups. If it still cannot be mapped, byte 63 is written, which
                        // charMap decodes as '?'.
                        ch = fallbackBuffer.GetNextChar();
                        if (ch <= lastIdentityChar) {
                            bytes[byteIndex + n] = (byte)ch;
                        } else if (reverseMap.TryGetValue(ch, out mapped)) {
                            bytes[byteIndex + n] = mapped;
                        } else {
                            bytes[byteIndex + n] = 63;
                        }
                    } else {
                        // The fallback supplied no replacement, so byte 63, which is '?' in
                        // charMap, is written.
                        bytes[byteIndex + n] = 63;
                    }
                }
            }
        }
        // Each char produced exactly one byte, so the result is always charCount.
        return charCount;
    }
    public override int GetCharCount(byte[] bytes, int index, int count) {
        return count;
    }
    /// <summary>
    /// Each byte indexes charMap directly; for example, byte 150 decodes to '–' and byte 65 to 'A'.
    /// </summary>
    public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex) {
        for (int n = 0; n < byteCount; n++) {
            byte value = bytes[byteIndex + n];
            chars[charIndex + n] = charMap[value];
        }
        return byteCount;
    }
    /// <summary>
    /// Fallback output still occupies one byte per char, so no extra room is needed beyond
    /// charCount.
    /// </summary>
    public override int GetMaxByteCount(int charCount) {
        return charCount;
    }
    /// <summary>
    /// Decoding is one char per byte, so the maximum equals byteCount.
    /// </summary>
    public override int GetMaxCharCount(int byteCount) {
        return byteCount;
    }
}
