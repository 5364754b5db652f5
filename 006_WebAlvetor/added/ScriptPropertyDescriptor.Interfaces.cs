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
