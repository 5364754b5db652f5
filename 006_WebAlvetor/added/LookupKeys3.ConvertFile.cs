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
