// Restored for the build: ICallbackFactory's one bool() member, GetFlag, which the script engine queries through the
// dispatcher's QueryFlag command before it runs, is not implemented by ScriptOptions (nor by the 015 copy); ScriptOptions'
// one bool is InitializeGlobals ("whether to create certain predefined global variables and execute some JavaScript
// code defined in the document", on by default): the engine's flag.
internal sealed partial class ScriptOptions
{
	bool Interop.ICallbackFactory<ScriptCallInfo, JsValue>.GetFlag()
	{
		return InitializeGlobals;
	}
}
