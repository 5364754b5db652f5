internal static partial class Interop
{
	internal abstract partial class NativeBridge
	{
		public System.IntPtr GetUndefined() { return GetUndefinedHandle(); }

		public System.IntPtr GetNull() { return GetNullHandle(); }

		public System.IntPtr GetTrue() { return GetTrueValue(); }

		public System.IntPtr GetFalse() { return GetFalseValue(); }

		public bool ToBoolean(System.IntPtr value) { return GetBoolean(value); }

		public double ToNumber(System.IntPtr value) { return GetDouble(value); }

		public int ToInt32(System.IntPtr value) { return GetInt32(value); }

		public string ToStringValue(System.IntPtr value) { return GetString(value); }

		public void SetProperty(System.IntPtr target, string name, System.IntPtr value) { SetNamedProperty(target, name, value); }

		public bool HasProperty(System.IntPtr target, string name) { return HasNamedProperty(target, name); }

		public System.IntPtr GetOwnProperty(System.IntPtr target, string name) { return GetNamedProperty(target, name); }

		public void SetNamedValue(System.IntPtr target, string name, object value) { WritePropertyValue(target, name, value); }

		public void SetPropertyCached(System.IntPtr target, string name, object value, ref ParallelKeyValueList<object, System.IntPtr> cache) { WriteProperty(target, name, value, ref cache); }

		public System.IntPtr CallFunction(System.IntPtr function, System.Collections.Generic.IEnumerable<INativeObject> arguments, int count) { return CallWithArguments(function, arguments, count); }

		public bool StrictEquals(System.IntPtr first, System.IntPtr second) { return TestProperty(first, second); }

		public void GetCallInfo(System.IntPtr function, out System.IntPtr thisValue, out System.IntPtr constructor, out bool isConstruct) { GetFunctionInfo(function, out thisValue, out constructor, out isConstruct); }

		public JsValueKind GetValueType(System.IntPtr value) { return (JsValueKind)GetValueKind(value); }

		public int ToUInt32(System.IntPtr value) { return GetLength(value); }

		public System.IntPtr GetFirst(System.IntPtr value) { return CreateFunctionHandle(value); }

		public System.IntPtr GetSecond(System.IntPtr value) { return CreateArrayHandle(value); }

		public System.IntPtr GetThird(System.IntPtr value) { return CreateDateHandle(value); }

		public System.IntPtr GetFourth(System.IntPtr value) { return CreateRegExpHandle(value); }
	}
}
