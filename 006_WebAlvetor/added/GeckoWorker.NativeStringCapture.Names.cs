// Restored for the build: NativeImage reads the text a native call handed to the capture's callback as `capture.almi`
// (tested for null, then stored: read twice, so not TakeResult, which clears it): the captured text, field _result,
// which GetCallback clears before each call and SetResult fills.
namespace WebAlvetor.IG.Internal.Gecko
{
	internal sealed partial class GeckoWorker
	{
		internal sealed partial class NativeStringCapture
		{
			public string almi => _result;
		}
	}
}
