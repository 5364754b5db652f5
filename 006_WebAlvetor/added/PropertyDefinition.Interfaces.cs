internal sealed partial class PropertyDefinition
{
	bool Interop.IAccessorDescriptor<ScriptCallInfo>.IsEnumerable()
	{
		return isEnumerable;
	}

	bool Interop.IAccessorDescriptor<ScriptCallInfo>.IsConfigurable()
	{
		return isRedefinable;
	}

	System.Func<ScriptCallInfo, object> Interop.IAccessorDescriptor<ScriptCallInfo>.GetGetter()
	{
		return getter;
	}

	System.Func<ScriptCallInfo, object> Interop.IAccessorDescriptor<ScriptCallInfo>.GetSetter()
	{
		return setter;
	}
}
