// Restored for the build: the context's script host (its one CallbackHost, field `host`: Dispose clears it, the
// cached values and Create* methods go through it) under the names its callers use. The factory sets it as
// `context.Host = new CallbackHost(context, this)` and returns it; JsValue calls the host's value operations
// through `context.Engine` (e.g. SetPropertyCached(target, name, value, ref table) = WriteProperty), ScriptCallInfo
// reads the call's receiver through `jsContext.Bridge` (GetCallInfo = GetFunctionInfo); the 015 copy of this
// class names the same field Bridge.
internal sealed partial class JavaScriptContext
{
	internal Interop.CallbackHost<ScriptCallInfo, JsValue> Host
	{
		get
		{
			return host;
		}
		set
		{
			host = value;
		}
	}

	internal Interop.CallbackHost<ScriptCallInfo, JsValue> Engine
	{
		get
		{
			return host;
		}
	}

	internal Interop.CallbackHost<ScriptCallInfo, JsValue> Bridge
	{
		get
		{
			return host;
		}
	}
}
