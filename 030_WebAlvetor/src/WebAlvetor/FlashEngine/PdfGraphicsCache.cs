/*
 * Creates one instance each of the boolean values, the content-stream operators, the /Pattern
 * colour-space name and an empty rectangle, so these tokens can be shared rather than allocated
 * again for every use. All fields are readonly and are set only in the constructor.
 * PdfGraphicsPath passes an instance of this class into its PdfContentStream.
 */
namespace WebAlvetor.FlashEngine {
	internal class PdfGraphicsCache {
		// booleans

		public readonly PdfBoolean TrueData;
		public readonly PdfBoolean FalseData;

		// operators

		public readonly PdfOperator Op_q;
		public readonly PdfOperator Op_Q;
		public readonly PdfOperator Op_cm;
		public readonly PdfOperator Op_gs;
		public readonly PdfOperator Op_Do;
		public readonly PdfOperator Op_n;
		public readonly PdfOperator Op_h;
		public readonly PdfOperator Op_m;
		public readonly PdfOperator Op_l;
		public readonly PdfOperator Op_c;
		public readonly PdfOperator Op_re;
		public readonly PdfOperator Op_W;
		public readonly PdfOperator Op_WAsterisk;
		public readonly PdfOperator Op_f;
		public readonly PdfOperator Op_fAsterisk;
		public readonly PdfOperator Op_S;
		public readonly PdfOperator Op_s;
		public readonly PdfOperator Op_g;
		public readonly PdfOperator Op_G;
		public readonly PdfOperator Op_rg;
		public readonly PdfOperator Op_RG;
		public readonly PdfOperator Op_cs;
		public readonly PdfOperator Op_CS;
		public readonly PdfOperator Op_scn;
		public readonly PdfOperator Op_SCN;
		public readonly PdfOperator Op_w;
		public readonly PdfOperator Op_M;
		public readonly PdfOperator Op_j;
		public readonly PdfOperator Op_J;
		public readonly PdfOperator Op_BT;
		public readonly PdfOperator Op_ET;
		public readonly PdfOperator Op_Tf;

		// names

		public readonly PdfName PatternColorSpace;

		// rectangles

		public readonly RectD EmptyRect;

		// constructor

		public PdfGraphicsCache() {
			TrueData = PdfBoolean.NewTrue();
			FalseData = PdfBoolean.NewFalse();
			// In PDF, q pushes and Q pops the graphics state, so each Op_q written to a stream
			// must be matched by a later Op_Q in the same stream.
			Op_q = new PdfOperator("q");
			Op_Q = new PdfOperator("Q");
			Op_cm = new PdfOperator("cm");
			// gs applies a named ExtGState resource, such as the alpha and blend-mode objects that
			// PdfObjectManager creates.
			Op_gs = new PdfOperator("gs");
			Op_Do = new PdfOperator("Do");
			Op_n = new PdfOperator("n");
			Op_h = new PdfOperator("h");
			Op_m = new PdfOperator("m");
			Op_l = new PdfOperator("l");
			Op_c = new PdfOperator("c");
			Op_re = new PdfOperator("re");
			// W uses the nonzero winding rule and W* the even-odd rule; both only mark the clip,
			// which takes effect after the next painting operator, usually n.
			Op_W = new PdfOperator("W");
			Op_WAsterisk = new PdfOperator("W*");
			Op_f = new PdfOperator("f");
			Op_fAsterisk = new PdfOperator("f*");
			Op_S = new PdfOperator("S");
			Op_s = new PdfOperator("s");
			Op_g = new PdfOperator("g");
			Op_G = new PdfOperator("G");
			Op_rg = new PdfOperator("rg");
			Op_RG = new PdfOperator("RG");
			Op_cs = new PdfOperator("cs");
			Op_CS = new PdfOperator("CS");
			Op_scn = new PdfOperator("scn");
			Op_SCN = new PdfOperator("SCN");
			Op_w = new PdfOperator("w");
			Op_M = new PdfOperator("M");
			Op_j = new PdfOperator("j");
			Op_J = new PdfOperator("J");
			Op_BT = new PdfOperator("BT");
			Op_ET = new PdfOperator("ET");
			Op_Tf = new PdfOperator("Tf");
			// The name keeps its leading slash; PdfName.AtomKey strips the first character, so
			// this gives "Pattern".
			PatternColorSpace = new PdfName("/Pattern");
			// RectD is mutable, and PdfGraphicsPath calls Union on its bounds, so callers must not
			// change this shared instance.
			EmptyRect = new RectD();
		}
	}
}
