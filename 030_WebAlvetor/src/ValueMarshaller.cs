/*
 * Turns .NET values into handles of a native script engine and drives that engine through one
 * shared scratch block, and also wraps native arrays of handles as read-only lists. ExecuteBinding
 * starts a ScriptRunner whose window callback feeds a MessageDispatcher. A Start message builds a
 * FunctionBinder through the factory and attaches it to the context and block that the message
 * carries, a Result message captures the returned text, and a Query message is answered with a
 * flag. Every ValueMarshaller operation writes an opcode and its arguments into ScratchBase, calls
 * ObjectStore.ejc, and reads results back from the same block, so calls must not overlap and each
 * caller must read its outputs before the next operation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.ImageGlue.Internal;
using sc = WebAlvetor.IG.Internal.Gecko.GeckoWorker;

internal static partial class ScriptBridge
{
	/// <summary>
	/// Runs source under a new ScriptRunner and returns the text from a Result message. The result
	/// is null if no such message arrived or if its pointer was zero. The dispatcher collects every
	/// message the runner sends while rja runs, so Binder and ResultText only mean something after
	/// that call returns.
	/// </summary>
	public static string ExecuteBinding<CallT, ValueT> (ObjectStore store, string source, ScriptBridge.IBinderFactory <CallT, ValueT> factory, object argument) where ValueT : class, ScriptBridge.INativeValue
	{
		// The dispatcher keeps the factory and argument until a Start message asks it to build the
		// binder.
		ScriptBridge.MessageDispatcher <CallT, ValueT> dispatcher = new ScriptBridge.MessageDispatcher <CallT, ValueT> (factory, argument);
		ScriptRunner runner = new ScriptRunner (new WindowCallback (dispatcher.Dispatch));
		store.SetInfo (store.ekv (), StringTable.anny (1402679853) + runner.riz (), source);
		runner.rja ();
		// Binder stays null unless a Start message arrived. KeepCallbackAlive runs before Release,
		// which clears the callback field, so the delegate given to native code stays reachable
		// until the run is over.
		if (dispatcher.Binder != null) {
			dispatcher.Binder.KeepCallbackAlive ();
			dispatcher.Binder.Release ();
		}
		return dispatcher.ResultText;
	}
	
	internal abstract partial class ValueMarshaller
	{
		/// <summary>
		/// Base for every engine request. In the scratch block the first int slot holds the opcode
		/// and the second holds zero, and arguments start at GetArgumentOffset. Replies come in two
		/// forms: a handle, where zero means failure, or a status, where -1 means success and
		/// outputs sit in later argument slots.
		/// </summary>
		internal static readonly int PointerSize = Marshal.SizeOf (typeof (IntPtr));
		internal static readonly int IntSize = Marshal.SizeOf (typeof (int));
		/// <summary>
		/// CountItems uses these counters only for sequences that do not expose a Count. There is
		/// one counter per element type, and all of them share counterState.
		/// </summary>
		ArrayCounter.CounterState counterState;
		ArrayCounter sbyteCounter, byteCounter, shortCounter, ushortCounter, intCounter, uintCounter, longCounter, ulongCounter, floatCounter, doubleCounter, decimalCounter, objectCounter;
		/// <summary>
		/// Set by Attach. InvokeOperation passes it, together with dispatchPointer, to
		/// ObjectStore.ejc on every request.
		/// </summary>
		AtomContext context;
		IntPtr dispatchPointer;
		/// <summary>
		/// The four cached engine singletons start as IntPtr.Zero, which their getters read as "not
		/// fetched yet".
		/// </summary>
		protected IntPtr ScratchBase, UndefinedValue, NullValue, TrueValue, FalseValue;
		/// <summary>
		/// These are per-instance copies of the CachedDelegates fields, so each element type's
		/// writer delegate is looked up once per marshaller.
		/// </summary>
		Action <IntPtr,int,sbyte> sbyteWriter;
		Action <IntPtr,int,byte> byteWriter;
		Action <IntPtr,int,short> shortWriter;
		Action <IntPtr,int,ushort> ushortWriter;
		Action <IntPtr,int,int> intWriter;
		Action <IntPtr,int,uint> uintWriter;
		Action <IntPtr,int,long> longWriter;
		Action <IntPtr,int,ulong> ulongWriter;
		Action <IntPtr,int,float> floatWriter;
		Action <IntPtr,int,double> doubleWriter;
		/// <summary>
		/// Unlike the other writers, this one returns an ElementKind and is bound to the instance,
		/// because it calls PushNumber on this marshaller. Release sets it back to null.
		/// </summary>
		protected Func <IntPtr,int,decimal,ElementKind> DecimalWriter;
		
		/// <summary>
		/// Must run before any other operation. The block holds the dispatch pointer at offset 0
		/// and the scratch pointer at PointerSize. Only a zero scratch pointer is rejected here.
		/// </summary>
		public void Attach (AtomContext atomContext, IntPtr block)
		{
			context = atomContext;
			dispatchPointer = MemoryHelper.moi (block);
			ScratchBase = MemoryHelper.moi (block, ValueMarshaller.PointerSize);
			if (ScratchBase == IntPtr.Zero) {
				throw new ArgumentNullException (StringTable.anny (1402670824));
			}
		}
		
		/// <summary>
		/// The argument area begins after the two int slots used by InvokeOperation, so it sits at
		/// 8 bytes when IntSize is 4. Every argument and result offset in this class is measured
		/// from here.
		/// </summary>
		protected int GetArgumentOffset ()
		{
			return ValueMarshaller.IntSize * 2;
		}
		
		/// <summary>
		/// Fetched from the engine on first use and cached. A zero reply throws and leaves the
		/// field at zero, so the next call asks again. GetNull, GetTrue and GetFalse follow the
		/// same pattern.
		/// </summary>
		public IntPtr GetUndefined ()
		{
			if (UndefinedValue == IntPtr.Zero) {
				if ((UndefinedValue = InvokeOperation (ValueMarshaller.Opcode.Undefined)) == IntPtr.Zero) {
					throw IGException.Create (StringTable.anny (1402670846));
				}
			}
			return UndefinedValue;
		}
		
		public IntPtr GetNull ()
		{
			if (NullValue == IntPtr.Zero) {
				if ((NullValue = InvokeOperation (ValueMarshaller.Opcode.Null)) == IntPtr.Zero) {
					throw IGException.Create (StringTable.anny (1402670803));
				}
			}
			return NullValue;
		}
		
		public IntPtr GetTrue ()
		{
			if (TrueValue == IntPtr.Zero) {
				if ((TrueValue = InvokeOperation (ValueMarshaller.Opcode.True)) == IntPtr.Zero) {
					throw IGException.Create (StringTable.anny (1402670771));
				}
			}
			return TrueValue;
		}
		
		public IntPtr GetFalse ()
		{
			if (FalseValue == IntPtr.Zero) {
				if ((FalseValue = InvokeOperation (ValueMarshaller.Opcode.False)) == IntPtr.Zero) {
					throw IGException.Create (StringTable.anny (1402670739));
				}
			}
			return FalseValue;
		}
		
		/// <summary>
		/// The map compares keys by reference through ReferenceComparer. Two equal but distinct
		/// collections therefore get separate engine values, while the same instance seen twice
		/// gets one.
		/// </summary>
		protected static HandleMap <TKey, TValue> CreateHandleMap <TKey, TValue> () where TKey : class
		{
			HandleMap <TKey, TValue> map = new HandleMap <TKey, TValue> ();
			map.uxf (new ReferenceComparer <TKey> ());
			return map;
		}
		
		/// <summary>
		/// Chooses a conversion from the value's TypeCode, so value must not be null. The map
		/// records each composite instance already converted in this pass. A hit found through uyb
		/// returns the earlier handle, so repeated and cyclic references share one engine value.
		/// Type codes with no case, and objects matching no branch, yield IntPtr.Zero so that an
		/// override can handle them.
		/// </summary>
		protected virtual IntPtr MarshalValue (object value, ref HandleMap <object, IntPtr> map)
		{
			switch (Type.GetTypeCode (value.GetType ())) {
				case TypeCode.Boolean: return ((bool) value) ? GetTrue () : GetFalse ();
				// A char becomes a one-character string.
				case TypeCode.Char: return PushString (value.ToString ());
				case TypeCode.SByte: return PushNumber ((sbyte) value);
				case TypeCode.Byte: return PushNumber ((byte) value);
				case TypeCode.Int16: return PushNumber ((short) value);
				case TypeCode.UInt16: return PushNumber ((ushort) value);
				case TypeCode.Int32: return PushNumber ((int) value);
				// Values above int.MaxValue take the long overload, which then picks double. For
				// example, 3000000000 goes to PushNumber(long), falls outside int range, and
				// becomes the double 3e9.
				case TypeCode.UInt32: {
					uint number = (uint) value;
					return (number > int.MaxValue) ? PushNumber ((long) number) : PushNumber ((int) number);
				}
				case TypeCode.Int64: return PushNumber ((long) value);
				// Values up to int.MaxValue become integers and larger ones become doubles, which
				// cannot hold every ulong above 2^53 exactly.
				case TypeCode.UInt64: {
					ulong number = (ulong) value;
					return (number > int.MaxValue) ? PushNumber ((double) number) : PushNumber ((int) number);
				}
				case TypeCode.Single: return PushNumber ((float) value);
				case TypeCode.Double: return PushNumber ((double) value);
				// An integral decimal within int range becomes an integer: 42.0m becomes 42. A
				// fraction such as 42.5m, or a value out of range such as 3000000000m, becomes a
				// double.
				case TypeCode.Decimal: {
					decimal number = (decimal) value;
					return ((number <= (new decimal (int.MaxValue))) && (number >= (new decimal (int.MinValue))) && (number == decimal.Truncate (number))) ? PushNumber (decimal.ToInt32 (number)) : PushNumber ((double) number);
				}
				case TypeCode.String: return PushString ((string) value);
				case TypeCode.Object: {
					// Engine values pass through as their existing handle. Undefined and Null map
					// to the cached singletons. An Object kind with a zero handle, or any other
					// kind, throws.
					ScriptBridge.INativeValue native = value as ScriptBridge.INativeValue;
					if (native != null) {
						switch (native.GetKind ()) {
							case INativeValue.ValueKind.Undefined: return GetUndefined ();
							case INativeValue.ValueKind.Null: return GetNull ();
							case INativeValue.ValueKind.Object: {
								IntPtr handle = native.GetHandle ();
								if (handle == IntPtr.Zero) throw new ArgumentException (StringTable.anny (1402670708));
								return handle;
							}
							default: throw new ArgumentException (StringTable.anny (1402670708));
						}
					}
					// Key/value sequences such as dictionaries become plain engine objects. This
					// test comes before the element-type tests, so a type that is both kinds of
					// sequence is treated as an object.
					IEnumerable <KeyValuePair <string,object>> properties = value as IEnumerable <KeyValuePair <string,object>>;
					if (properties != null) {
						int index = (map == null) ? -1 : map.uyb (properties);
						if (index >= 0) {
							KeyValuePair <object,IntPtr> entry = map [index];
							return entry.Value;
						}
						IntPtr target = CreateObject ();
						// The instance is recorded before its properties are written, so a cycle maps back to it.
						tmd (ref map);
						map.uxq (value, target);
						// A null key or value throws in the middle of the loop. The target is
						// already in the map and keeps the properties written before it.
						foreach (KeyValuePair <string,object> property in properties) {
							if (property.Key == null) {
								throw new ArgumentNullException (StringTable.anny (1402965289));
							}
							if (property.Value == null) {
								throw new ArgumentNullException (StringTable.anny (1402670676));
							}
							WriteProperty (target, property.Key, property.Value, ref map);
						}
						return target;
					}
					// Each typed branch counts the items, creates a typed array, writes the
					// elements in chunks and records the array in the map. Recording can come
					// after writing because numbers cannot refer back. byte[] is excluded because
					// the runtime lets a byte[] pass as IEnumerable<sbyte>, and the byte branch
					// below takes it instead.
					IEnumerable <sbyte> sbytes = value as IEnumerable <sbyte>;
					if (sbytes != null && value.GetType () != typeof (byte[])) {
						int index = (map == null) ? -1 : map.uyb (sbytes);
						if (index >= 0) {
							KeyValuePair <object,IntPtr> entry = map [index];
							return entry.Value;
						}
						// The second CreateArray argument is a per-branch type code: 0 sbyte, 1
						// byte, 3 short, 4 ushort, 5 int, 6 uint, 7 float, and 8 for long, ulong,
						// double and decimal.
						IntPtr array = CreateArray (CountItems <sbyte> (ref sbyteCounter, sbytes), 0);
						if (sbyteWriter == null) {
							// The static delegate is built once for all marshallers and then
							// copied into this instance's field.
							if (CachedDelegates.SByteWriter == null) CachedDelegates.SByteWriter = WriteSByte;
							sbyteWriter = CachedDelegates.SByteWriter;
						}
						// Each branch picks chunkSize so that chunkSize times the item size is 128
						// bytes: 128×1, 64×2, 32×4 and 16×8.
						WriteItems <sbyte> (ElementKind.SByte, array, sbytes, 128, Marshal.SizeOf (typeof (sbyte)), sbyteWriter, null);
						tmd (ref map);
						map.uxq (value, array);
						return array;
					}
					IEnumerable <byte> bytes = value as IEnumerable <byte>;
					if (bytes != null) {
						int index = (map == null) ? -1 : map.uyb (bytes);
						if (index >= 0) {
							KeyValuePair <object,IntPtr> entry = map [index];
							return entry.Value;
						}
						IntPtr array = CreateArray (CountItems <byte> (ref byteCounter, bytes), 1);
						if (byteWriter == null) {
							if (CachedDelegates.ByteWriter == null) CachedDelegates.ByteWriter = MemoryHelper.moj;
							byteWriter = CachedDelegates.ByteWriter;
						}
						WriteItems <byte> (ElementKind.Byte, array, bytes, 128, Marshal.SizeOf (typeof (byte)), byteWriter, null);
						tmd (ref map);
						map.uxq (value, array);
						return array;
					}
					IEnumerable <short> shorts = value as IEnumerable <short>;
					// ushort[] is excluded for the same reason as byte[]: it also passes as
					// IEnumerable<short>.
					if (shorts != null && value.GetType () != typeof (ushort[])) {
						int index = (map == null) ? -1 : map.uyb (shorts);
						if (index >= 0) {
							KeyValuePair <object,IntPtr> entry = map [index];
							return entry.Value;
						}
						IntPtr array = CreateArray (CountItems <short> (ref shortCounter, shorts), 3);
						if (shortWriter == null) {
							if (CachedDelegates.ShortWriter == null) CachedDelegates.ShortWriter = MemoryHelper.mok;
							shortWriter = CachedDelegates.ShortWriter;
						}
						WriteItems <short> (ElementKind.Int16, array, shorts, 64, Marshal.SizeOf (typeof (short)), shortWriter, null);
						tmd (ref map);
						map.uxq (value, array);
						return array;
					}
					IEnumerable <ushort> ushorts = value as IEnumerable <ushort>;
					if (ushorts != null) {
						int index = (map == null) ? -1 : map.uyb (ushorts);
						if (index >= 0) {
							KeyValuePair <object,IntPtr> entry = map [index];
							return entry.Value;
						}
						IntPtr array = CreateArray (CountItems <ushort> (ref ushortCounter, ushorts), 4);
						if (ushortWriter == null) {
							if (CachedDelegates.UShortWriter == null) CachedDelegates.UShortWriter = WriteUShort;
							ushortWriter = CachedDelegates.UShortWriter;
						}
						WriteItems <ushort> (ElementKind.UInt16, array, ushorts, 64, Marshal.SizeOf (typeof (ushort)), ushortWriter, null);
						tmd (ref map);
						map.uxq (value, array);
						return array;
					}
					IEnumerable <int> ints = value as IEnumerable <int>;
					// uint[] would otherwise pass as IEnumerable<int>, so it is left for the uint
					// branch.
					if (ints != null && value.GetType () != typeof (uint[])) {
						int index = (map == null) ? -1 : map.uyb (ints);
						if (index >= 0) {
							KeyValuePair <object,IntPtr> entry = map [index];
							return entry.Value;
						}
						IntPtr array = CreateArray (CountItems <int> (ref intCounter, ints), 5);
						if (intWriter == null) {
							if (CachedDelegates.IntWriter == null) CachedDelegates.IntWriter = MemoryHelper.mol;
							intWriter = CachedDelegates.IntWriter;
						}
						WriteItems <int> (ElementKind.Int32, array, ints, 32, ValueMarshaller.IntSize, intWriter, null);
						tmd (ref map);
						map.uxq (value, array);
						return array;
					}
					IEnumerable <uint> uints = value as IEnumerable <uint>;
					if (uints != null) {
						int index = (map == null) ? -1 : map.uyb (uints);
						if (index >= 0) {
							KeyValuePair <object,IntPtr> entry = map [index];
							return entry.Value;
						}
						IntPtr array = CreateArray (CountItems <uint> (ref uintCounter, uints), 6);
						if (uintWriter == null) {
							if (CachedDelegates.UIntWriter == null) CachedDelegates.UIntWriter = WriteUInt;
							uintWriter = CachedDelegates.UIntWriter;
						}
						WriteItems <uint> (ElementKind.UInt32, array, uints, 32, ValueMarshaller.IntSize, uintWriter, null);
						tmd (ref map);
						map.uxq (value, array);
						return array;
					}
					IEnumerable <long> longs = value as IEnumerable <long>;
					// ulong[] would otherwise pass as IEnumerable<long>, so it is left for the
					// ulong branch.
					if (longs != null && value.GetType () != typeof (ulong[])) {
						int index = (map == null) ? -1 : map.uyb (longs);
						if (index >= 0) {
							KeyValuePair <object,IntPtr> entry = map [index];
							return entry.Value;
						}
						IntPtr array = CreateArray (CountItems <long> (ref longCounter, longs), 8);
						if (longWriter == null) {
							if (CachedDelegates.LongWriter == null) CachedDelegates.LongWriter = MemoryHelper.mom;
							longWriter = CachedDelegates.LongWriter;
						}
						WriteItems <long> (ElementKind.Int64, array, longs, 16, Marshal.SizeOf (typeof (long)), longWriter, null);
						tmd (ref map);
						map.uxq (value, array);
						return array;
					}
					IEnumerable <ulong> ulongs = value as IEnumerable <ulong>;
					if (ulongs != null) {
						int index = (map == null) ? -1 : map.uyb (ulongs);
						if (index >= 0) {
							KeyValuePair <object,IntPtr> entry = map [index];
							return entry.Value;
						}
						IntPtr array = CreateArray (CountItems <ulong> (ref ulongCounter, ulongs), 8);
						if (ulongWriter == null) {
							if (CachedDelegates.ULongWriter == null) CachedDelegates.ULongWriter = WriteULong;
							ulongWriter = CachedDelegates.ULongWriter;
						}
						WriteItems <ulong> (ElementKind.UInt64, array, ulongs, 16, Marshal.SizeOf (typeof (ulong)), ulongWriter, null);
						tmd (ref map);
						map.uxq (value, array);
						return array;
					}
					IEnumerable <float> floats = value as IEnumerable <float>;
					if (floats != null) {
						int index = (map == null) ? -1 : map.uyb (floats);
						if (index >= 0) {
							KeyValuePair <object,IntPtr> entry = map [index];
							return entry.Value;
						}
						IntPtr array = CreateArray (CountItems <float> (ref floatCounter, floats), 7);
						if (floatWriter == null) {
							if (CachedDelegates.FloatWriter == null) CachedDelegates.FloatWriter = MemoryHelper.mon;
							floatWriter = CachedDelegates.FloatWriter;
						}
						WriteItems <float> (ElementKind.Single, array, floats, 32, Marshal.SizeOf (typeof (float)), floatWriter, null);
						tmd (ref map);
						map.uxq (value, array);
						return array;
					}
					IEnumerable <double> doubles = value as IEnumerable <double>;
					if (doubles != null) {
						int index = (map == null) ? -1 : map.uyb (doubles);
						if (index >= 0) {
							KeyValuePair <object,IntPtr> entry = map [index];
							return entry.Value;
						}
						IntPtr array = CreateArray (CountItems <double> (ref doubleCounter, doubles), 8);
						if (doubleWriter == null) {
							if (CachedDelegates.DoubleWriter == null) CachedDelegates.DoubleWriter = MemoryHelper.moo;
							doubleWriter = CachedDelegates.DoubleWriter;
						}
						WriteItems <double> (ElementKind.Double, array, doubles, 16, Marshal.SizeOf (typeof (double)), doubleWriter, null);
						tmd (ref map);
						map.uxq (value, array);
						return array;
					}
					IEnumerable <decimal> decimals = value as IEnumerable <decimal>;
					if (decimals != null) {
						int index = (map == null) ? -1 : map.uyb (decimals);
						if (index >= 0) {
							KeyValuePair <object,IntPtr> entry = map [index];
							return entry.Value;
						}
						// Decimals are not copied as raw numbers. Each element becomes its own
						// engine number, and its handle, PointerSize bytes wide, is written as an
						// element of kind Value, 16 handles per chunk.
						IntPtr array = CreateArray (CountItems <decimal> (ref decimalCounter, decimals), 8);
						if (DecimalWriter == null) DecimalWriter = WriteDecimal;
						WriteItems <decimal> (ElementKind.Value, array, decimals, 16, ValueMarshaller.PointerSize, null, DecimalWriter);
						tmd (ref map);
						map.uxq (value, array);
						return array;
					}
					// Any other sequence of reference types, such as object[] or a List<string>
					// seen through covariance, becomes a plain array (type -1). It is mapped
					// before its items are converted, so an array that contains itself maps back
					// to the same handle.
					IEnumerable <object> objects = value as IEnumerable <object>;
					if (objects != null) {
						int index = (map == null) ? -1 : map.uyb (objects);
						if (index >= 0) {
							KeyValuePair <object,IntPtr> entry = map [index];
							return entry.Value;
						}
						IntPtr array = CreateArray (CountItems <object> (ref objectCounter, objects), -1);
						tmd (ref map);
						map.uxq (value, array);
						// Handles are buffered in a managed array because each nested MarshalValue
						// call reuses ScratchBase. They are copied into scratch by moq only right
						// before WriteBlock. For example, 40 items are written as blocks (start 0,
						// count 16), (16, 16) and (32, 8).
						IntPtr[] handles = null;
						IntPtr target = IntPtr.Zero;
						int start = 0, count = 0;
						foreach (object item in objects) {
							// A null item throws and leaves the array partly filled.
							if (item == null) throw new ArgumentNullException (StringTable.anny (1402941779));
							if (handles == null) {
								handles = new IntPtr [16];
								// The item area starts just past WriteBlock's header, which is one
								// pointer and four ints.
								target = IntPtr.Add (ScratchBase, GetArgumentOffset () + ValueMarshaller.PointerSize + (ValueMarshaller.IntSize * 4));
							}
							handles [count] = MarshalValue (item, ref map);
							if ((count = (count + 1)) >= handles.Length) {
								MemoryHelper.moq (handles, 0, target, count);
								WriteBlock (ElementKind.Value, array, start, count);
								start += count;
								count = 0;
							}
						}
						if (count > 0) {
							MemoryHelper.moq (handles, 0, target, count);
							WriteBlock (ElementKind.Value, array, start, count);
						}
						return array;
					}
					break;
				}
			}
			// Zero here means "not handled", not failure; FunctionBinder's override decides what
			// happens next.
			return IntPtr.Zero;
		}
		
		/// <summary>
		/// Creates a new engine object; a zero reply throws.
		/// </summary>
		public IntPtr CreateObject ()
		{
			IntPtr result = InvokeOperation (ValueMarshaller.Opcode.NewObject);
			if (result == IntPtr.Zero) {
				throw IGException.Create (StringTable.anny (1402670639));
			}
			return result;
		}
		
		/// <summary>
		/// An ICollection supplies its Count directly, with negative values clamped to 0. Other
		/// sequences are counted by counter.ajvs, which shares counterState with the other
		/// counters.
		/// </summary>
		int CountItems <T> (ref ArrayCounter counter, IEnumerable <T> items)
		{
			ICollection <T> collection = items as ICollection <T>;
			return (collection == null) ? counter.ajvs <T> (ref counterState, items, 0) : Math.Max (0, collection.Count);
		}
		
		/// <summary>
		/// The count goes in the first argument slot. A type of zero or more also goes in the next
		/// int and requests NewTypedArray; a negative type requests NewArray with only the count. A
		/// zero reply throws.
		/// </summary>
		IntPtr CreateArray (int count, int type)
		{
			MemoryHelper.mol (ScratchBase, GetArgumentOffset (), count);
			IntPtr array;
			if (type >= 0) {
				MemoryHelper.mol (ScratchBase, (GetArgumentOffset () + ValueMarshaller.IntSize), type);
				array = InvokeOperation (ValueMarshaller.Opcode.NewTypedArray);
			}
			else {
				array = InvokeOperation (ValueMarshaller.Opcode.NewArray);
			}
			if (array == IntPtr.Zero) {
				throw IGException.Create (StringTable.anny (1402670617));
			}
			return array;
		}
		
		/// <summary>
		/// Has two paths. A T[] of any kind other than Value is sent in a single call by pinning
		/// the whole array. Every other input is enumerated through the writer or the converter
		/// into the scratch item area, and each chunkSize items are flushed with WriteBlock. For
		/// example, 70 ints from a List&lt;int&gt; with chunk 32 are sent as blocks starting at 0,
		/// 32 and 64, with counts 32, 32 and 6.
		/// </summary>
		void WriteItems <T> (ElementKind kind, IntPtr array, IEnumerable <T> items, int chunkSize, int itemSize, Action <IntPtr,int,T> writer, Func <IntPtr,int,T,ElementKind> converter)
		{
			bool failed;
			T[] values;
			if ((kind != ElementKind.Value) && ((values = (items as T[])) != null)) {
				// An empty array makes no engine call at all.
				if (values.Length == 0) {
					return;
				}
				MemoryHelper.mop (ScratchBase, GetArgumentOffset (), array);
				MemoryHelper.mol (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize), 0);
				MemoryHelper.mol (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize + ValueMarshaller.IntSize), values.Length);
				MemoryHelper.mol (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize + (ValueMarshaller.IntSize * 2)), (int) kind);
				// The header matches WriteBlock's layout, except that this fifth slot holds 1
				// instead of 0. The pinned array's address goes where inline items would start.
				MemoryHelper.mol (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize + (ValueMarshaller.IntSize * 3)), 1);
				array = InvokeWithPinned (ValueMarshaller.Opcode.SetTypedValues, values, ValueMarshaller.PointerSize + (ValueMarshaller.IntSize * 4));
				failed = array.ToInt32 () != -1;
			}
			else {
				failed = false;
				int offset = GetArgumentOffset () + ValueMarshaller.PointerSize + (ValueMarshaller.IntSize * 4);
				int start = 0, count = 0;
				foreach (T item in items) {
					if (writer != null) {
						writer (ScratchBase, offset, item);
					}
					else {
						// DecimalWriter returns the kind it wrote, which is always Value, so the
						// kind of each block follows the converter.
						kind = converter (ScratchBase, offset, item);
					}
					offset += itemSize;
					if ((count = (count + 1)) >= chunkSize) {
						// WriteBlock returns true on failure. The break leaves the remaining items
						// unwritten, and the exception below is raised.
						if (failed = WriteBlock (kind, array, start, count)) {
							break;
						}
						start = (start + count);
						// Winds offset back to the start of the item area, so every chunk reuses
						// the same scratch bytes.
						offset = (offset - (itemSize * count));
						count = 0;
					}
				}
				if (!failed && count > 0) {
					failed = WriteBlock (kind, array, start, count);
				}
			}
			if (failed) {
				throw IGException.Create (StringTable.anny (1402671090));
			}
		}
		
		/// <summary>
		/// Writes the header as array, start, count, kind and a 0 flag meaning the items sit inline
		/// in scratch. Kind Value uses SetValues; any other kind uses SetTypedValues. Returns true
		/// when the reply is anything other than -1.
		/// </summary>
		bool WriteBlock (ElementKind kind, IntPtr array, int start, int count)
		{
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), array);
			MemoryHelper.mol (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize), start);
			MemoryHelper.mol (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize + ValueMarshaller.IntSize), count);
			MemoryHelper.mol (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize + (ValueMarshaller.IntSize * 2)), (int) kind);
			MemoryHelper.mol (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize + (ValueMarshaller.IntSize * 3)), 0);
			array = InvokeOperation (((kind == ElementKind.Value) ? ValueMarshaller.Opcode.SetValues : ValueMarshaller.Opcode.SetTypedValues));
			return array.ToInt32() != -1;
		}
		
		/// <summary>
		/// These writers keep the bits and change only the type: sbyte -1 is stored as byte 255,
		/// and ushort 65535 as short -1.
		/// </summary>
		static void WriteSByte (IntPtr target, int offset, sbyte value)
		{
			MemoryHelper.moj (target, offset, (byte) value);
		}
		
		static void WriteUShort (IntPtr target, int offset, ushort value)
		{
			MemoryHelper.mok (target, offset, (short) value);
		}
		
		static void WriteUInt (IntPtr target, int offset, uint value)
		{
			MemoryHelper.mol (target, offset, (int) value);
		}
		
		static void WriteULong (IntPtr target, int offset, ulong value)
		{
			MemoryHelper.mom (target, offset, (long) value);
		}
		
		/// <summary>
		/// Applies the same int-or-double rule as a scalar decimal, then stores the new number's
		/// handle in the item slot.
		/// </summary>
		ElementKind WriteDecimal (IntPtr target, int offset, decimal value)
		{
			MemoryHelper.mop (target, offset, ((value <= (new decimal (int.MaxValue))) && (value >= (new decimal (int.MinValue))) && (value == decimal.Truncate (value))) ? PushNumber (decimal.ToInt32 (value)) : PushNumber ((double) value));
			return ElementKind.Value;
		}
		
		/// <summary>
		/// Every engine request passes through here. InvokeOperation does not check the reply
		/// itself; callers treat it either as a handle or as the -1 status.
		/// </summary>
		protected IntPtr InvokeOperation (ValueMarshaller.Opcode operation)
		{
			MemoryHelper.mol (ScratchBase, (int) operation);
			MemoryHelper.mol (ScratchBase, ValueMarshaller.IntSize, 0);
			return ObjectStore.ejc (context, dispatchPointer);
		}
		
		/// <summary>
		/// Pins data for the length of the call and puts its address at argument offset plus
		/// offset. The GCHandle is freed in finally even if the call throws, so the engine must not
		/// keep that address.
		/// </summary>
		protected IntPtr InvokeWithPinned (ValueMarshaller.Opcode operation, object data, int offset)
		{
			GCHandle handle;
			handle = default(GCHandle);
			try {
				handle = MemoryHelper.mou (data, GCHandleType.Pinned);
				MemoryHelper.mop (ScratchBase, (GetArgumentOffset () + offset), MemoryHelper.mow (ref handle));
				return InvokeOperation (operation);
			}
			finally {
				if (handle.IsAllocated) MemoryHelper.mov (ref handle);
			}
		}
		
		/// <summary>
		/// Sends the double in the first argument slot; a zero reply throws.
		/// </summary>
		public IntPtr PushNumber (double value)
		{
			MemoryHelper.moo (ScratchBase, GetArgumentOffset (), value);
			IntPtr result = InvokeOperation (ValueMarshaller.Opcode.Double);
			if (result == IntPtr.Zero) {
				throw IGException.Create (StringTable.anny (1402671011));
			}
			return result;
		}
		
		/// <summary>
		/// Sends the int in the first argument slot; a zero reply throws.
		/// </summary>
		public IntPtr PushNumber (int value)
		{
			MemoryHelper.mol (ScratchBase, GetArgumentOffset (), value);
			IntPtr result = InvokeOperation (ValueMarshaller.Opcode.Integer);
			if (result == IntPtr.Zero) {
				throw IGException.Create (StringTable.anny (1402671011));
			}
			return result;
		}
		
		/// <summary>
		/// Picks the int overload when the value fits: -3 stays an integer, while 5000000000
		/// becomes a double.
		/// </summary>
		public IntPtr PushNumber (long value)
		{
			return (value > int.MaxValue || value < int.MinValue) ? PushNumber ((double) value) : PushNumber ((int) value);
		}
		
		/// <summary>
		/// The length, counted in UTF-16 code units, goes in the second pointer slot, and the
		/// pinned string's address goes in the first. text must not be null.
		/// </summary>
		public IntPtr PushString (string text)
		{
			MemoryHelper.mop (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize), new IntPtr (text.Length));
			IntPtr result = InvokeWithPinned (ValueMarshaller.Opcode.String, text, 0);
			if (result == IntPtr.Zero) {
				throw IGException.Create (StringTable.anny (1402670991));
			}
			return result;
		}
		
		/// <summary>
		/// Each top-level call starts with a null map, so identity reuse applies only within one
		/// value graph.
		/// </summary>
		public IntPtr MarshalObject (object value)
		{
			HandleMap <object,IntPtr> map = null;
			return MarshalValue (value, ref map);
		}
		
		/// <summary>
		/// Read operations share one pattern: the handle goes in the first slot, the reply must be
		/// -1, and the value is read from the slot one pointer further on.
		/// </summary>
		public bool ReadBoolean (IntPtr value)
		{
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), value);
			value = InvokeOperation (ValueMarshaller.Opcode.ReadBoolean);
			if (value.ToInt32() != -1) {
				throw IGException.Create (StringTable.anny (1402670955));
			}
			return MemoryHelper.mof (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize)) != 0;
		}
		
		public double ReadDouble (IntPtr value)
		{
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), value);
			value = InvokeOperation (ValueMarshaller.Opcode.ReadDouble);
			if (value.ToInt32() != -1) {
				throw IGException.Create (StringTable.anny (1402670965));
			}
			return MemoryHelper.moh (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize));
		}
		
		public int ReadInt32 (IntPtr value)
		{
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), value);
			value = InvokeOperation (ValueMarshaller.Opcode.ReadInt32);
			if (value.ToInt32() != -1) {
				throw IGException.Create (StringTable.anny (1402670929));
			}
			return MemoryHelper.mof (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize));
		}
		
		public int ReadIndex (IntPtr value)
		{
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), value);
			value = InvokeOperation (ValueMarshaller.Opcode.ReadIndex);
			if (value.ToInt32() != -1) {
				throw IGException.Create (StringTable.anny (1402670906));
			}
			return MemoryHelper.mof (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize));
		}
		
		sc.StringWorker stringWorker;
		
		/// <summary>
		/// The string worker is created lazily and reused. The three pointer slots hold the value,
		/// mnz(aqwj()) from the worker, and zero. After a -1 reply the text is taken from the
		/// worker.
		/// </summary>
		public string ReadString (IntPtr value)
		{
			if (stringWorker == null) stringWorker = new sc.StringWorker ();
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), value);
			MemoryHelper.mop (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize), MemoryHelper.mnz (stringWorker.aqwj ()));
			MemoryHelper.mop (ScratchBase, (GetArgumentOffset () + (ValueMarshaller.PointerSize * 2)), IntPtr.Zero);
			value = InvokeOperation (ValueMarshaller.Opcode.ReadText);
			if (value.ToInt32() != -1) {
				throw IGException.Create (StringTable.anny (1402670991));
			}
			return stringWorker.aqwk ();
		}
		
		public ScriptBridge.StatusCode ReadKind (IntPtr value)
		{
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), value);
			value = InvokeOperation (ValueMarshaller.Opcode.ReadKind);
			if (value.ToInt32() != -1) {
				throw IGException.Create (StringTable.anny (1402670854));
			}
			// The engine's int is cast straight to StatusCode without a range check.
			return (ScriptBridge.StatusCode) MemoryHelper.mof (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize));
		}
		
		/// <summary>
		/// The From conversions take a source handle and return a new handle; a zero reply throws.
		/// </summary>
		public IntPtr CreateObjectFromSource (IntPtr source)
		{
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), source);
			source = InvokeOperation (ValueMarshaller.Opcode.ObjectFrom);
			if (source == IntPtr.Zero) {
				throw IGException.Create (StringTable.anny (1402670310));
			}
			return source;
		}
		
		public IntPtr CreateArrayFromSource (IntPtr source)
		{
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), source);
			source = InvokeOperation (ValueMarshaller.Opcode.ArrayFrom);
			if (source == IntPtr.Zero) {
				throw IGException.Create (StringTable.anny (1402670298));
			}
			return source;
		}
		
		public IntPtr CreateFunctionFromSource (IntPtr source)
		{
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), source);
			source = InvokeOperation (ValueMarshaller.Opcode.FunctionFrom);
			if (source == IntPtr.Zero) {
				throw IGException.Create (StringTable.anny (1402670269));
			}
			return source;
		}
		
		public IntPtr CreateStringFromSource (IntPtr source)
		{
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), source);
			source = InvokeOperation (ValueMarshaller.Opcode.StringFrom);
			if (source == IntPtr.Zero) {
				throw IGException.Create (StringTable.anny (1402670224));
			}
			return source;
		}
		
		/// <summary>
		/// Sends target and key in the first two slots. After a -1 reply the answer is the int two
		/// pointers in, and any nonzero value counts as true.
		/// </summary>
		public bool HasProperty (IntPtr target, IntPtr key)
		{
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), target);
			MemoryHelper.mop (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize), key);
			target = InvokeOperation (ValueMarshaller.Opcode.HasProperty);
			if (target.ToInt32() != -1) {
				throw IGException.Create (StringTable.anny (1402670195));
			}
			return MemoryHelper.mof (ScratchBase, (GetArgumentOffset () + (ValueMarshaller.PointerSize * 2))) != 0;
		}
		
		public IntPtr CreateEmptyObject ()
		{
			IntPtr result = InvokeOperation (ValueMarshaller.Opcode.NewEmptyObject);
			if (result == IntPtr.Zero) {
				throw IGException.Create (StringTable.anny (1402670125));
			}
			return result;
		}
		
		/// <summary>
		/// InvokeWithPinned places the pinned name in the second pointer slot, which is why
		/// name-taking operations put any further arguments from the third slot on.
		/// </summary>
		public IntPtr GetProperty (IntPtr target, string name)
		{
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), target);
			target = InvokeWithPinned (ValueMarshaller.Opcode.GetProperty, name, ValueMarshaller.PointerSize);
			if (target == IntPtr.Zero) {
				throw IGException.Create (StringTable.anny (1402670080));
			}
			return target;
		}
		
		/// <summary>
		/// The value goes in the third pointer slot because the second receives the pinned name.
		/// Any reply other than -1 throws.
		/// </summary>
		public void SetNamedValue (IntPtr target, string name, IntPtr value)
		{
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), target);
			MemoryHelper.mop (ScratchBase, (GetArgumentOffset () + (ValueMarshaller.PointerSize * 2)), value);
			target = InvokeWithPinned (ValueMarshaller.Opcode.SetProperty, name, ValueMarshaller.PointerSize);
			if (target.ToInt32() != -1) {
				throw IGException.Create (StringTable.anny (1402670574));
			}
		}
		
		/// <summary>
		/// Returns the engine's flag from the third pointer slot after a -1 reply.
		/// </summary>
		public bool DeleteProperty (IntPtr target, string name)
		{
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), target);
			target = InvokeWithPinned (ValueMarshaller.Opcode.DeleteProperty, name, ValueMarshaller.PointerSize);
			if (target.ToInt32() != -1) {
				throw IGException.Create (StringTable.anny (1402670540));
			}
			return MemoryHelper.mof (ScratchBase, (GetArgumentOffset () + (ValueMarshaller.PointerSize * 2))) != 0;
		}
		
		public IntPtr GetPropertyValue (IntPtr target, string name)
		{
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), target);
			target = InvokeWithPinned (ValueMarshaller.Opcode.DeleteProperty, name, ValueMarshaller.PointerSize);
			if (target == IntPtr.Zero) {
				throw IGException.Create (StringTable.anny (1402670508));
			}
			return target;
		}
		
		/// <summary>
		/// The map is passed through so that nested values share the caller's identity map.
		/// </summary>
		public abstract void WriteProperty (IntPtr target, string name, object value, ref HandleMap <object,IntPtr> map);
		
		/// <summary>
		/// Starts with a fresh map, so identity reuse is limited to this one property value.
		/// </summary>
		public void SetProperty (IntPtr target, string name, object value)
		{
			HandleMap <object,IntPtr> map = null;
			WriteProperty (target, name, value, ref map);
		}
		
		/// <summary>
		/// The function goes in the first slot, count in the next int, and a mode flag after that.
		/// Arguments must yield exactly count handles; otherwise no call is made and an exception
		/// is thrown. The Call reply is returned as is.
		/// </summary>
		public IntPtr InvokeFunction (IntPtr function, IEnumerable <ScriptBridge.INativeValue> arguments, int count)
		{
			int written = 0;
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), function);
			MemoryHelper.mol (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize), count);
			// 128 / PointerSize is 16 handles on 64-bit and 32 on 32-bit. Up to that many fit
			// inline in scratch with flag 0; larger calls pin a managed handle array and use flag
			// 1.
			if (count > (128 / ValueMarshaller.PointerSize)) {
				IntPtr[] handles = new IntPtr [count];
				foreach (INativeValue argument in arguments) {
					// An extra argument sets written to -1, and too few leaves written below
					// count. Either way the check after the loop throws.
					if (written >= count) {
						written = -1;
						break;
					}
					handles [written] = argument.GetHandle();
					++written;
				}
				if (written == count) {
					MemoryHelper.mol (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize + ValueMarshaller.IntSize), 1);
					function = InvokeWithPinned (ValueMarshaller.Opcode.Call, handles, ValueMarshaller.PointerSize + (ValueMarshaller.IntSize * 2));
				}
			}
			else {
				int offset = (GetArgumentOffset () + ValueMarshaller.PointerSize + (ValueMarshaller.IntSize * 2));
				foreach (INativeValue argument in arguments) {
					if (written >= count) {
						written = -1;
						break;
					}
					MemoryHelper.mop (ScratchBase, offset, argument.GetHandle());
					offset = offset + ValueMarshaller.PointerSize;
					++written;
				}
				if (written == count) {
					MemoryHelper.mol (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize + ValueMarshaller.IntSize), 0);
					function = InvokeOperation (ValueMarshaller.Opcode.Call);
				}
			}
			if (written != count) {
				throw IGException.Create (StringTable.anny (1402670477));
			}
			return function;
		}
		
		/// <summary>
		/// After a -1 reply, the outputs are read from the second and third pointer slots and, as
		/// an int flag, from the fourth.
		/// </summary>
		public void GetPropertyDescriptor (IntPtr target, out IntPtr primary, out IntPtr secondary, out bool flag)
		{
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), target);
			target = InvokeOperation (ValueMarshaller.Opcode.GetDescriptor);
			if (target.ToInt32() != -1) {
				throw IGException.Create (StringTable.anny (1402670445));
			}
			primary = MemoryHelper.moi (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize));
			secondary = MemoryHelper.moi (ScratchBase, (GetArgumentOffset () + (ValueMarshaller.PointerSize * 2)));
			flag = MemoryHelper.mof (ScratchBase, (GetArgumentOffset () + (ValueMarshaller.PointerSize * 3))) != 0;
		}
		
		public IntPtr CreateIterator ()
		{
			IntPtr result = InvokeOperation (ValueMarshaller.Opcode.NewIterator);
			if (result == IntPtr.Zero) {
				throw IGException.Create (StringTable.anny (1402670415));
			}
			return result;
		}
		
		/// <summary>
		/// Returns the int one pointer past the argument offset after a -1 reply.
		/// </summary>
		public int GetLength (IntPtr target)
		{
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), target);
			target = InvokeOperation (ValueMarshaller.Opcode.GetLength);
			if (target.ToInt32() != -1) {
				throw IGException.Create (StringTable.anny (1402670372));
			}
			return MemoryHelper.mof (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize));
		}
		
		/// <summary>
		/// Static fields, so every marshaller in the process shares one delegate per element type.
		/// </summary>
		internal static class CachedDelegates
		{
			public static Action <IntPtr,int,sbyte> SByteWriter;
			public static Action <IntPtr,int,byte> ByteWriter;
			public static Action <IntPtr,int,short> ShortWriter;
			public static Action <IntPtr,int,ushort> UShortWriter;
			public static Action <IntPtr,int,int> IntWriter;
			public static Action <IntPtr,int,uint> UIntWriter;
			public static Action <IntPtr,int,long> LongWriter;
			public static Action <IntPtr,int,ulong> ULongWriter;
			public static Action <IntPtr,int,float> FloatWriter;
			public static Action <IntPtr,int,double> DoubleWriter;
		}
		
		/// <summary>
		/// HandleCallback has this signature, and AtomText.sbe turns it into the pointer given to
		/// the engine.
		/// </summary>
		[UnmanagedFunctionPointer (CallingConvention.StdCall)]
		protected delegate IntPtr NativeCallback (IntPtr scope, IntPtr self, ushort argumentCount, IntPtr arguments, IntPtr data);
	}
	
	internal sealed partial class FunctionBinder <CallT,ValueT> : ScriptBridge.ValueMarshaller where ValueT : class, ScriptBridge.INativeValue
	{
		/// <summary>
		/// Adds managed delegates to the engine as native functions and accessors. ValueFactory
		/// wraps each handle the engine returns.
		/// </summary>
		public readonly ScriptBridge.IValueFactory <ValueT> ValueFactory;
		IBinderFactory <CallT,ValueT> factory;
		/// <summary>
		/// One FunctionEntry per registered delegate, holding its reference count. A slot is
		/// cleared through uxn when its count reaches zero. HandleCallback finds a slot by the
		/// index carried in its data argument.
		/// </summary>
		HandleMap <Func <CallT,object>,FunctionEntry> entries;
		/// <summary>
		/// The delegate is held in a field so the garbage collector keeps it while the engine holds
		/// callbackPointer. It is created at most once until Release resets both fields.
		/// </summary>
		NativeCallback callback;
		IntPtr callbackPointer;
		
		public FunctionBinder (ScriptBridge.IValueFactory <ValueT> valueFactory, IBinderFactory <CallT,ValueT> binderFactory)
		{
			ValueFactory = valueFactory;
			factory = binderFactory;
		}
		
		/// <summary>
		/// Disposes the value factory and drops the decimal writer and the callback. Because
		/// callbackPointer is zero again, a later registration would build a new callback.
		/// </summary>
		public void Release ()
		{
			if (ValueFactory != null) {
				ValueFactory.Dispose ();
			}
			DecimalWriter = null;
			callback = null;
			callbackPointer = IntPtr.Zero;
		}
		
		/// <summary>
		/// Marks callback as reachable up to this point. Dispatch calls it after RunSetUp, and
		/// ExecuteBinding calls it just before Release.
		/// </summary>
		public void KeepCallbackAlive ()
		{
			GC.KeepAlive (callback);
		}
		
		/// <summary>
		/// SetUp is optional. Its call object is built with zero scope, self and arguments and an
		/// argument count of 0, and its result is discarded.
		/// </summary>
		public void RunSetUp ()
		{
			if (factory.SetUp != null) {
				factory.SetUp(factory.NewCall (this, IntPtr.Zero, IntPtr.Zero, (ushort) 0, IntPtr.Zero));
			}
		}
		
		/// <summary>
		/// Builds a flags word: 256 from jof, 512 from joh, 4096 from tor, and 16 or 32 for managed
		/// accessor functions registered in this call. A value that is not an IAccessorInfo gets
		/// 4096 + 512 + 256 = 4864. Slots are target, pinned name, flags, then the handle, or the
		/// getter, setter and invoker.
		/// </summary>
		public override void WriteProperty (IntPtr target, string name, object value, ref HandleMap <object,IntPtr> map)
		{
			int flags = 0;
			IAccessorInfo <CallT> info = value as IAccessorInfo <CallT>;
			if (info != null) {
				if (info.jof()) {
					flags = flags | 256;
				}
				if (info.joh()) {
					flags = flags | 512;
				}
				// Accessor path. Each side uses either a managed delegate, registered through toi,
				// or the engine pointer from JSGet or JSSet.
				if (info.IsAccessor) {
					IntPtr getter, setter, invoker;
					Func <CallT,object> getFunction, setFunction;
					int getIndex = -1, setIndex = -1;
					getFunction = info.joj();
					if (getFunction != null) {
						// A toi result of zero or more means a new registration, which the engine
						// turns into a function during DefineProperty. Only then is the 16 or 32
						// bit set.
						if ((getIndex = toi (getFunction, out getter)) >= 0) {
							flags = flags | 16;
						}
					}
					else {
						getter = info.JSGet;
					}
					setFunction = info.jol();
					if (setFunction != null) {
						if ((setIndex = toi (setFunction, out setter)) >= 0) {
							flags = flags | 32;
						}
					}
					else {
						setter = info.JSSet;
					}
					invoker = IntPtr.Zero;
					// The callback is passed as invoker only when at least one managed side was
					// newly registered.
					if ((flags & (16 + 32)) != 0) {
						if (callbackPointer == IntPtr.Zero) {
							callback = HandleCallback;
							callbackPointer = AtomText.sbe (callback);
						}
						invoker = callbackPointer;
					}
					MemoryHelper.mop (ScratchBase, GetArgumentOffset (), target);
					// The low bit 1 marks an accessor definition.
					MemoryHelper.mol (ScratchBase, (GetArgumentOffset () + (ValueMarshaller.PointerSize * 2)), flags | 1);
					MemoryHelper.mop (ScratchBase, (GetArgumentOffset () + (ValueMarshaller.PointerSize * 3)), getter);
					MemoryHelper.mop (ScratchBase, (GetArgumentOffset () + (ValueMarshaller.PointerSize * 4)), setter);
					MemoryHelper.mop (ScratchBase, (GetArgumentOffset () + (ValueMarshaller.PointerSize * 5)), invoker);
					target = InvokeWithPinned (ValueMarshaller.Opcode.DefineProperty, name, ValueMarshaller.PointerSize);
					// Cleanup runs before the throw below. On failure each new registration gives
					// back its reference, and its slot is cleared at zero. On success the handles
					// the engine left in the getter and setter slots are wrapped and stored in the
					// entries.
					if (getIndex >= 0) {
						FunctionEntry entry = entries.uxo (getIndex);
						if (target.ToInt32() != -1) {
							if ((--entry.RefCount) == 0) entries.uxn (getIndex, null);
						}
						else {
							invoker = MemoryHelper.moi (ScratchBase, (GetArgumentOffset () + (ValueMarshaller.PointerSize * 3)));
							entry.Value = ValueFactory.NewValue (invoker);
						}
					}
					if (setIndex >= 0) {
						FunctionEntry entry = entries.uxo (setIndex);
						if (target.ToInt32() != -1) {
							if ((--entry.RefCount) == 0) entries.uxn (setIndex, null);
						}
						else {
							invoker = MemoryHelper.moi (ScratchBase, (GetArgumentOffset () + (ValueMarshaller.PointerSize * 4)));
							entry.Value = ValueFactory.NewValue (invoker);
						}
					}
					if (target.ToInt32() != -1) {
						throw IGException.Create (StringTable.anny (1402670339));
					}
					return;
				}
				if (info.tor()) {
					flags = flags | 4096;
				}
				// A data property takes its value from pgg; a null value is sent as a zero handle.
				value = info.pgg();
			}
			else {
				flags = 4096 + 512 + 256;
			}
			IntPtr handle;
			handle = (value == null) ? IntPtr.Zero : MarshalValue (value, ref map);
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), target);
			MemoryHelper.mol (ScratchBase, (GetArgumentOffset () + (ValueMarshaller.PointerSize * 2)), flags);
			MemoryHelper.mop (ScratchBase, (GetArgumentOffset () + (ValueMarshaller.PointerSize * 3)), handle);
			target = InvokeWithPinned (ValueMarshaller.Opcode.DefineProperty, name, ValueMarshaller.PointerSize);
			if (target.ToInt32() != -1) {
				throw IGException.Create (StringTable.anny (1402670339));
			}
		}
		
		/// <summary>
		/// Removes the entry whatever its reference count is. ReleaseEntry, by contrast, gives back
		/// one reference.
		/// </summary>
		public void ClearEntry (Func <CallT,object> function)
		{
			int index = (function == null || entries == null) ? -1 : entries.uyb (function);
			if (index < 0) {
				return;
			}
			entries.uxo (index).RefCount = 0;
			entries.uxn (index, null);
		}
		
		public void ReleaseEntry (Func <CallT,object> function)
		{
			int index = (function == null || entries == null) ? -1 : entries.uyb (function);
			if (index < 0) {
				return;
			}
			FunctionEntry entry = entries.uxo (index);
			// The slot is cleared once the count drops to zero or below.
			if ((--entry.RefCount) <= 0) {
				entries.uxn (index, null);
			}
		}
		
		/// <summary>
		/// Entry point for native calls into managed delegates. On 32-bit only the low 16 bits of
		/// data select the slot: 0x00030002 selects slot 2, and that entry's Handle must still
		/// equal the whole 0x00030002. On 64-bit the whole value is the index. A released or
		/// mismatched entry throws.
		/// </summary>
		IntPtr HandleCallback (IntPtr scope, IntPtr self, ushort argumentCount, IntPtr arguments, IntPtr data)
		{
			if (entries == null) {
				throw IGException.Create (StringTable.anny (1402679978));
			}
			int index = (IntPtr.Size < 8) ? (data.ToInt32 () & 0xffff) : ((int) data.ToInt64());
			if (index >= entries.Count) {
				throw IGException.Create (StringTable.anny (1402679978));
			}
			FunctionEntry entry = entries.uxo (index);
			if (entry.RefCount <= 0 || entry.Handle != data) {
				throw IGException.Create (StringTable.anny (1402679997));
			}
			// Builds a fresh call object for each invocation and runs the delegate stored in the
			// slot. A null result returns a zero handle; anything else is converted with a fresh
			// map.
			CallT call = factory.NewCall (this, scope, self, argumentCount, arguments);
			object result = entries.uxm (index)(call);
			if (result == null) {
				return IntPtr.Zero;
			}
			HandleMap <object,IntPtr> map = null;
			return MarshalValue (result, ref map);
		}
		
		/// <summary>
		/// Tries the base conversion first. Zero there means unsupported, so a
		/// Func&lt;CallT,object&gt; is turned into a native function and mapped; anything else
		/// throws.
		/// </summary>
		protected override IntPtr MarshalValue (object value, ref HandleMap <object,IntPtr> map)
		{
			IntPtr handle = base.MarshalValue (value, ref map);
			if (handle != IntPtr.Zero) {
				return handle;
			}
			Func <CallT,object> function = value as Func <CallT,object>;
			if (function != null) {
				int index = (map == null) ? -1 : map.uyb (function);
				if (index >= 0) {
					KeyValuePair <object,IntPtr> entry = map [index];
					return entry.Value;
				}
				handle = GetOrCreateValue (function).GetHandle();
				tmd (ref map);
				map.uxq (value, handle);
				return handle;
			}
			throw new ArgumentException (StringTable.anny (1402670708));
		}
		
		/// <summary>
		/// toi's result decides the path. A value of zero or more is a new slot that still needs a
		/// native function. Any other negative value is the bitwise complement of an existing slot:
		/// -3 gives ~(-3) = 2, and that slot's Value is returned. int.MinValue returns null.
		/// </summary>
		public ValueT GetOrCreateValue (Func <CallT,object> function)
		{
			int index;
			IntPtr handle;
			FunctionEntry entry;
			ValueT result;
			IntPtr pointer;
			index = toi (function, out pointer);
			if (index < 0) {
				if (index > int.MinValue) {
					return entries.uxo (~index).Value;
				}
				else {
					result = default(ValueT);
					return result;
				}
			}
			if (callbackPointer == IntPtr.Zero) {
				callback = HandleCallback;
				callbackPointer = AtomText.sbe (callback);
			}
			// Sends the pointer from toi, the callback and a zero in the first three slots.
			MemoryHelper.mop (ScratchBase, GetArgumentOffset (), pointer);
			MemoryHelper.mop (ScratchBase, (GetArgumentOffset () + ValueMarshaller.PointerSize), callbackPointer);
			MemoryHelper.mop (ScratchBase, (GetArgumentOffset () + (ValueMarshaller.PointerSize * 2)), IntPtr.Zero);
			handle = InvokeOperation (ValueMarshaller.Opcode.NewFunction);
			entry = entries.uxo (index);
			// A failed creation gives back the reference taken by toi before throwing, and clears
			// the slot at zero.
			if (handle == IntPtr.Zero) {
				if ((--entry.RefCount) == 0) entries.uxn (index, null);
				throw IGException.Create (StringTable.anny (1402679915));
			}
			entry.Value = result = ValueFactory.NewValue (handle);
			return result;
		}
		
		/// <summary>
		/// Handle must match the data value the engine passes back to HandleCallback. Value caches
		/// the wrapped engine function.
		/// </summary>
		internal sealed class FunctionEntry
		{
			public int RefCount;
			public IntPtr Handle;
			public ValueT Value;
		}
	}
	
	/// <summary>
	/// Read-only IList over a native block of count pointer-sized handles. Wrappers are created on
	/// demand through CreateItem and cached per index; every mutating member throws
	/// NotSupportedException.
	/// </summary>
	internal abstract class NativeList <T> : IList <T> where T : class, ScriptBridge.INativeValue
	{
		IntPtr itemsPointer;
		int count;
		T[] cache;
		
		protected NativeList (IntPtr items, int length)
		{
			itemsPointer = items;
			count = length;
		}
		
		static int GetEntrySize ()
		{
			return ValueMarshaller.PointerSize;
		}
		
		public int Count {
			get {
				return count;
			}
		}
		
		bool ICollection <T>.IsReadOnly {
			get {
				return true;
			}
		}
		
		public T this [int index] {
			get {
				if (index < 0 || index >= count) {
					throw new ArgumentOutOfRangeException (StringTable.anny (1402679884), index, StringTable.anny (1402983533));
				}
				return GetItem (index);
			}
			set {
				throw new NotSupportedException ();
			}
		}
		
		/// <summary>
		/// The cache array is allocated on first access. A zero handle yields null and is not
		/// cached, so it is read again on the next access.
		/// </summary>
		T GetItem (int index)
		{
			if (cache == null) {
				cache = new T [count];
			}
			if (cache [index] == null) {
				IntPtr handle;
				handle = MemoryHelper.moi (itemsPointer, (NativeList<T>.GetEntrySize () * index));
				if (handle != IntPtr.Zero) {
					cache [index] = CreateItem (handle);
				}
			}
			return cache [index];
		}
		
		protected abstract T CreateItem (IntPtr handle);
		
		public bool Contains (T item)
		{
			return IndexOf (item) >= 0;
		}
		
		/// <summary>
		/// Cached slots are compared with Equals; other slots compare the raw handle, so a null
		/// item matches a zero entry. A match fills an empty cache slot with item, but only when
		/// the cache already exists.
		/// </summary>
		public int IndexOf (T item)
		{
			for (int index = 0; index < count; ++index) {
				bool found;
				if (cache != null && cache [index] != null) {
					found = item != null && item.Equals (cache [index]);
				}
				else {
					found = MemoryHelper.moi (itemsPointer, (NativeList<T>.GetEntrySize () * index)) == ((item == null) ? IntPtr.Zero : item.GetHandle());
				}
				if (found) {
					if (cache != null && cache [index] == null && item != null) {
						cache [index] = item;
					}
					return index;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Throws unless the array has room for all count items from arrayIndex onward, and fills
		/// it through GetItem.
		/// </summary>
		public void CopyTo (T[] array, int arrayIndex)
		{
			if (array == null) {
				throw new ArgumentNullException (StringTable.anny (1402679879));
			}
			if (arrayIndex < 0 || array.Length - arrayIndex < count) {
				throw new ArgumentOutOfRangeException (StringTable.anny (1402679890), arrayIndex, StringTable.anny (1402983533));
			}
			for (int index = 0; index < count; ++index) {
				array [arrayIndex + index] = GetItem (index);
			}
		}
		
		void IList <T>.Insert (int index, T item)
		{
			throw new NotSupportedException ();
		}
		
		void IList <T>.RemoveAt (int index)
		{
			throw new NotSupportedException ();
		}
		
		void ICollection <T>.Add (T item)
		{
			throw new NotSupportedException ();
		}
		
		void ICollection <T>.Clear ()
		{
			throw new NotSupportedException ();
		}
		
		IEnumerator IEnumerable.GetEnumerator ()
		{
			return GetEnumerator ();
		}
		
		bool ICollection <T>.Remove (T item)
		{
			throw new NotSupportedException ();
		}
		
		public IEnumerator <T> GetEnumerator ()
		{
			return new NativeListEnumerator (this);
		}
		
		/// <summary>
		/// Walks the list by index. Once past the end, MoveNext leaves position at count and keeps
		/// returning false, so Current throws.
		/// </summary>
		internal sealed class NativeListEnumerator : IEnumerator <T>, IDisposable
		{
			NativeList <T> list;
			int position;
			
			public NativeListEnumerator (NativeList <T> owner)
			{
				list = owner;
				position = -1;
			}
			
			public T Current {
				get {
					if (position < 0 || position >= list.count) {
						throw new InvalidOperationException ();
					}
					return list.GetItem (position);
				}
			}
			
			object IEnumerator.Current {
				get {
					return Current;
				}
			}
			
			public void Reset ()
			{
				position = -1;
			}
			
			public bool MoveNext ()
			{
				if (position < list.count && ++position < list.Count) {
					return true;
				}
				return false;
			}
			
			void IDisposable.Dispose ()
			{
			}
		}
	}
	
	/// <summary>
	/// Receives every runner message for one ExecuteBinding call and keeps the results
	/// ExecuteBinding reads afterwards.
	/// </summary>
	sealed class MessageDispatcher <CallT,ValueT> where ValueT : class, ScriptBridge.INativeValue
	{
		public string ResultText;
		public IBinderFactory <CallT,ValueT> Factory;
		public object Argument;
		public FunctionBinder <CallT,ValueT> Binder;
		
		public MessageDispatcher (IBinderFactory <CallT,ValueT> factory, object argument)
		{
			Factory = factory;
			Argument = argument;
		}
		
		/// <summary>
		/// The int at offset must equal the expected kind, or the message is rejected.
		/// </summary>
		static void CheckKind (IntPtr message, int offset, ElementKind kind)
		{
			if (MemoryHelper.mof (message, offset) != (int) kind) {
				throw new ArgumentException (StringTable.anny (1402669353));
			}
		}
		
		/// <summary>
		/// The message holds its kind in the first int, an ElementKind check value in the second,
		/// and its data from 2 × IntSize onward. Kinds other than these three are ignored.
		/// </summary>
		public void Dispatch (IntPtr sender, IntPtr message)
		{
			IntPtr pointer, block;
			int size, kindOffset, dataOffset;
			MessageKind kind = (MessageKind) MemoryHelper.mof (message);
			size = ValueMarshaller.IntSize;
			kindOffset = size;
			dataOffset = size * 2;
			switch (kind) {
				case MessageKind.Result: {
					MessageDispatcher <CallT,ValueT>.CheckKind (message, kindOffset, ElementKind.Value);
					// The text length is the int at dataOffset, and the pointer follows one
					// IntSize later. A zero pointer leaves ResultText null.
					pointer = MemoryHelper.moi (message, dataOffset + size);
					if (pointer == IntPtr.Zero) {
						ResultText = null;
						break;
					}
					int length = MemoryHelper.mof (message, dataOffset);
					ResultText = MemoryHelper.mnv (pointer, length);
					break;
				}
				case MessageKind.Start: {
					MessageDispatcher <CallT,ValueT>.CheckKind (message, kindOffset, ElementKind.Value);
					// Both the context pointer and the block must be nonzero. The new binder is
					// attached before RunSetUp, because setup code needs a working scratch block.
					pointer = MemoryHelper.moi (message, dataOffset);
					if (pointer == IntPtr.Zero) {
						throw new ArgumentNullException (StringTable.anny (1402669364));
					}
					block = MemoryHelper.moi (message, (dataOffset + ValueMarshaller.PointerSize));
					if (block == IntPtr.Zero) {
						throw new ArgumentNullException (StringTable.anny (1402669317));
					}
					Binder = Factory.NewInvoke (Argument);
					Binder.Attach (new AtomContext (pointer), block);
					Binder.RunSetUp ();
					Binder.KeepCallbackAlive ();
					break;
				}
				case MessageKind.Query: {
					MessageDispatcher <CallT,ValueT>.CheckKind (message, kindOffset, ElementKind.Int32);
					// Writes 1 or 0 from tpk back into the message's data slot.
					MemoryHelper.mol (message, dataOffset, Factory.tpk () ? 1 : 0);
					break;
				}
			}
		}
	}
	
	internal partial interface IAccessorInfo <CallT>
	{
		/// <summary>
		/// Selects the accessor path in WriteProperty. JSGet and JSSet supply engine pointers for a
		/// side that has no managed function.
		/// </summary>
		bool IsAccessor {get;}
		
		IntPtr JSGet {get;}
		
		IntPtr JSSet {get;}
	}
	
	internal partial interface IBinderFactory <CallT,ValueT> where ValueT : class, ScriptBridge.INativeValue
	{
		/// <summary>
		/// Called once for each Start message to build the binder for that run.
		/// </summary>
		FunctionBinder <CallT,ValueT> NewInvoke (object argument);
		
		/// <summary>
		/// May be null, in which case RunSetUp does nothing.
		/// </summary>
		Func <CallT,object> SetUp {get;}
		
		/// <summary>
		/// Called for every native invocation, and once with zeros for setup.
		/// </summary>
		CallT NewCall (FunctionBinder <CallT,ValueT> binder, IntPtr scope, IntPtr self, ushort argumentCount, IntPtr arguments);
	}
	
	internal partial interface INativeValue
	{
		INativeValue.ValueKind GetKind();
		/// <summary>
		/// Handle passed to the engine; MarshalValue rejects a zero handle for the Object kind.
		/// </summary>
		System.IntPtr GetHandle();
	}
	
	internal interface IValueFactory <T> where T : class, ScriptBridge.INativeValue
	{
		void Dispose ();
		/// <summary>
		/// Wraps engine handles returned for new functions and accessors; Dispose is called from
		/// FunctionBinder.Release.
		/// </summary>
		T NewValue (IntPtr handle);
	}
}
