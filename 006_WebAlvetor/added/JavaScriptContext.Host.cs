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
