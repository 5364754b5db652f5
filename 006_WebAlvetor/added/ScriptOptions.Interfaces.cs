internal sealed partial class ScriptOptions
{
	bool Interop.ICallbackFactory<ScriptCallInfo, JsValue>.GetFlag()
	{
		return InitializeGlobals;
	}
}
