/*
 * Marshals managed values into a native script engine and routes native calls back to managed
 * delegates. NativeBridge talks to the engine through one shared buffer. CallNative puts a command
 * code at offset 0 and the arguments start two ints in; outputs are read back from the same
 * buffer. CallbackHost keeps reference-counted delegate slots, gives the engine one native
 * function pointer, and finds the slot for each incoming call from the data value passed back.
 * InvokeWithCallback runs a script with a CommandDispatcher attached, which creates the host on
 * demand and collects the result text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using WebAlvetor.ImageGlue.Internal;

internal static partial class Interop {
	internal partial interface INativeObject {
		ObjectKind GetObjectKind();
		IntPtr GetNativeHandle(); }

	/// <summary>
	/// Dispatch is wrapped in a native callback. Its handle text follows a resolved prefix in the
	/// name passed to SetStringValue along with the script. The dispatcher's Host and ResultText
	/// change only if Initialize or SetResult commands arrive through that callback during the
	/// call.
	/// </summary>
	public static string InvokeWithCallback<CallT, ValueT>(NativeHandle5 handle, string script, ICallbackFactory<CallT, ValueT> factory, object context) where ValueT : class, INativeObject {
		CommandDispatcher<CallT, ValueT> dispatcher = new CommandDispatcher<CallT, ValueT>(factory, context);
		KeepAliveHandle keeper = new KeepAliveHandle(new NativeCallback(dispatcher.Dispatch));
		handle.SetStringValue(handle.GetContextId(), ManifestStrings.ResolveString(-42289502) + keeper.GetHandleText(), script);
		// Keeps the callback delegate reachable until SetStringValue has returned, so it cannot be
		// collected while native code may still call it.
		keeper.KeepAlive();
		// A host exists only if an Initialize command arrived. It is released here, before the
		// text is returned, which disposes its value factory and drops its native callback
		// pointer.
		if (dispatcher.Host != null) { dispatcher.Host.KeepDelegateAlive(); dispatcher.Host.Release(); }
		return dispatcher.ResultText; }

	/// <summary>
	/// Wraps native value handles in managed objects; CallbackHost disposes it in Release.
	/// </summary>
	internal interface IValueFactory<T0> where T0: class, INativeObject {
		void Dispose();
		T0 NewValue(IntPtr handle); }

	internal sealed partial class CallbackHost<T0, T1> : NativeBridge where T1: class, INativeObject {
		public readonly IValueFactory<T1> ValueFactory;
		private ICallbackFactory<T0, T1> factory;
		/// <summary>
		/// Delegates keyed to slots that hold a reference count, a Handle and the managed wrapper.
		/// A key set to null marks a released slot. OnNativeCall accepts a slot only when the call
		/// data equals its Handle.
		/// </summary>
		private ParallelKeyValueList<Func<T0, object>, CallbackSlot> callbacks;
		/// <summary>
		/// Created on first need by WriteProperty or GetCallbackValue and then shared by every
		/// callback; the delegate field keeps the target of the function pointer reachable.
		/// </summary>
		private NativeBridge.NativeCallbackDelegate nativeCallback;
		private IntPtr nativeCallbackPointer;
		public CallbackHost(IValueFactory<T1> valueFactory, ICallbackFactory<T0, T1> callbackFactory) { ValueFactory = valueFactory; factory = callbackFactory; }

		[StructLayout(LayoutKind.Auto)] internal struct CallbackSlot {
			public int RefCount; public IntPtr Handle; public T1 Value; }

		/// <summary>
		/// Also drops decimalWriter, which is bound to this instance. Because the pointer is reset
		/// to zero, any later registration creates a new native callback pointer.
		/// </summary>
		public void Release() { if (ValueFactory != null) ValueFactory.Dispose(); decimalWriter = null; nativeCallback = null; nativeCallbackPointer = IntPtr.Zero; }
		public void KeepDelegateAlive() { GC.KeepAlive(nativeCallback); }

		/// <summary>
		/// The set-up delegate gets a call built with zero context, self and arguments and a count
		/// of 0; its return value is ignored.
		/// </summary>
		public void RunSetUp() { if (factory.SetUp != null) factory.SetUp(factory.NewCall(this, IntPtr.Zero, IntPtr.Zero, 0, IntPtr.Zero)); }

		/// <summary>
		/// Defines one property on a native object. A plain value gets flags 4864, which is 256 +
		/// 512 + 4096: the bits a descriptor sets when it is enumerable, configurable and writable.
		/// An accessor adds 1, plus 16 or 32 for each getter or setter whose registration returned
		/// a non-negative slot. DefineProperty returns -1 on success.
		/// </summary>
		public override void WriteProperty(IntPtr target, string name, object value, ref ParallelKeyValueList<object, IntPtr> table) {
			int flags = 0;
			IAccessorDescriptor<T0> descriptor = value as IAccessorDescriptor<T0>;
			IntPtr callback;
			IntPtr handle;
			if (descriptor != null) {
				if (descriptor.IsEnumerable()) flags |= 256;
				if (descriptor.IsConfigurable()) flags |= 512;
				if (descriptor.IsAccessor) {
					int getterIndex = -1, setterIndex = -1;
					Func<T0, object> accessor = descriptor.GetGetter();
					// Without a managed getter, the descriptor's native JSGet handle is passed
					// through. With one, the handle from registration is sent, and flag 16 is set
					// only for a non-negative slot index. The setter below follows the same rule
					// with flag 32.
					if (accessor == null) handle = descriptor.JSGet; else if ((getterIndex = RegisterCallback(accessor, out handle)) >= 0) flags |= 16;
					accessor = descriptor.GetSetter();
					IntPtr setter;
					if (accessor == null) setter = descriptor.JSSet; else if ((setterIndex = RegisterCallback(accessor, out setter)) >= 0) flags |= 32;
					callback = IntPtr.Zero;
					// The shared native function pointer is created only when a managed accessor
					// was registered; otherwise the callback position is written as zero.
					if ((flags & (16 | 32)) != 0) { if (nativeCallbackPointer == IntPtr.Zero) { nativeCallback = new NativeBridge.NativeCallbackDelegate(OnNativeCall); nativeCallbackPointer = Utilities.GetFunctionPointer(nativeCallback); } callback = nativeCallbackPointer; }

					// DefineProperty layout: target at the argument start and the pinned name one
					// pointer later. Flags, getter, setter and callback follow at two to five
					// pointers.
					NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), target);
					NativeInterop.WriteInt32At(buffer, GetArgumentOffset() + PointerSize * 2, (flags | 1));
					NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset() + PointerSize * 3, handle);
					NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset() + PointerSize * 4, setter);
					NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset() + PointerSize * 5, callback);
					target = CallNativeWithBuffer(NativeCallCode.DefineProperty, name, PointerSize);
					if (getterIndex >= 0) {
						ref CallbackSlot getterSlot = ref callbacks.ValueRef(getterIndex);
						// On failure, the registration loses one reference and its key is cleared
						// at zero. On success, the handle found afterwards in the getter position
						// of the buffer is wrapped and kept in the slot.
						if (target.ToInt32() != -1) { if (--getterSlot.RefCount == 0) callbacks.KeyRef(getterIndex) = null; } else { callback = NativeInterop.ReadIntPtrAt(buffer, GetArgumentOffset() + PointerSize * 3); getterSlot.Value = ValueFactory.NewValue(callback); } }
					if (setterIndex >= 0) {
						ref CallbackSlot setterSlot = ref callbacks.ValueRef(setterIndex);
						if (target.ToInt32() != -1) { if (--setterSlot.RefCount == 0) callbacks.KeyRef(setterIndex) = null; } else { callback = NativeInterop.ReadIntPtrAt(buffer, GetArgumentOffset() + PointerSize * 4); setterSlot.Value = ValueFactory.NewValue(callback); } }
					// Thrown only after both slots are settled, so a failed definition leaves no
					// extra references.
					if (target.ToInt32() != -1) throw IGException.Create(ManifestStrings.ResolveString(-42290812));
					return; }
				// A data descriptor adds the writable bit and then takes the plain-value path with
				// its stored value.
				if (descriptor.IsWritable()) flags |= 4096;
				value = descriptor.GetValue(); } else flags = 4864;

			// A null value is sent as a zero handle. MarshalValue is virtual, so delegates nested
			// in objects or arrays reach CallbackHost's override.
			handle = value == null ? IntPtr.Zero : MarshalValue(value, ref table);
			NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), target);
			NativeInterop.WriteInt32At(buffer, GetArgumentOffset() + PointerSize * 2, flags);
			NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset() + PointerSize * 3, handle);
			target = CallNativeWithBuffer(NativeCallCode.DefineProperty, name, PointerSize);
			if (target.ToInt32() != -1) throw IGException.Create(ManifestStrings.ResolveString(-42290812)); }

		/// <summary>
		/// Drops a delegate whatever its count; a null delegate, a missing table or an unknown
		/// delegate is ignored. With RefCount at 0, later native calls for the slot are rejected.
		/// </summary>
		public void RemoveCallback(Func<T0, object> callback) { int index = callback == null || callbacks == null ? -1 : callbacks.IndexOfKey(callback); if (index < 0) return; callbacks.ValueRef(index).RefCount = 0; callbacks.KeyRef(index) = null; }

		/// <summary>
		/// Releases one reference and clears the key at zero or below. Unlike RemoveCallback, other
		/// references stay usable.
		/// </summary>
		public void ReleaseCallback(Func<T0, object> callback) { int index = callback == null || callbacks == null ? -1 : callbacks.IndexOfKey(callback); if (index < 0) return; if (--callbacks.ValueRef(index).RefCount <= 0) callbacks.KeyRef(index) = null; }

		/// <summary>
		/// Called by the engine for every registered delegate. The slot index comes from data: on
		/// 32-bit processes only its low 16 bits are used, so 0x00030002 gives 2, while on 64-bit
		/// the whole value is used. The full data must still equal the slot's Handle and the slot
		/// must hold a reference. The delegate's result is marshaled with a fresh table, and null
		/// becomes a zero handle.
		/// </summary>
		IntPtr OnNativeCall(IntPtr context, IntPtr self, ushort count, IntPtr arguments, IntPtr data) {
			if (callbacks == null) throw IGException.Create(ManifestStrings.ResolveString(-42289617));
			int index = IntPtr.Size < 8 ? data.ToInt32() & 65535 : (int)data.ToInt64();
			if (index >= callbacks.Count) throw IGException.Create(ManifestStrings.ResolveString(-42289617));
			ref CallbackSlot slot = ref callbacks.ValueRef(index);
			if (slot.RefCount <= 0 || slot.Handle != data) throw IGException.Create(ManifestStrings.ResolveString(-42289614));
			T0 call = factory.NewCall(this, context, self, count, arguments);
			object result = callbacks.KeyRef(index)(call);
			if (result == null) return IntPtr.Zero;
			ParallelKeyValueList<object, IntPtr> table = null;
			return MarshalValue(result, ref table); }

		/// <summary>
		/// The base class handles every type it knows and returns zero only for unrecognised object
		/// types. A delegate already in the table reuses its handle; otherwise GetCallbackValue
		/// registers it and the result is recorded. Anything else throws ArgumentException.
		/// </summary>
		protected override IntPtr MarshalValue(object value, ref ParallelKeyValueList<object, IntPtr> table) {
			IntPtr handle = base.MarshalValue(value, ref table);
			if (handle != IntPtr.Zero) return handle;
			Func<T0, object> callback = value as Func<T0, object>;
			if (callback != null) { int index = table == null ? -1 : table.IndexOfKey(callback); if (index >= 0) return table[index].Value; handle = GetCallbackValue(callback).GetNativeHandle(); EnsureTable(ref table); table.Append(value, handle); return handle; }
			throw new ArgumentException(ManifestStrings.ResolveString(-42290571)); }

		/// <summary>
		/// A negative registration result other than Int32.MinValue is read as the complement of an
		/// existing slot, so -3 returns the value kept in slot 2. Int32.MinValue yields null. A new
		/// slot gets a native function made by NewCallback from the registration pointer and the
		/// shared callback pointer.
		/// </summary>
		public T1 GetCallbackValue(Func<T0, object> callback) {
			int index; IntPtr handle; T1 value; IntPtr pointer;
			index = RegisterCallback(callback, out pointer);
			if (index < 0) { if (index > Int32.MinValue) return callbacks.ValueRef(~index).Value; value = default(T1); return value; }
			if (nativeCallbackPointer == IntPtr.Zero) { nativeCallback = new NativeBridge.NativeCallbackDelegate(OnNativeCall); nativeCallbackPointer = Utilities.GetFunctionPointer(nativeCallback); }
			NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), pointer);
			NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset() + PointerSize, nativeCallbackPointer);
			NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset() + PointerSize * 2, IntPtr.Zero);
			handle = CallNative(NativeCallCode.NewCallback);
			ref CallbackSlot slot = ref callbacks.ValueRef(index);
			// A zero handle undoes the reference just taken, clearing the key at zero, before
			// throwing.
			if (handle == IntPtr.Zero) { if (--slot.RefCount == 0) callbacks.KeyRef(index) = null; throw IGException.Create(ManifestStrings.ResolveString(-42289556)); }
			slot.Value = value = ValueFactory.NewValue(handle); return value; } }

	/// <summary>
	/// Supplies the host for Initialize, the per-call object handed to each delegate, an optional
	/// set-up delegate and the flag returned for QueryFlag.
	/// </summary>
	internal interface ICallbackFactory<T0, T1> where T1: class, INativeObject {
		Func<T0, object> SetUp { get; }
		CallbackHost<T0, T1> NewInvoke(object context);
		T0 NewCall(CallbackHost<T0, T1> host, IntPtr context, IntPtr self, ushort count, IntPtr arguments);
		bool GetFlag(); }

	/// <summary>
	/// Describes a property to WriteProperty. When IsAccessor is set, the getter and setter are
	/// managed delegates, or the native JSGet and JSSet handles when those are null. Otherwise
	/// GetValue supplies the value.
	/// </summary>
	internal interface IAccessorDescriptor<T0> {
		bool IsAccessor { get; }
		IntPtr JSGet { get; }
		IntPtr JSSet { get; }
		bool IsEnumerable();
		bool IsConfigurable();
		bool IsWritable();
		Func<T0, object> GetGetter();
		Func<T0, object> GetSetter();
		object GetValue(); }

	internal abstract partial class NativeBridge {
		/// <summary>
		/// Sizes behind every buffer offset; with 4-byte ints, arguments begin at offset 8.
		/// </summary>
		static internal readonly int PointerSize = Marshal.SizeOf(typeof(IntPtr));
		static internal readonly int IntSize = Marshal.SizeOf(typeof(int));
		/// <summary>
		/// buffer is the shared native argument block taken from the attach block. The four value
		/// handles stay zero until first fetched and are then reused.
		/// </summary>
		NativeHandle4 module; IntPtr entryPoint; protected IntPtr buffer; protected IntPtr nullHandle; protected IntPtr undefinedHandle; protected IntPtr trueHandle; protected IntPtr falseHandle;
		WebAlvetor.IG.Internal.Gecko.GeckoWorker.NativeStringCapture stringCapture;

		/// <summary>
		/// StdCall shape of the single native function the engine calls for managed callbacks; data
		/// identifies the callback slot.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)] protected delegate System.IntPtr NativeCallbackDelegate(System.IntPtr context, System.IntPtr self, ushort count, System.IntPtr arguments, System.IntPtr data);

		/// <summary>
		/// Process-wide writer delegates, created on first use and copied into each bridge's
		/// fields, so a new delegate is not built for every array.
		/// </summary>
		internal static class ActionCache {
			public static Action<IntPtr, int, sbyte> SByteWriter;
			public static Action<IntPtr, int, byte> ByteWriter;
			public static Action<IntPtr, int, short> ShortWriter;
			public static Action<IntPtr, int, ushort> UShortWriter;
			public static Action<IntPtr, int, int> IntWriter;
			public static Action<IntPtr, int, uint> UIntWriter;
			public static Action<IntPtr, int, long> LongWriter;
			public static Action<IntPtr, int, ulong> ULongWriter;
			public static Action<IntPtr, int, float> FloatWriter;
			public static Action<IntPtr, int, double> DoubleWriter; }

		public abstract void WriteProperty(IntPtr target, string name, object value, ref ParallelKeyValueList<object, IntPtr> table);

		/// <summary>
		/// The attach block holds the entry point at offset 0 and the buffer pointer one pointer
		/// later. A zero buffer is rejected, since every call writes into it.
		/// </summary>
		public void Attach(NativeHandle4 handle, IntPtr block) { module = handle; entryPoint = NativeInterop.ReadIntPtrAt(block); buffer = NativeInterop.ReadIntPtrAt(block, PointerSize); if (buffer == IntPtr.Zero) throw new ArgumentNullException(ManifestStrings.ResolveString(-42287639)); }

		protected int GetArgumentOffset() { return IntSize * 2; }

		/// <summary>
		/// decimalWriter is kept per instance because WriteDecimal is an instance method that
		/// creates numbers through this bridge.
		/// </summary>
		System.Action<IntPtr, int, sbyte> sbyteWriter; System.Action<IntPtr, int, byte> byteWriter; System.Action<IntPtr, int, short> shortWriter; System.Action<IntPtr, int, ushort> ushortWriter; System.Action<IntPtr, int, int> intWriter; System.Action<IntPtr, int, uint> uintWriter; System.Action<IntPtr, int, long> longWriter; System.Action<IntPtr, int, ulong> ulongWriter; System.Action<IntPtr, int, float> floatWriter; System.Action<IntPtr, int, double> doubleWriter; protected System.Func<IntPtr, int, decimal, ElementType> decimalWriter;

		/// <summary>
		/// A zero result throws and leaves the field zero, so the next call tries again. The same
		/// holds for the undefined, true and false handles below.
		/// </summary>
		public IntPtr GetNullHandle() { if (nullHandle == IntPtr.Zero) if ((nullHandle = CallNative(NativeCallCode.GetNull)) == IntPtr.Zero) throw IGException.Create(ManifestStrings.ResolveString(-42287629)); return nullHandle; }

		public IntPtr GetUndefinedHandle() { if (undefinedHandle == IntPtr.Zero) if ((undefinedHandle = CallNative(NativeCallCode.GetUndefined)) == IntPtr.Zero) throw IGException.Create(ManifestStrings.ResolveString(-42287660)); return undefinedHandle; }

		public IntPtr GetTrueValue() { if (trueHandle == IntPtr.Zero) if ((trueHandle = CallNative(NativeCallCode.GetTrue)) == IntPtr.Zero) throw IGException.Create(ManifestStrings.ResolveString(-42290636)); return trueHandle; }

		public IntPtr GetFalseValue() { if (falseHandle == IntPtr.Zero) if ((falseHandle = CallNative(NativeCallCode.GetFalse)) == IntPtr.Zero) throw IGException.Create(ManifestStrings.ResolveString(-42290668)); return falseHandle; }

		/// <summary>
		/// Tables made here match keys by reference. A collection met twice maps to one native
		/// value, while two equal but distinct collections map to two.
		/// </summary>
		static protected ParallelKeyValueList<TKey, TValue> CreateTable<TKey, TValue>() where TKey : class { ParallelKeyValueList<TKey, TValue> table = new ParallelKeyValueList<TKey, TValue>(); table.SetKeyComparer(new ReferenceEqualityComparer<TKey>()); return table; }

		/// <summary>
		/// Converts one managed value to a native handle by type code. The value must not be null,
		/// since its type is read first. Objects are tried in this order: as native wrappers,
		/// string-keyed pairs, typed numeric sequences, then object sequences. Each object result
		/// is recorded in table so repeated references reuse one handle.
		/// </summary>
		protected virtual IntPtr MarshalValue(object value, ref ParallelKeyValueList<object, IntPtr> table) {
			IntPtr handle; int index; KeyValuePair<object, IntPtr> entry; int count; decimal number; IntPtr[] items;
			IEnumerable<sbyte> sbytes; IEnumerable<byte> bytes; IEnumerable<short> shorts; IEnumerable<ushort> ushorts; IEnumerable<int> ints; IEnumerable<uint> uints; IEnumerable<long> longs; IEnumerable<ulong> ulongs; IEnumerable<float> floats; IEnumerable<double> doubles; IEnumerable<decimal> decimals; IEnumerable<object> objects;
			switch (Type.GetTypeCode(value.GetType())) {
			case TypeCode.Boolean: if (!(bool)value) return GetFalseValue(); return GetTrueValue();
			case TypeCode.Char: return CreateString(value.ToString());
			case TypeCode.SByte: return CreateNumber((sbyte)value);
			case TypeCode.Byte: return CreateNumber((byte)value);
			case TypeCode.Int16: return CreateNumber((short)value);
			case TypeCode.UInt16: return CreateNumber((ushort)value);
			case TypeCode.Int32: return CreateNumber((int)value);
			// Values above Int32.MaxValue take the long overload, which sends them as doubles, so
			// 3000000000 becomes a double while 7 stays an int.
			case TypeCode.UInt32: uint unsignedInt = (uint)value; if (unsignedInt > Int32.MaxValue) return CreateNumber(unsignedInt); return CreateNumber((int)unsignedInt);
			case TypeCode.Int64: return CreateNumber((long)value);
			case TypeCode.UInt64: ulong unsignedLong = (ulong)value; if (unsignedLong > Int32.MaxValue) return CreateNumber(unsignedLong); return CreateNumber((int)unsignedLong);
			case TypeCode.Single: return CreateNumber((double)(float)value);
			case TypeCode.Double: return CreateNumber((double)value);
			// Whole decimals in int range become ints and the rest become doubles, so 7.0m gives 7
			// and 2.5m gives 2.5.
			case TypeCode.Decimal: number = (decimal)value; if (number <= Int32.MaxValue && number >= Int32.MinValue && number == decimal.Truncate(number)) return CreateNumber(decimal.ToInt32(number)); return CreateNumber((double)number);
			case TypeCode.String: return CreateString(value.ToString());
			case TypeCode.Object:
				INativeObject nativeObject = value as INativeObject;
				if (nativeObject != null) {
					switch (nativeObject.GetObjectKind()) {
					case INativeObject.ObjectKind.Null: return GetNullHandle();
					case INativeObject.ObjectKind.Undefined: return GetUndefinedHandle();
					// Only the Null, Undefined and Value kinds are accepted, and a Value wrapper
					// must carry a non-zero handle.
					case INativeObject.ObjectKind.Value: handle = nativeObject.GetNativeHandle(); if (handle == IntPtr.Zero) throw new ArgumentException(ManifestStrings.ResolveString(-42290571)); return handle; }
					throw new ArgumentException(ManifestStrings.ResolveString(-42290571)); }
				IEnumerable<KeyValuePair<string, object>> properties = value as IEnumerable<KeyValuePair<string, object>>;
				if (properties != null) {
					// The handle is added to the table before the properties are written, so a
					// self-reference met while filling the object is found in the table and maps
					// to the same handle.
					index = table == null ? -1 : table.IndexOfKey(properties); if (index >= 0) { entry = table[index]; return entry.Value; }
					handle = CreateEmptyObject();
					EnsureTable(ref table); table.Append(value, handle);
					foreach (KeyValuePair<string, object> property in properties) {
						// Null keys and null values are rejected instead of being sent as zero
						// handles.
						if (property.Key == null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42061444));
						if (property.Value == null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42290603));
						WriteProperty(handle, property.Key, property.Value, ref table); }
					return handle; }
				sbytes = value as IEnumerable<sbyte>;
				// The runtime lets a byte[] cast to IEnumerable<sbyte> through array covariance,
				// so byte arrays are excluded here and reach the unsigned branch. The ushort[],
				// uint[] and ulong[] checks below work the same way.
				if (sbytes != null && value.GetType() != typeof(byte[])) {
					index = table == null ? -1 : table.IndexOfKey(sbytes); if (index >= 0) { entry = table[index]; return entry.Value; }
					handle = CreateArray(GetCount<sbyte>(sbytes), 0);
					if (sbyteWriter == null) sbyteWriter = ActionCache.SByteWriter ?? (ActionCache.SByteWriter = WriteSByte);
					// Batch size times element size is 128 bytes in each typed branch: 128
					// one-byte, 64 two-byte, 32 four-byte or 16 eight-byte elements.
					WriteElements<sbyte>(ElementType.Int8, handle, sbytes, 128, Marshal.SizeOf(typeof(sbyte)), sbyteWriter, null);
					// Typed arrays are recorded only after their elements are written, since
					// numeric elements cannot refer back to them.
					EnsureTable(ref table); table.Append(value, handle); return handle; }
				bytes = value as IEnumerable<byte>;
				if (bytes != null) {
					index = table == null ? -1 : table.IndexOfKey(bytes); if (index >= 0) { entry = table[index]; return entry.Value; }
					handle = CreateArray(GetCount<byte>(bytes), 1);
					if (byteWriter == null) byteWriter = ActionCache.ByteWriter ?? (ActionCache.ByteWriter = NativeInterop.WriteByteAt);
					WriteElements<byte>(ElementType.UInt8, handle, bytes, 128, Marshal.SizeOf(typeof(byte)), byteWriter, null);
					EnsureTable(ref table); table.Append(value, handle); return handle; }
				shorts = value as IEnumerable<short>;
				if (shorts != null && value.GetType() != typeof(ushort[])) {
					index = table == null ? -1 : table.IndexOfKey(shorts); if (index >= 0) { entry = table[index]; return entry.Value; }
					handle = CreateArray(GetCount<short>(shorts), 3);
					if (shortWriter == null) shortWriter = ActionCache.ShortWriter ?? (ActionCache.ShortWriter = NativeInterop.WriteInt16At);
					WriteElements<short>(ElementType.Int16, handle, shorts, 64, Marshal.SizeOf(typeof(short)), shortWriter, null);
					EnsureTable(ref table); table.Append(value, handle); return handle; }
				ushorts = value as IEnumerable<ushort>;
				if (ushorts != null) {
					index = table == null ? -1 : table.IndexOfKey(ushorts); if (index >= 0) { entry = table[index]; return entry.Value; }
					handle = CreateArray(GetCount<ushort>(ushorts), 4);
					if (ushortWriter == null) ushortWriter = ActionCache.UShortWriter ?? (ActionCache.UShortWriter = WriteUShort);
					WriteElements<ushort>(ElementType.UInt16, handle, ushorts, 64, Marshal.SizeOf(typeof(ushort)), ushortWriter, null);
					EnsureTable(ref table); table.Append(value, handle); return handle; }
				ints = value as IEnumerable<int>;
				if (ints != null && value.GetType() != typeof(uint[])) {
					index = table == null ? -1 : table.IndexOfKey(ints); if (index >= 0) { entry = table[index]; return entry.Value; }
					handle = CreateArray(GetCount<int>(ints), 5);
					if (intWriter == null) intWriter = ActionCache.IntWriter ?? (ActionCache.IntWriter = NativeInterop.WriteInt32At);
					WriteElements<int>(ElementType.Int32, handle, ints, 32, IntSize, intWriter, null);
					EnsureTable(ref table); table.Append(value, handle); return handle; }
				uints = value as IEnumerable<uint>;
				if (uints != null) {
					index = table == null ? -1 : table.IndexOfKey(uints); if (index >= 0) { entry = table[index]; return entry.Value; }
					handle = CreateArray(GetCount<uint>(uints), 6);
					if (uintWriter == null) uintWriter = ActionCache.UIntWriter ?? (ActionCache.UIntWriter = WriteUInt);
					WriteElements<uint>(ElementType.UInt32, handle, uints, 32, IntSize, uintWriter, null);
					EnsureTable(ref table); table.Append(value, handle); return handle; }
				longs = value as IEnumerable<long>;
				if (longs != null && value.GetType() != typeof(ulong[])) {
					index = table == null ? -1 : table.IndexOfKey(longs); if (index >= 0) { entry = table[index]; return entry.Value; }
					handle = CreateArray(GetCount<long>(longs), 8);
					if (longWriter == null) longWriter = ActionCache.LongWriter ?? (ActionCache.LongWriter = NativeInterop.WriteInt64At);
					WriteElements<long>(ElementType.Int64, handle, longs, 16, Marshal.SizeOf(typeof(long)), longWriter, null);
					EnsureTable(ref table); table.Append(value, handle); return handle; }
				ulongs = value as IEnumerable<ulong>;
				if (ulongs != null) {
					index = table == null ? -1 : table.IndexOfKey(ulongs); if (index >= 0) { entry = table[index]; return entry.Value; }
					handle = CreateArray(GetCount<ulong>(ulongs), 8);
					if (ulongWriter == null) ulongWriter = ActionCache.ULongWriter ?? (ActionCache.ULongWriter = WriteULong);
					WriteElements<ulong>(ElementType.UInt64, handle, ulongs, 16, Marshal.SizeOf(typeof(ulong)), ulongWriter, null);
					EnsureTable(ref table); table.Append(value, handle); return handle; }
				floats = value as IEnumerable<float>;
				if (floats != null) {
					index = table == null ? -1 : table.IndexOfKey(floats); if (index >= 0) { entry = table[index]; return entry.Value; }
					handle = CreateArray(GetCount<float>(floats), 7);
					if (floatWriter == null) floatWriter = ActionCache.FloatWriter ?? (ActionCache.FloatWriter = NativeInterop.WriteSingleAt);
					WriteElements<float>(ElementType.Float32, handle, floats, 32, Marshal.SizeOf(typeof(float)), floatWriter, null);
					EnsureTable(ref table); table.Append(value, handle); return handle; }
				doubles = value as IEnumerable<double>;
				if (doubles != null) {
					index = table == null ? -1 : table.IndexOfKey(doubles); if (index >= 0) { entry = table[index]; return entry.Value; }
					handle = CreateArray(GetCount<double>(doubles), 8);
					if (doubleWriter == null) doubleWriter = ActionCache.DoubleWriter ?? (ActionCache.DoubleWriter = NativeInterop.WriteDoubleAt);
					WriteElements<double>(ElementType.Float64, handle, doubles, 16, Marshal.SizeOf(typeof(double)), doubleWriter, null);
					EnsureTable(ref table); table.Append(value, handle); return handle; }
				decimals = value as IEnumerable<decimal>;
				if (decimals != null) {
					index = table == null ? -1 : table.IndexOfKey(decimals); if (index >= 0) { entry = table[index]; return entry.Value; }
					// Each decimal becomes a native number handle, so a batch holds pointer-sized
					// handles sent as ElementType.Value. Sixteen handles fill 128 bytes on 64-bit.
					handle = CreateArray(GetCount<decimal>(decimals), 8);
					if (decimalWriter == null) decimalWriter = WriteDecimal;
					WriteElements<decimal>(ElementType.Value, handle, decimals, 16, PointerSize, null, decimalWriter);
					EnsureTable(ref table); table.Append(value, handle); return handle; }
				objects = value as IEnumerable<object>;
				if (objects != null) {
					index = table == null ? -1 : table.IndexOfKey(objects); if (index >= 0) { entry = table[index]; return entry.Value; }
					// Creates a plain array with kind -1 and records it before the items are
					// marshaled, so an item that is the sequence itself maps back to this handle.
					handle = CreateArray(GetCount<object>(objects), -1);
					EnsureTable(ref table); table.Append(value, handle);
					items = null; IntPtr itemsAddress = IntPtr.Zero; index = 0; count = 0;
					foreach (object item in objects) {
						if (item == null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42027646));
						// Handles are gathered in a managed array and copied into the buffer only
						// before each flush. Marshaling an item writes into the shared buffer and
						// would overwrite handles placed there earlier.
						if (items == null) { items = new IntPtr[16]; itemsAddress = IntPtr.Add(buffer, GetArgumentOffset() + PointerSize + IntSize * 4); }
						items[count] = MarshalValue(item, ref table);
						// Flushes every 16 items with their starting index: 40 items go out at 0
						// and 16, and the final 8 at 32 below.
						if (++count >= items.Length) { NativeInterop.CopyArray(items, 0, itemsAddress, count); FlushElements(ElementType.Value, handle, index, count); index += count; count = 0; } }
					if (count > 0) { NativeInterop.CopyArray(items, 0, itemsAddress, count); FlushElements(ElementType.Value, handle, index, count); }
					return handle; }
				break; }

			return IntPtr.Zero; }

		/// <summary>
		/// Signed or unsigned variants reuse the same-width writers by reinterpreting bits, so
		/// sbyte -1 is written as the byte 255.
		/// </summary>
		static void WriteSByte(IntPtr address, int offset, sbyte number) { NativeInterop.WriteByteAt(address, offset, (byte)number); }
		static void WriteUShort(IntPtr address, int offset, ushort number) { NativeInterop.WriteInt16At(address, offset, (short)number); }
		static void WriteUInt(IntPtr address, int offset, uint number) { NativeInterop.WriteInt32At(address, offset, (int)number); }
		static void WriteULong(IntPtr address, int offset, ulong number) { NativeInterop.WriteInt64At(address, offset, (long)number); }
		/// <summary>
		/// Uses the same int-or-double rule as the Decimal case. CreateNumber writes only in the
		/// argument area, which lies before the element area, so earlier elements of the batch
		/// survive.
		/// </summary>
		ElementType WriteDecimal(IntPtr address, int offset, decimal number) { NativeInterop.WriteIntPtrAt(address, offset, number <= Int32.MaxValue && number >= Int32.MinValue && number == decimal.Truncate(number) ? CreateNumber(decimal.ToInt32(number)) : CreateNumber((double)number)); return ElementType.Value; }

		public IntPtr CreateEmptyObject() { IntPtr handle = CallNative(NativeCallCode.NewObject); if (handle == IntPtr.Zero) throw IGException.Create(ManifestStrings.ResolveString(-42290528)); return handle; }

		/// <summary>
		/// Only sequences that expose a count are counted. Any other enumerable gives a length of 0
		/// to CreateArray, though its elements are still written.
		/// </summary>
		int GetCount<T>(IEnumerable<T> items) { ICollection<T> collection = items as ICollection<T>; if (collection != null) return Math.Max(0, collection.Count); IReadOnlyCollection<T> readOnly = items as IReadOnlyCollection<T>; if (readOnly != null) return Math.Max(0, readOnly.Count); return 0; }

		/// <summary>
		/// A non-negative kind creates a typed array of that kind; -1 creates a plain array.
		/// </summary>
		IntPtr CreateArray(int length, int elementKind) { NativeInterop.WriteInt32At(buffer, GetArgumentOffset(), length); IntPtr handle; if (elementKind >= 0) { NativeInterop.WriteInt32At(buffer, GetArgumentOffset() + IntSize, elementKind); handle = CallNative(NativeCallCode.NewTypedArray); } else handle = CallNative(NativeCallCode.NewArray); if (handle == IntPtr.Zero) throw IGException.Create(ManifestStrings.ResolveString(-42290530)); return handle; }

		/// <summary>
		/// A typed T[] is sent in one call: a pinned pointer to the array, with the last header
		/// field set to 1. Other sequences are written into the buffer after the header and flushed
		/// every batchSize items. Either writer stores a raw element, or converter creates a handle
		/// and reports its type. Example: 300 bytes with a batch of 128 flush at starts 0, 128 and
		/// 256, the last holding 44.
		/// </summary>
		void WriteElements<T>(ElementType type, IntPtr array, IEnumerable<T> items, int batchSize, int itemSize, System.Action<IntPtr, int, T> writer, System.Func<IntPtr, int, T, ElementType> converter) {
			int pending, offset; bool failed;
			T[] values = type != ElementType.Value ? items as T[] : null;
			if (values != null) {
				if (values.Length == 0) return;
				NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), array);
				NativeInterop.WriteInt32At(buffer, GetArgumentOffset() + PointerSize, 0);
				NativeInterop.WriteInt32At(buffer, GetArgumentOffset() + PointerSize + IntSize, values.Length);
				NativeInterop.WriteInt32At(buffer, GetArgumentOffset() + PointerSize + IntSize * 2, (int)type);
				NativeInterop.WriteInt32At(buffer, GetArgumentOffset() + PointerSize + IntSize * 3, 1);
				array = CallNativeWithBuffer(NativeCallCode.SetTypedElements, values, (PointerSize + IntSize * 4));
				// Success is the -1 status, as for every status-only call here.
				failed = array.ToInt32() != -1; }
			else {
				failed = false; offset = GetArgumentOffset() + PointerSize + IntSize * 4; int start = 0; pending = 0;
				foreach (T item in items) {
					if (writer != null) writer(buffer, offset, item); else type = converter(buffer, offset, item);
					offset += itemSize;
					// After a flush, offset moves back to the first element position so the buffer
					// is reused; a failed flush stops the enumeration.
					if (++pending >= batchSize) { if (failed = FlushElements(type, array, start, pending)) break; start += pending; offset -= itemSize * pending; pending = 0; } }
				if (!failed && pending > 0) failed = FlushElements(type, array, start, pending); }
			if (failed) throw IGException.Create(ManifestStrings.ResolveString(-42290441)); }

		/// <summary>
		/// Header: array, start index, count, element type, then 0 for elements that follow in the
		/// buffer. Value elements use SetElements and typed ones SetTypedElements. Returns true on
		/// failure.
		/// </summary>
		bool FlushElements(ElementType type, IntPtr array, int start, int count) { NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), array); NativeInterop.WriteInt32At(buffer, GetArgumentOffset() + PointerSize, start); NativeInterop.WriteInt32At(buffer, GetArgumentOffset() + PointerSize + IntSize, count); NativeInterop.WriteInt32At(buffer, GetArgumentOffset() + PointerSize + IntSize * 2, (int)type); NativeInterop.WriteInt32At(buffer, GetArgumentOffset() + PointerSize + IntSize * 3, 0); array = CallNative((type == ElementType.Value ? NativeCallCode.SetElements : NativeCallCode.SetTypedElements)); return array.ToInt32() != -1; }

		/// <summary>
		/// Arguments must already be in the buffer. The result is either a handle, where zero means
		/// failure, or a status, where -1 means success.
		/// </summary>
		protected IntPtr CallNative(NativeCallCode code) { NativeInterop.WriteInt32At(buffer, (int)code); NativeInterop.WriteInt32At(buffer, IntSize, 0); return NativeHandle5.Call(module, entryPoint); }

		/// <summary>
		/// The data stays pinned only for the call, and its address goes at the given offset past
		/// the argument start. The pin is freed even if the call throws.
		/// </summary>
		protected IntPtr CallNativeWithBuffer(NativeCallCode code, object data, int offset) { GCHandle pin; pin = default(GCHandle); try { pin = NativeInterop.AllocGCHandle(data, GCHandleType.Pinned); NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset() + offset, NativeInterop.GetPinnedObjectAddress(ref pin)); return CallNative(code); } finally { if (pin.IsAllocated) NativeInterop.FreeGCHandle(ref pin); } }

		public IntPtr CreateNumber(double number) { NativeInterop.WriteDoubleAt(buffer, GetArgumentOffset(), number); IntPtr handle = CallNative(NativeCallCode.NewDouble); if (handle == IntPtr.Zero) throw IGException.Create(ManifestStrings.ResolveString(-42290396)); return handle; }

		public IntPtr CreateNumber(int number) { NativeInterop.WriteInt32At(buffer, GetArgumentOffset(), number); IntPtr handle = CallNative(NativeCallCode.NewInt32); if (handle == IntPtr.Zero) throw IGException.Create(ManifestStrings.ResolveString(-42290396)); return handle; }

		/// <summary>
		/// Values outside int range are sent as doubles, so 5000000000 becomes a double.
		/// </summary>
		public IntPtr CreateNumber(long number) { if (number > Int32.MaxValue || number < Int32.MinValue) return CreateNumber((double)number); return CreateNumber((int)number); }

		/// <summary>
		/// The length is written one pointer past the argument start, and the pinned string's
		/// address at the argument start.
		/// </summary>
		public IntPtr CreateString(string text) { NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset() + PointerSize, new IntPtr(text.Length)); IntPtr handle = CallNativeWithBuffer(NativeCallCode.NewString, text, 0); if (handle == IntPtr.Zero) throw IGException.Create(ManifestStrings.ResolveString(-42290432)); return handle; }

		/// <summary>
		/// A fresh table per top-level value, so shared references are found only within one value
		/// graph.
		/// </summary>
		public IntPtr CreateValue(object value) { ParallelKeyValueList<object, IntPtr> table = null; return MarshalValue(value, ref table); }

		/// <summary>
		/// Getters of this shape send the value at the argument start. After the -1 status check,
		/// they read the result one pointer later.
		/// </summary>
		public bool GetBoolean(IntPtr value) { NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), value); value = CallNative(NativeCallCode.ReadBoolean); if (value.ToInt32() != -1) throw IGException.Create(ManifestStrings.ResolveString(-42290324)); return NativeInterop.ReadInt32At(buffer, GetArgumentOffset() + PointerSize) != 0; }

		public double GetDouble(IntPtr value) { NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), value); value = CallNative(NativeCallCode.ReadDouble); if (value.ToInt32() != -1) throw IGException.Create(ManifestStrings.ResolveString(-42290358)); return NativeInterop.ReadDoubleAt(buffer, GetArgumentOffset() + PointerSize); }

		public int GetInt32(IntPtr value) { NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), value); value = CallNative(NativeCallCode.ReadInt32); if (value.ToInt32() != -1) throw IGException.Create(ManifestStrings.ResolveString(-42290346)); return NativeInterop.ReadInt32At(buffer, GetArgumentOffset() + PointerSize); }

		public int GetLength(IntPtr value) { NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), value); value = CallNative(NativeCallCode.ReadLength); if (value.ToInt32() != -1) throw IGException.Create(ManifestStrings.ResolveString(-42290241)); return NativeInterop.ReadInt32At(buffer, GetArgumentOffset() + PointerSize); }

		/// <summary>
		/// Text arrives through a callback. A lazily created capture object's function pointer goes
		/// in the second argument, and its collected text is taken after success.
		/// </summary>
		public string GetString(IntPtr value) { if (stringCapture == null) stringCapture = new WebAlvetor.IG.Internal.Gecko.GeckoWorker.NativeStringCapture(); NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), value); NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset() + PointerSize, NativeInterop.GetFunctionPointerForDelegate(stringCapture.GetCallback())); NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset() + PointerSize * 2, IntPtr.Zero); value = CallNative(NativeCallCode.ReadString); if (value.ToInt32() != -1) throw IGException.Create(ManifestStrings.ResolveString(-42290432)); return stringCapture.TakeResult(); }

		public ValueKind GetValueKind(IntPtr value) { NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), value); value = CallNative(NativeCallCode.ReadValueKind); if (value.ToInt32() != -1) throw IGException.Create(ManifestStrings.ResolveString(-42290277)); return (ValueKind)NativeInterop.ReadInt32At(buffer, GetArgumentOffset() + PointerSize); }

		public IntPtr CreateFunctionHandle(IntPtr value) { NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), value); value = CallNative(NativeCallCode.NewFunctionHandle); if (value == IntPtr.Zero) throw IGException.Create(ManifestStrings.ResolveString(-42290181)); return value; }

		public IntPtr CreateArrayHandle(IntPtr value) { NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), value); value = CallNative(NativeCallCode.NewArrayHandle); if (value == IntPtr.Zero) throw IGException.Create(ManifestStrings.ResolveString(-42290209)); return value; }

		public IntPtr CreateDateHandle(IntPtr value) { NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), value); value = CallNative(NativeCallCode.NewDateHandle); if (value == IntPtr.Zero) throw IGException.Create(ManifestStrings.ResolveString(-42291150)); return value; }

		public IntPtr CreateRegExpHandle(IntPtr value) { NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), value); value = CallNative(NativeCallCode.NewRegExpHandle); if (value == IntPtr.Zero) throw IGException.Create(ManifestStrings.ResolveString(-42291183)); return value; }

		public bool TestProperty(IntPtr target, IntPtr key) { NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), target); NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset() + PointerSize, key); target = CallNative(NativeCallCode.TestProperty); if (target.ToInt32() != -1) throw IGException.Create(ManifestStrings.ResolveString(-42291084)); return NativeInterop.ReadInt32At(buffer, GetArgumentOffset() + PointerSize * 2) != 0; }

		public IntPtr GetGlobalObject() { IntPtr handle = CallNative(NativeCallCode.GetGlobalObject); if (handle == IntPtr.Zero) throw IGException.Create(ManifestStrings.ResolveString(-42291038)); return handle; }

		public IntPtr GetProperty(IntPtr target, string name) { NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), target); target = CallNativeWithBuffer(NativeCallCode.GetProperty, name, PointerSize); if (target == IntPtr.Zero) throw IGException.Create(ManifestStrings.ResolveString(-42291071)); return target; }

		public void SetNamedProperty(IntPtr target, string name, IntPtr value) { NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), target); NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset() + PointerSize * 2, value); target = CallNativeWithBuffer(NativeCallCode.SetProperty, name, PointerSize); if (target.ToInt32() != -1) throw IGException.Create(ManifestStrings.ResolveString(-42290973)); }

		/// <summary>
		/// HasNamedProperty and GetNamedProperty send the same QueryProperty call. This one treats
		/// the return as a status and reads a flag two pointers in; GetNamedProperty treats it as a
		/// handle, where zero means failure.
		/// </summary>
		public bool HasNamedProperty(IntPtr target, string name) { NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), target); target = CallNativeWithBuffer(NativeCallCode.QueryProperty, name, PointerSize); if (target.ToInt32() != -1) throw IGException.Create(ManifestStrings.ResolveString(-42290995)); return NativeInterop.ReadInt32At(buffer, GetArgumentOffset() + PointerSize * 2) != 0; }

		public IntPtr GetNamedProperty(IntPtr target, string name) { NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), target); target = CallNativeWithBuffer(NativeCallCode.QueryProperty, name, PointerSize); if (target == IntPtr.Zero) throw IGException.Create(ManifestStrings.ResolveString(-42290899)); return target; }

		public void WritePropertyValue(IntPtr target, string name, object value) { ParallelKeyValueList<object, IntPtr> table = null; WriteProperty(target, name, value, ref table); }

		/// <summary>
		/// Up to 128 / PointerSize arguments, 16 on 64-bit, go inline after the header with mode 0.
		/// More are gathered into a pinned managed array sent with mode 1. If arguments yields more
		/// or fewer handles than count, no call is made and an exception is thrown.
		/// </summary>
		public IntPtr CallWithArguments(IntPtr function, IEnumerable<INativeObject> arguments, int count) {
			int written = 0;
			NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), function);
			NativeInterop.WriteInt32At(buffer, GetArgumentOffset() + PointerSize, count);
			if (count > (128 / PointerSize)) {
				IntPtr[] handles = new IntPtr[count];
				foreach (INativeObject argument in arguments) { if (written >= count) { written = -1; break; } handles[written] = argument.GetNativeHandle(); ++written; }
				if (written == count) { NativeInterop.WriteInt32At(buffer, GetArgumentOffset() + PointerSize + IntSize, 1); function = CallNativeWithBuffer(NativeCallCode.Call, handles, PointerSize + IntSize * 2); } }
			else {
				int offset = GetArgumentOffset() + PointerSize + IntSize * 2;
				foreach (INativeObject argument in arguments) { if (written >= count) { written = -1; break; } NativeInterop.WriteIntPtrAt(buffer, offset, argument.GetNativeHandle()); offset += PointerSize; ++written; }
				if (written == count) { NativeInterop.WriteInt32At(buffer, GetArgumentOffset() + PointerSize + IntSize, 0); function = CallNative(NativeCallCode.Call); } }
			if (written != count) throw IGException.Create(ManifestStrings.ResolveString(-42290942));
			return function; }

		/// <summary>
		/// After the -1 status, outputs are read one, two and three pointers past the argument
		/// start.
		/// </summary>
		public void GetFunctionInfo(IntPtr function, out IntPtr first, out IntPtr second, out bool flag) { NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), function); function = CallNative(NativeCallCode.GetFunctionInfo); if (function.ToInt32() != -1) throw IGException.Create(ManifestStrings.ResolveString(-42290846)); first = NativeInterop.ReadIntPtrAt(buffer, GetArgumentOffset() + PointerSize); second = NativeInterop.ReadIntPtrAt(buffer, GetArgumentOffset() + PointerSize * 2); flag = NativeInterop.ReadInt32At(buffer, GetArgumentOffset() + PointerSize * 3) != 0; }

		public IntPtr CreateSymbolHandle() { IntPtr handle = CallNative(NativeCallCode.NewSymbol); if (handle == IntPtr.Zero) throw IGException.Create(ManifestStrings.ResolveString(-42290880)); return handle; }

		public int GetStatus(IntPtr value) { NativeInterop.WriteIntPtrAt(buffer, GetArgumentOffset(), value); value = CallNative(NativeCallCode.GetStatus); if (value.ToInt32() != -1) throw IGException.Create(ManifestStrings.ResolveString(-42290779)); return NativeInterop.ReadInt32At(buffer, GetArgumentOffset() + PointerSize); } } }
