// Restored for the build: the accessor-property descriptor (IsAccessor true; its writable flag and value are not
// supported, as an accessor has neither) lacks the IAccessorDescriptor members CallbackHost reads for it. Its twin,
// the data-property descriptor ScriptPropertyDescriptor, implements IsEnumerable/IsConfigurable with its properties
// of the same [Description] ("…shows up during enumeration of properties." / "…can be redefined or deleted."): here
// isEnumerable / isRedefinable; GetGetter/GetSetter return the getter/setter functions ("Gets or sets the getter/setter
// for the new property.", the two Func<ScriptCallInfo, object> properties).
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
