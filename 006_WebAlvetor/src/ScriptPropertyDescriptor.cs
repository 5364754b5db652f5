using System;
using System.ComponentModel;

[Category("Settings")]
internal sealed partial class ScriptPropertyDescriptor : Interop.IAccessorDescriptor<ScriptCallInfo>
{
	private bool configurable;

	private bool enumerable;

	private bool writable;

	private object propertyValue;

	bool Interop.IAccessorDescriptor<ScriptCallInfo>.IsAccessor
	{
		get
		{
			return false;
		}
	}

	Func<ScriptCallInfo, object> Interop.IAccessorDescriptor<ScriptCallInfo>.GetGetter()
	{
		throw new NotSupportedException();
	}

	Func<ScriptCallInfo, object> Interop.IAccessorDescriptor<ScriptCallInfo>.GetSetter()
	{
		throw new NotSupportedException();
	}

	IntPtr Interop.IAccessorDescriptor<ScriptCallInfo>.JSGet
	{
		get
		{
			throw new NotSupportedException();
		}
	}

	IntPtr Interop.IAccessorDescriptor<ScriptCallInfo>.JSSet
	{
		get
		{
			throw new NotSupportedException();
		}
	}

	//
	// Summary:
	//     Gets or sets whether the new property can be redefined or deleted.
	[Category("Settings")]
	[Description("Gets or sets whether the new property can be redefined or deleted.")]
	public bool Configurable
	{
		get
		{
			return configurable;
		}
		set
		{
			configurable = value;
		}
	}

	//
	// Summary:
	//     Gets or sets whether the new property shows up during enumeration of properties.
	[Category("Settings")]
	[Description("Gets or sets whether the new property shows up during enumeration of properties.")]
	public bool Enumerable
	{
		get
		{
			return enumerable;
		}
		set
		{
			enumerable = value;
		}
	}

	//
	// Summary:
	//     Gets or sets whether the new property value can be changed.
	[Category("Settings")]
	[Description("Gets or sets whether the new property value can be changed.")]
	public bool Writable
	{
		get
		{
			return writable;
		}
		set
		{
			writable = value;
		}
	}

	//
	// Summary:
	//     Gets or sets the new property value.
	[Category("Settings")]
	[Description("Gets or sets the new property value.")]
	public object Value
	{
		get
		{
			return propertyValue;
		}
		set
		{
			propertyValue = value;
		}
	}
}
