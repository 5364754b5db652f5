// Restored for the build: the data-property descriptor implements the accessor side of IAccessorDescriptor itself
// (IsAccessor false, getter/setter not supported) but not the four members CallbackHost.WriteProperty reads for a data
// property (enumerable → flag 256, configurable → 512, writable → 4096, then the value): each is the descriptor's
// property of that name (Enumerable, Configurable, Writable, Value).
internal sealed partial class ScriptPropertyDescriptor
{
	bool Interop.IAccessorDescriptor<ScriptCallInfo>.IsEnumerable()
	{
		return Enumerable;
	}

	bool Interop.IAccessorDescriptor<ScriptCallInfo>.IsConfigurable()
	{
		return Configurable;
	}

	bool Interop.IAccessorDescriptor<ScriptCallInfo>.IsWritable()
	{
		return Writable;
	}

	object Interop.IAccessorDescriptor<ScriptCallInfo>.GetValue()
	{
		return Value;
	}
}
