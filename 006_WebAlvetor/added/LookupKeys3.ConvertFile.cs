// Restored for the build: D3DStream.ConvertFile hands the file name to the native object under LoadFileKey and reads
// the loader's error text under LoadErrorKey; neither key is declared, no copy has ConvertFile, and nothing shows which
// of the 50-odd unused four-character codes they are (the codes cross to the native side, so none may be guessed).
// Lead decision for what the native side needs and the code does not show: the member throws a plain
// NotSupportedException naming what is missing (no fake success).
using System;

internal static partial class LookupKeys3
{
	public static int LoadFileKey {
		get { throw new NotSupportedException("LookupKeys3.LoadFileKey: the native property key D3DStream.ConvertFile loads a file under is not shown in this copy"); }
	}

	public static int LoadErrorKey {
		get { throw new NotSupportedException("LookupKeys3.LoadErrorKey: the native property key D3DStream.ConvertFile reads the load error under is not shown in this copy"); }
	}
}
