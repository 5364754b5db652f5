namespace WebAlvetor.IG.Internal.Gecko
{
	internal sealed partial class GeckoWorker
	{
		internal sealed partial class NativeStringCapture
		{
			public string Result => _result;
		}
	}
}
