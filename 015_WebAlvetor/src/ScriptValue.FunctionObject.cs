/*
 * Collects a script function call's arguments into an argument list and parameter bindings, and
 * builds the script prototypes for color and bevel effect objects. Each Invoke overload runs
 * CollectArguments first and BindArguments second. It returns at the first non-null ScriptValue,
 * which these methods use as the error result; null means success. Arguments come either from the
 * evaluation context, as a numeric count followed by that many values, or from an ArgumentSource
 * array, with positions past its end looked up in a collection and its prototype chain. Named
 * parameters go either into a name binding on this function object or into a caller-supplied slot
 * array, chosen per parameter by slotMap. ColorProperties and BevelProperties are prototype
 * objects whose native methods read and write the state of the ColorObject or BevelEffect passed
 * as the call's object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

internal abstract partial class ScriptValue : ExpressionBase
{
	internal sealed partial class FunctionObject : JsObject
	{
		/// <summary>
		/// Adds three bindings to this function object on every call: Receiver, the collected
		/// argument list, and a BoundReference that pairs Receiver with thisObject. The result is
		/// always null, so this step never fails.
		/// </summary>
		private ScriptValue BindArguments(JsObject thisObject, ArgumentList arguments)
		{
			raf(StringTable.adwg(1990523589), Receiver, JsObject.BindingKind.Builtin);
			raf(StringTable.adwg(1990521315), arguments, JsObject.BindingKind.Variable);
			raf(StringTable.adwg(1990523592), new NativeFunction.BoundReference(Receiver, thisObject), JsObject.BindingKind.Builtin);
			return null;
		}

		/// <summary>
		/// Flag-driven form of the binding step. Each of the three name bindings is skipped when
		/// its flag test returns true. Optional values are then written into slots from index 1
		/// upward in a fixed order: Receiver, arguments, the BoundReference, the current value, the
		/// outer value, then context.upw(). Only enabled flags consume a slot. Writing stops as
		/// soon as the next index would pass the array end, so later values are dropped. Example:
		/// slots.Length 3 with huo, hus and huw all set stores Receiver at 1 and arguments at 2,
		/// then returns before the BoundReference.
		/// </summary>
		private ScriptValue BindArguments(EvalContext context, JsObject thisObject, ArgumentList arguments, FunctionFlags flags, ScriptValue[] slots)
		{
			if (!flags.huq()) {
				raf(StringTable.adwg(1990523589), Receiver, JsObject.BindingKind.Builtin);
			}
			if (!flags.huu()) {
				raf(StringTable.adwg(1990521315), arguments, JsObject.BindingKind.Variable);
			}
			if (!flags.huy()) {
				raf(StringTable.adwg(1990523592), new NativeFunction.BoundReference(Receiver, thisObject), JsObject.BindingKind.Builtin);
			}
			// Index 0 is never written here. This matches the slotMap rule in CollectArguments,
			// where an entry of 0 means the parameter has no slot.
			int slot = 1;
			if (slot >= slots.Length) {
				return null;
			}
			if (flags.huo()) {
				slots[slot] = Receiver;
				if (++slot >= slots.Length) {
					return null;
				}
			}
			if (flags.hus()) {
				slots[slot] = arguments;
				if (++slot >= slots.Length) {
					return null;
				}
			}
			if (flags.huw()) {
				slots[slot] = new NativeFunction.BoundReference(Receiver, thisObject);
				if (++slot >= slots.Length) {
					return null;
				}
			}
			if (flags.hva()) {
				// Falls back to ValueConstants.Instance both when context.upv() is null and when
				// its aifv() yields null. This keeps the slot from being left null.
				ScriptValue current = (context.upv() != null) ? context.upv().aifv() : null;
				slots[slot] = current ?? ValueConstants.Instance;
				if (++slot >= slots.Length) {
					return null;
				}
			}
			if (flags.hvc()) {
				// Same fallback as above, but reached through context.uqi().aifu(). context.uqi()
				// itself is assumed non-null here.
				ScriptValue outer = (context.uqi().aifu() != null) ? context.uqi().aifu().aifv() : null;
				slots[slot] = outer ?? ValueConstants.Instance;
				if (++slot >= slots.Length) {
					return null;
				}
			}
			if (flags.hve()) {
				slots[slot] = context.upw();
			}
			return null;
		}

		/// <summary>
		/// On a collection error the out argument list is null and that error is returned
		/// unchanged. Otherwise the result of the simple binding step is returned.
		/// </summary>
		public ScriptValue Invoke(EvalContext context, NativeFunction callee, NativeFunction caller, JsObject thisObject, out ArgumentList arguments)
		{
			ScriptValue error = CollectArguments(context, callee, caller, out arguments, null, null);
			if (error != null) {
				return error;
			}
			return BindArguments(thisObject, arguments);
		}

		public ScriptValue Invoke(EvalContext context, NativeFunction callee, NativeFunction caller, JsObject thisObject, out ArgumentList arguments, ScriptValue[] slots, byte[] slotMap, FunctionFlags flags)
		{
			ScriptValue error = CollectArguments(context, callee, caller, out arguments, slots, slotMap);
			if (error != null) {
				return error;
			}
			return BindArguments(context, thisObject, arguments, flags, slots);
		}

		/// <summary>
		/// Reads everything from the context in one strict order: the count, then one value per
		/// named parameter, then the extra values that fit in the array, then any values beyond
		/// int.MaxValue. An error from any read stops the method with arguments set to null. Values
		/// already bound or stored by then stay in place.
		/// </summary>
		private ScriptValue CollectArguments(EvalContext context, NativeFunction callee, NativeFunction caller, out ArgumentList arguments, ScriptValue[] slots, byte[] slotMap)
		{
			double requested;
			ScriptValue error = context.use(out requested);
			if (error != null) {
				arguments = null;
				return error;
			}
			uint count;
			// Rejects NaN (both comparisons are false), negative numbers, anything above
			// uint.MaxValue, and non-integers. Example: 2.5 truncates to 2, and 2 != 2.5, so the
			// error from context.upm is returned; 3.0 gives count 3.
			if (!(requested >= 0d) || !(requested <= uint.MaxValue) || (count = (uint)Math.Truncate(requested)) != requested) {
				arguments = null;
				return context.upm(false, StringTable.adwg(1990521315));
			}
			ArgumentList list = new ArgumentList(context.upw(), this, callee, caller);
			// Only as many parameters as were actually passed are read from the context. Example:
			// 2 parameter names and a count of 5 give namedCount 2, and a count of 1 gives
			// namedCount 1.
			uint namedCount = Math.Min(count, (uint)ParamNames.Length);
			for (uint index = 0u; index < namedCount; index++) {
				ScriptValue value;
				error = context.urq(out value);
				if (error != null) {
					arguments = null;
					return error;
				}
				// A slotMap entry of 0 or one outside slots sends the value to a name binding on
				// this object; any other entry stores it directly in that slot. slotMap is indexed
				// by parameter position, so when present it needs an entry for every parameter
				// name.
				if (slotMap == null || slotMap[index] <= 0 || slotMap[index] >= slots.Length) {
					raf(ParamNames[index], value, JsObject.BindingKind.Variable);
				} else {
					slots[slotMap[index]] = value;
				}
			}
			// Parameters beyond the passed count are still bound, using ValueConstants.Instance,
			// so every name exists after the call.
			for (uint index = namedCount; index < (uint)ParamNames.Length; index++) {
				if (slotMap == null || slotMap[index] <= 0 || slotMap[index] >= slots.Length) {
					raf(ParamNames[index], ValueConstants.Instance, JsObject.BindingKind.Variable);
				} else {
					slots[slotMap[index]] = ValueConstants.Instance;
				}
			}
			// The values array is capped at int.MaxValue entries because .NET arrays cannot be
			// larger. Its first namedCount entries hold the placeholder value, since the real
			// values already went to bindings or slots. Example: count 5 with 2 parameters gives
			// placeholders at 0 and 1 and context reads at 2, 3 and 4.
			uint storedCount = Math.Min(count, (uint)int.MaxValue);
			ScriptValue[] values = new ScriptValue[storedCount];
			for (uint index = 0u; index < namedCount; index++) {
				values[index] = ValueConstants.Instance;
			}
			for (uint index = namedCount; index < storedCount; index++) {
				error = context.urq(out values[index]);
				if (error != null) {
					arguments = null;
					return error;
				}
			}
			// Hands the list the full count, the named count and the stored values. The full count
			// can exceed the array length.
			list.qnj(count, namedCount, values);
			NumberFormatInfo invariant = NumberFormatInfo.InvariantInfo;
			// Runs only when count exceeds int.MaxValue. Each remaining value becomes a simple
			// property keyed by its index, formatted with invariant digits so the key never
			// depends on the current culture.
			for (uint index = storedCount; index < count; index++) {
				ScriptValue value;
				error = context.urq(out value);
				if (error != null) {
					arguments = null;
					return error;
				}
				list.raf(index.ToString(invariant), value, JsObject.BindingKind.Simple);
			}
			arguments = list;
			return null;
		}

		public ScriptValue Invoke(EvalContext context, ArgumentSource source, NativeFunction callee, NativeFunction caller, JsObject thisObject, out ArgumentList arguments)
		{
			ScriptValue error = CollectArguments(context, source, callee, caller, out arguments, null, null);
			if (error != null) {
				return error;
			}
			return BindArguments(thisObject, arguments);
		}

		public ScriptValue Invoke(EvalContext context, ArgumentSource source, NativeFunction callee, NativeFunction caller, JsObject thisObject, out ArgumentList arguments, ScriptValue[] slots, byte[] slotMap, FunctionFlags flags)
		{
			ScriptValue error = CollectArguments(context, source, callee, caller, out arguments, slots, slotMap);
			if (error != null) {
				return error;
			}
			return BindArguments(context, thisObject, arguments, flags, slots);
		}

		/// <summary>
		/// Array-backed form of collection. Values are read from source.GetItems() starting at
		/// source.GetOffset(). Positions from the end of the items up to the count are filled from
		/// source.GetCollection(): its own numeric-keyed entries first, then those of its prototype
		/// chain.
		/// </summary>
		private ScriptValue CollectArguments(EvalContext context, ArgumentSource source, NativeFunction callee, NativeFunction caller, out ArgumentList arguments, ScriptValue[] slots, byte[] slotMap)
		{
			ArgumentList list = new ArgumentList(context.upw(), this, callee, caller);
			uint count;
			// A missing source, or a count of 0, still yields an empty argument list and binds
			// every parameter to the default value.
			if (source == null || (count = source.GetCount()) <= 0u) {
				for (int index = 0; index < ParamNames.Length; index++) {
					if (slotMap == null || slotMap[index] <= 0 || slotMap[index] >= slots.Length) {
						raf(ParamNames[index], ValueConstants.Instance, JsObject.BindingKind.Variable);
					} else {
						slots[slotMap[index]] = ValueConstants.Instance;
					}
				}
				// With no source or a zero count, the list is given a zero count and an empty
				// array while every parameter still gets the default value.
				list.qnj(0u, 0u, new ScriptValue[0]);
				arguments = list;
				return null;
			}
			uint offset = source.GetOffset();
			uint namedCount = Math.Min(count, (uint)ParamNames.Length);
			ScriptValue[] items = source.GetItems();
			uint available;
			uint storedCount;
			ScriptValue[] values;
			// An absent items array, or an offset at or past its end, leaves nothing to copy, so
			// available is 0. The values array then holds only namedCount placeholders, and every
			// argument position is left for the collection pass.
			if (items == null || offset >= items.Length) {
				available = 0u;
				for (int index = 0; index < ParamNames.Length; index++) {
					if (slotMap == null || slotMap[index] <= 0 || slotMap[index] >= slots.Length) {
						raf(ParamNames[index], ValueConstants.Instance, JsObject.BindingKind.Variable);
					} else {
						slots[slotMap[index]] = ValueConstants.Instance;
					}
				}
				storedCount = namedCount;
				values = new ScriptValue[storedCount];
				for (uint index = 0u; index < storedCount; index++) {
					values[index] = ValueConstants.Instance;
				}
			} else {
				// Counts the items after the offset. Example: 10 items with offset 7 give
				// available 3.
				available = (uint)items.Length - offset;
				uint givenCount = Math.Min(namedCount, available);
				for (uint index = 0u; index < givenCount; index++) {
					// Null array entries are stored as ValueConstants.Instance, so a missing
					// element becomes the default value rather than null.
					ScriptValue value = items[offset + index] ?? ValueConstants.Instance;
					if (slotMap == null || slotMap[index] <= 0 || slotMap[index] >= slots.Length) {
						raf(ParamNames[index], value, JsObject.BindingKind.Variable);
					} else {
						slots[slotMap[index]] = value;
					}
				}
				for (uint index = givenCount; index < (uint)ParamNames.Length; index++) {
					if (slotMap == null || slotMap[index] <= 0 || slotMap[index] >= slots.Length) {
						raf(ParamNames[index], ValueConstants.Instance, JsObject.BindingKind.Variable);
					} else {
						slots[slotMap[index]] = ValueConstants.Instance;
					}
				}
				// The stored array covers the named positions and whatever the items can supply,
				// but never more than count. Example: count 5, 2 parameters and available 3 give
				// storedCount 3. Entries 0 and 1 are placeholders, entry 2 is copied from
				// items[offset + 2], and positions 3 and 4 are left for the collection pass.
				storedCount = Math.Max(namedCount, Math.Min(count, available));
				values = new ScriptValue[storedCount];
				for (uint index = 0u; index < namedCount; index++) {
					values[index] = ValueConstants.Instance;
				}
				uint copiedEnd = Math.Min(storedCount, available);
				for (uint index = namedCount; index < copiedEnd; index++) {
					values[index] = items[offset + index] ?? ValueConstants.Instance;
				}
				for (uint index = Math.Max(namedCount, copiedEnd); index < storedCount; index++) {
					values[index] = ValueConstants.Instance;
				}
			}
			list.qnj(count, namedCount, values);
			// The collection is consulted only when the count asks for more positions than the
			// items hold. Only positions in the range from available up to count are taken from
			// it.
			if (count > available) {
				ArrayValue collection = source.GetCollection();
				if (collection != null) {
					NumberFormatInfo invariant = NumberFormatInfo.InvariantInfo;
					List<uint> assigned = new List<uint>();

					// Resolves one collection entry through its attribute, with a ParameterBinding
					// over the collection, and records the position in assigned. The value then
					// goes to a parameter's slot or name binding, to the values array, or to a
					// property on the list. For that property the original key is used only when
					// offset is 0; otherwise the shifted index is formatted again. Example: offset
					// 2 and key "7" give position 5, stored under "5".
					ScriptValue StoreEntry(string key, AttributeValue attribute, uint index)
					{
						ParameterBinding binding = new ParameterBinding(attribute.zps.qzt, collection);
						ScriptValue value;
						ScriptValue failure = attribute.zpt.__n0d94d01b4b506fb4656126d9(context, ref binding, out value);
						if (failure != null) {
							return failure;
						}
						assigned.Add(index);
						if (index < namedCount) {
							if (slotMap != null && slotMap[index] > 0 && slotMap[index] < slots.Length) {
								slots[slotMap[index]] = value;
								return null;
							}
							return ran(context, ParamNames[index], value);
						}
						if (index < storedCount) {
							values[index] = value;
							return null;
						}
						return list.ran(context, index, (offset == 0u) ? key : index.ToString(invariant), value);
					}

					uint position;
					// Keys are parsed as unsigned integers in invariant culture, with a leading
					// sign allowed. Keys that do not parse, or that fall below offset, are
					// ignored.
					foreach (KeyValuePair<string, AttributeValue> entry in collection.__n4473f24d8dc63d1ecda0279e()) {
						if (uint.TryParse(entry.Key, NumberStyles.AllowLeadingSign, invariant, out position) && position >= offset) {
							position -= offset;
							if (position < count && position >= available) {
								ScriptValue error = StoreEntry(entry.Key, entry.Value, position);
								if (error != null) {
									arguments = null;
									return error;
								}
							}
						}
					}
					// Walks the prototype chain after the collection's own entries. Each position
					// filled earlier is skipped, so nearer objects take precedence over farther
					// ones.
					int sortedCount = 0;
					Comparer<uint> comparer = Comparer<uint>.Default;
					for (JsObject prototype = collection.qzt; prototype != null; prototype = prototype.qzt) {
						// assigned is sorted again only when it has grown, and only before a new
						// prototype's pass. The BinarySearch below therefore covers just the
						// positions recorded before that pass began.
						if (assigned.Count > sortedCount) {
							assigned.Sort();
							sortedCount = assigned.Count;
						}
						foreach (KeyValuePair<string, AttributeValue> entry in prototype.__n4473f24d8dc63d1ecda0279e()) {
							if (uint.TryParse(entry.Key, NumberStyles.AllowLeadingSign, invariant, out position) && position >= offset) {
								position -= offset;
								if (position < count && position >= available && assigned.BinarySearch(0, sortedCount, position, comparer) < 0) {
									ScriptValue error = StoreEntry(entry.Key, entry.Value, position);
									if (error != null) {
										arguments = null;
										return error;
									}
								}
							}
						}
					}
				}
			}
			arguments = list;
			return null;
		}

		/// <summary>
		/// These four helpers translate a parameter position into its name and forward to the
		/// name-based lookup, reference, accessor or assignment on this function object. index must
		/// be below ParamNames.Length, otherwise the array access throws.
		/// </summary>
		internal ScriptValue GetArgumentValue(EvalContext context, uint index, out bool found, out ScriptValue value)
		{
			return __n6bca0b18913cbd0066b38a60(context, this, ParamNames[index], out found, out value);
		}

		internal ScriptValue GetArgumentReference(EvalContext context, uint index, out ScriptValue value, out JsObject holder)
		{
			return ram(context, (JsObject)this, ParamNames[index], out value, out holder);
		}

		internal Binding GetArgumentAccessor(uint index, out JsObject holder, out JsObject owner)
		{
			return __n5deeda28c70d7a35dd21030b(this, ParamNames[index], out holder, out owner);
		}

		internal ScriptValue SetArgument(EvalContext context, uint index, ScriptValue value)
		{
			return ran(context, ParamNames[index], value);
		}
	}

	/// <summary>
	/// Script wrapper around a DrawableBase. Its Container is what the color methods below read and
	/// replace.
	/// </summary>
	internal class ColorObject : JsObject
	{
		/// <summary>
		/// Set only by the public constructor, so objects built through the protected constructor,
		/// such as the prototype, have it null.
		/// </summary>
		private DrawableBase Data;

		protected ColorObject(Realm realm, JsObject prototype, NativeFunction constructor) : base(realm, prototype, constructor)
		{
		}

		public ColorObject(Builder builder, DrawableBase data) : base(builder.rdm(), (JsObject)builder.rbx, builder.rcx)
		{
			Data = data;
		}

		/// <summary>
		/// Returns the prototype object that carries the four native color methods.
		/// </summary>
		public static ColorObject Create(Realm realm, NativeFunction functionPrototype, JsObject objectPrototype)
		{
			return new ColorProperties(realm, functionPrototype, objectPrototype);
		}

		internal sealed class ColorProperties : ColorObject
		{
			public ColorProperties(Realm realm, NativeFunction functionPrototype, JsObject objectPrototype) : base(realm, objectPrototype, null)
			{
				rae(StringTable.adwg(1990515087), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(GetRgb), 0), JsObject.BindingKind.Builtin);
				rae(StringTable.adwg(1990515100), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(SetRgb), 1), JsObject.BindingKind.Builtin);
				rae(StringTable.adwg(1990515105), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(GetComponents), 0), JsObject.BindingKind.Builtin);
				rae(StringTable.adwg(1990515132), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(SetComponents), 1), JsObject.BindingKind.Builtin);
			}

			/// <summary>
			/// Fails through context.upj when the call's object is not a ColorObject. With no
			/// Container it returns context.urv(). Otherwise it passes ColorValue2.wfw() through
			/// the container and keeps the low 24 bits. Example: 0xFF336699 becomes 0x336699.
			/// </summary>
			private ScriptValue GetRgb(EvalContext context, ref CallArguments call)
			{
				ColorObject color = (object)call.GetObject() as ColorObject;
				if (color == null) {
					return context.upj(true, StringTable.adwg(1990515151), StringTable.adwg(1990515087));
				}
				IRenderContext transform = color.Data.Container;
				if (transform == null) {
					return context.urv();
				}
				return context.urs(transform.Transform(ColorValue2.wfw()).wfz() & 0xFFFFFF);
			}

			/// <summary>
			/// A missing argument leaves rgb at 0. Each byte is split out and divided by 255, and
			/// the result replaces Container with an RgbColor whose first three fields are 0.
			/// Example: 0x336699 gives 51/255 = 0.2, 102/255 = 0.4 and 153/255 = 0.6.
			/// </summary>
			private ScriptValue SetRgb(EvalContext context, ref CallArguments call)
			{
				ColorObject color = (object)call.GetObject() as ColorObject;
				if (color == null) {
					return context.upj(true, StringTable.adwg(1990515151), StringTable.adwg(1990515100));
				}
				int rgb = 0;
				if (call.GetArgCount() > 0u) {
					ScriptValue argument;
					// The conversion to an integer runs only when reading argument 0 succeeded,
					// because ?? short-circuits on a non-null error.
					ScriptValue error = call.Invoke(context, 0u, out argument) ?? argument.__ncdc79a0b45a186665850aa26(context, out rgb);
					if (error != null) {
						return context.ury(error);
					}
				}
				RgbColor value = new RgbColor();
				value.ixf = 0d;
				value.ixg = 0d;
				value.ixh = 0d;
				value.ixi = ((rgb >> 16) & 255) / 255d;
				value.ixj = ((rgb >> 8) & 255) / 255d;
				value.ixk = (rgb & 255) / 255d;
				color.Data.Container = value;
				return context.urx();
			}

			/// <summary>
			/// Returns a new object with eight properties: the first four scale their components by
			/// 100 and the last four by 255. Without a Container, the first four are fixed at 100
			/// and the last four at zero.
			/// </summary>
			private ScriptValue GetComponents(EvalContext context, ref CallArguments call)
			{
				ColorObject color = (object)call.GetObject() as ColorObject;
				if (color == null) {
					return context.upj(true, StringTable.adwg(1990515151), StringTable.adwg(1990515105));
				}
				JsObject result = new JsObject(context.upw());
				IRenderContext transform = color.Data.Container;
				if (transform == null) {
					FixedValueObject full = new FixedValueObject(100);
					result.rae(StringTable.adwg(1990515172), (Binding)full);
					result.rae(StringTable.adwg(1990515181), (Binding)full);
					result.rae(StringTable.adwg(1990515190), (Binding)full);
					result.rae(StringTable.adwg(1990515199), (Binding)full);
					result.rae(StringTable.adwg(1990514688), (Binding)FixedValueObject.Zero);
					result.rae(StringTable.adwg(1990514697), (Binding)FixedValueObject.Zero);
					result.rae(StringTable.adwg(1990514706), (Binding)FixedValueObject.Zero);
					result.rae(StringTable.adwg(1990514715), (Binding)FixedValueObject.Zero);
					return context.urs((ScriptValue)result);
				}
				ColorComponents components = new ColorComponents(transform);
				result.rae(StringTable.adwg(1990515172), (Binding)new DoubleValue(100d * components.adef));
				result.rae(StringTable.adwg(1990515181), (Binding)new DoubleValue(100d * components.adek));
				result.rae(StringTable.adwg(1990515190), (Binding)new DoubleValue(100d * components.adep));
				result.rae(StringTable.adwg(1990515199), (Binding)new DoubleValue(100d * components.adeu));
				result.rae(StringTable.adwg(1990514688), (Binding)new DoubleValue(255d * components.adev));
				result.rae(StringTable.adwg(1990514697), (Binding)new DoubleValue(255d * components.adew));
				result.rae(StringTable.adwg(1990514706), (Binding)new DoubleValue(255d * components.adex));
				result.rae(StringTable.adwg(1990514715), (Binding)new DoubleValue(255d * components.adey));
				return context.urs((ScriptValue)result);
			}

			/// <summary>
			/// Reads a property through the full lookup and then converts it to a double. value
			/// stays 0 when the lookup fails, and conversion is skipped in that case.
			/// </summary>
			private static ScriptValue ReadComponent(EvalContext context, JsObject components, string name, out double value)
			{
				ScriptValue property;
				JsObject holder;
				value = 0d;
				return components.ram(context, components, name, out property, out holder) ?? property.__nd28d25205af5359f9297cdd5(context, out value);
			}

			/// <summary>
			/// Without an argument, Container becomes an RgbColor with its first three fields
			/// zeroed. Otherwise the argument is converted to an object and the same eight property
			/// names written by GetComponents are read back in order. Each value goes through
			/// MathHelper.aejz with 100 or 255. Container is assigned only after all eight reads
			/// succeed, so any error leaves the previous value in place.
			/// </summary>
			private ScriptValue SetComponents(EvalContext context, ref CallArguments call)
			{
				ColorObject color = (object)call.GetObject() as ColorObject;
				if (color == null) {
					return context.upj(true, StringTable.adwg(1990515151), StringTable.adwg(1990515132));
				}
				if (call.GetArgCount() <= 0u) {
					RgbColor reset = new RgbColor();
					reset.ixf = 0d;
					reset.ixg = 0d;
					reset.ixh = 0d;
					color.Data.Container = reset;
					return context.urx();
				}
				JsObject components = null;
				ScriptValue argument;
				ScriptValue error = call.Invoke(context, 0u, out argument) ?? argument.__n0d7697d25aabd070c1d83e42(context.upw(), out components);
				if (error != null) {
					return context.ury(error);
				}
				ColorTransform transform = new ColorTransform();
				double value;
				error = ReadComponent(context, components, StringTable.adwg(1990515172), out value);
				if (error != null) {
					return context.ury(error);
				}
				transform.ScaleRed = MathHelper.aejz(value, 100);
				error = ReadComponent(context, components, StringTable.adwg(1990515181), out value);
				if (error != null) {
					return context.ury(error);
				}
				transform.ScaleGreen = MathHelper.aejz(value, 100);
				error = ReadComponent(context, components, StringTable.adwg(1990515190), out value);
				if (error != null) {
					return context.ury(error);
				}
				transform.ScaleBlue = MathHelper.aejz(value, 100);
				error = ReadComponent(context, components, StringTable.adwg(1990515199), out value);
				if (error != null) {
					return context.ury(error);
				}
				transform.ScaleAlpha = MathHelper.aejz(value, 100);
				error = ReadComponent(context, components, StringTable.adwg(1990514688), out value);
				if (error != null) {
					return context.ury(error);
				}
				transform.OffsetRed = MathHelper.aejz(value, 255);
				error = ReadComponent(context, components, StringTable.adwg(1990514697), out value);
				if (error != null) {
					return context.ury(error);
				}
				transform.OffsetGreen = MathHelper.aejz(value, 255);
				error = ReadComponent(context, components, StringTable.adwg(1990514706), out value);
				if (error != null) {
					return context.ury(error);
				}
				transform.OffsetBlue = MathHelper.aejz(value, 255);
				error = ReadComponent(context, components, StringTable.adwg(1990514715), out value);
				if (error != null) {
					return context.ury(error);
				}
				transform.afds = MathHelper.aejz(value, 255);
				color.Data.Container = transform;
				return context.urx();
			}
		}
	}

	internal partial class BevelEffect : CloneableObject<BevelEffect>, IGlyphLayout, IBoundedShape, IFontMetrics, IDescriptor
	{
		/// <summary>
		/// The twelve settings below are the whole state of an effect. CopyFrom and both
		/// constructors must list every one of them.
		/// </summary>
		private double size;
		private double spread;
		private double depth;
		private int direction;
		private bool useGlobalLight;
		private double angle;
		private double soften;
		private BlendMode blendMode;
		private uint highlightColor;
		private double highlightOpacity;
		private uint shadowColor;
		private double shadowOpacity;

		protected BevelEffect(Realm realm, JsObject prototype, NativeFunction constructor) : base(realm, prototype, constructor)
		{
		}

		/// <summary>
		/// Script-side defaults: size and spread 4, depth 1, direction 1, angle 45, soften 4,
		/// normal blend, full highlight and shadow opacity, and shadow color 0xFFFFFF.
		/// highlightColor stays 0 and useGlobalLight stays false.
		/// </summary>
		public BevelEffect(Builder builder) : base(builder.rdm(), builder.rcj, builder.rdk)
		{
			size = 4d;
			spread = 4d;
			depth = 1d;
			direction = 1;
			angle = 45d;
			soften = 4d;
			blendMode = BlendMode.Normal;
			highlightOpacity = 1d;
			shadowColor = 0xFFFFFFu;
			shadowOpacity = 1d;
		}

		/// <summary>
		/// Copies settings out of a StyleDefinition through its IGlyphLayout view. The angle is a
		/// fixed-point value in radians: dividing by One's raw value and multiplying by 180/π gives
		/// degrees. Colors keep their low 24 bits, and the wfs byte divided by 255 gives opacity,
		/// so 255 becomes 1.
		/// </summary>
		public BevelEffect(Builder builder, StyleDefinition style) : base(builder.rdm(), builder.rcj, builder.rdk)
		{
			IGlyphLayout layout = style;
			size = layout.GetAscent();
			spread = layout.GetDescent();
			depth = layout.GetLeading();
			direction = layout.GetGlyphCount();
			useGlobalLight = layout.IsFixedPitch();
			angle = style.ahpf.RawValue * 180 / (FixedPoint.One().RawValue * Math.PI);
			soften = layout.GetHeight();
			blendMode = layout.GetGlyphRun();
			highlightColor = (uint)(style.wfq.wfz() & 0xFFFFFF);
			highlightOpacity = style.wfq.wfs / 255d;
			shadowColor = (uint)(style.wfr.wfz() & 0xFFFFFF);
			shadowOpacity = style.wfr.wfs / 255d;
		}

		public static BevelEffect Create(Realm realm, NativeFunction functionPrototype, JsObject objectPrototype)
		{
			return new BevelProperties(realm, functionPrototype, objectPrototype);
		}

		ObjectKind IDescriptor.__ned32971c002ce5646e511839()
		{
			return ObjectKind.Effect;
		}

		public double GetAscent()
		{
			return size;
		}

		public void SetSize(double value)
		{
			size = value;
		}

		public double GetDescent()
		{
			return spread;
		}

		public void SetSpread(double value)
		{
			spread = value;
		}

		public double GetLeading()
		{
			return depth;
		}

		public void SetDepth(double value)
		{
			depth = value;
		}

		public int GetGlyphCount()
		{
			return direction;
		}

		public void SetDirection(int value)
		{
			direction = value;
		}

		public bool IsFixedPitch()
		{
			return useGlobalLight;
		}

		public void SetUseGlobalLight(bool value)
		{
			useGlobalLight = value;
		}

		public double GetAngle()
		{
			return angle;
		}

		public void SetAngle(double value)
		{
			angle = value;
		}

		/// <summary>
		/// Reports the stored degree angle in radians. Example: 45 gives π/4, about 0.785.
		/// </summary>
		double IBoundedShape.GetWidth()
		{
			return angle * Math.PI / 180d;
		}

		public double GetHeight()
		{
			return soften;
		}

		public void SetSoften(double value)
		{
			soften = value;
		}

		public BlendMode GetGlyphRun()
		{
			return blendMode;
		}

		public void SetBlendMode(BlendMode value)
		{
			blendMode = value;
		}

		public uint GetHighlightColor()
		{
			return highlightColor;
		}

		public void SetHighlightColor(uint value)
		{
			highlightColor = value;
		}

		/// <summary>
		/// Converts the stored 24-bit highlight color back into a ColorValue2 through an int cast.
		/// </summary>
		ColorValue2 IGlyphLayout.__neabdafe2094826a26c07cc87()
		{
			return ColorValue2.wfy((int)highlightColor);
		}

		public double GetHighlightOpacity()
		{
			return highlightOpacity;
		}

		public void SetHighlightOpacity(double value)
		{
			highlightOpacity = value;
		}

		/// <summary>
		/// Scales opacity back to the 0–255 range used by the style. Example: 0.5 gives 127.5.
		/// </summary>
		double IGlyphLayout.GetAdvance()
		{
			return highlightOpacity * 255d;
		}

		public uint GetShadowColor()
		{
			return shadowColor;
		}

		public void SetShadowColor(uint value)
		{
			shadowColor = value;
		}

		ColorValue2 IGlyphLayout.__n0bedfb6b97844726cdf5c570()
		{
			return ColorValue2.wfy((int)shadowColor);
		}

		public double GetShadowOpacity()
		{
			return shadowOpacity;
		}

		public void SetShadowOpacity(double value)
		{
			shadowOpacity = value;
		}

		/// <summary>
		/// Shadow counterpart of the scaling above, on the same 0–255 range.
		/// </summary>
		double IGlyphLayout.GetSpacing()
		{
			return shadowOpacity * 255d;
		}

		/// <summary>
		/// Copies all twelve fields one by one, so a field missing from this list would not survive
		/// cloning.
		/// </summary>
		protected override void CopyFrom(BevelEffect source)
		{
			size = source.size;
			spread = source.spread;
			depth = source.depth;
			direction = source.direction;
			useGlobalLight = source.useGlobalLight;
			angle = source.angle;
			soften = source.soften;
			blendMode = source.blendMode;
			highlightColor = source.highlightColor;
			highlightOpacity = source.highlightOpacity;
			shadowColor = source.shadowColor;
			shadowOpacity = source.shadowOpacity;
		}

		internal sealed partial class BevelProperties : BevelEffect
		{
			/// <summary>
			/// Prototype object for bevel effects. Most of its properties are getter/setter
			/// accessor pairs bound as variables. The last entry is a builtin function that takes
			/// no arguments.
			/// </summary>
			public BevelProperties(Realm realm, NativeFunction functionPrototype, JsObject objectPrototype) : base(realm, objectPrototype, null)
			{
				rae(StringTable.adwg(1990519068), (Binding)new Binding.AccessorPair(realm, functionPrototype, new NativeFunction.Accessor(ReadAngle), new NativeFunction.Accessor(BindAngle)), JsObject.BindingKind.Variable);
				rae(StringTable.adwg(1990519072), (Binding)new Binding.AccessorPair(realm, functionPrototype, new NativeFunction.Accessor(ReadSize), new NativeFunction.Accessor(BindSize)), JsObject.BindingKind.Variable);
				rae(StringTable.adwg(1990519092), (Binding)new Binding.AccessorPair(realm, functionPrototype, new NativeFunction.Accessor(ReadSpread), new NativeFunction.Accessor(BindSpread)), JsObject.BindingKind.Variable);
				rae(StringTable.adwg(1990519096), (Binding)new Binding.AccessorPair(realm, functionPrototype, new NativeFunction.Accessor(ReadSoften), new NativeFunction.Accessor(BindSoften)), JsObject.BindingKind.Variable);
				rae(StringTable.adwg(1990519119), (Binding)new Binding.AccessorPair(realm, functionPrototype, new NativeFunction.Accessor(ReadShadowOpacity), new NativeFunction.Accessor(BindShadowOpacity)), JsObject.BindingKind.Variable);
				rae(StringTable.adwg(1990519140), (Binding)new Binding.AccessorPair(realm, functionPrototype, new NativeFunction.Accessor(ReadShadowColor), new NativeFunction.Accessor(BindShadowColor)), JsObject.BindingKind.Variable);
				rae(StringTable.adwg(1990519153), (Binding)new Binding.AccessorPair(realm, functionPrototype, new NativeFunction.Accessor(ReadUseGlobalLight), new NativeFunction.Accessor(SetValueRhs)), JsObject.BindingKind.Variable);
				rae(StringTable.adwg(1990519168), (Binding)new Binding.AccessorPair(realm, functionPrototype, new NativeFunction.Accessor(GetValueRhr), new NativeFunction.Accessor(SetValueRhrAlt)), JsObject.BindingKind.Variable);
				rae(StringTable.adwg(1990519190), (Binding)new Binding.AccessorPair(realm, functionPrototype, new NativeFunction.Accessor(GetValueRhx), new NativeFunction.Accessor(SetValueRhx)), JsObject.BindingKind.Variable);
				rae(StringTable.adwg(1990519200), (Binding)new Binding.AccessorPair(realm, functionPrototype, new NativeFunction.Accessor(GetValueRhw), new NativeFunction.Accessor(SetValueRhw)), JsObject.BindingKind.Variable);
				rae(StringTable.adwg(1990519218), (Binding)new Binding.AccessorPair(realm, functionPrototype, new NativeFunction.Accessor(GetValueRhq), new NativeFunction.Accessor(SetValueRhq)), JsObject.BindingKind.Variable);
				rae(StringTable.adwg(1990519233), (Binding)new Binding.AccessorPair(realm, functionPrototype, new NativeFunction.Accessor(AssignRhv), new NativeFunction.Accessor(AssignRhvAlt)), JsObject.BindingKind.Variable);
				rae(StringTable.adwg(1990519048), (Binding)new NativeFunction.FunctionCall(realm, functionPrototype, new NativeFunction.Accessor(DelegateToBase), 0), JsObject.BindingKind.Builtin);
			}

			/// <summary>
			/// Each getter first resolves the call's object with rib. A null result fails with a
			/// three-part error whose last part is the same property-name key used at registration.
			/// </summary>
			private ScriptValue ReadAngle(EvalContext context, ref CallArguments call)
			{
				BevelEffect bevel = BevelEffect.rib(call.GetObject());
				if (bevel == null) {
					return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990519252), StringTable.adwg(1990519068));
				}
				return context.urs(bevel.angle);
			}

			private ScriptValue BindAngle(EvalContext context, ref CallArguments call)
			{
				BevelEffect bevel = BevelEffect.rib(call.GetObject());
				if (bevel == null) {
					return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990519252), StringTable.adwg(1990519068));
				}
				// Setters hand the field by reference to ObjectWrapper.ReadDouble, which converts
				// the call's argument and writes it directly into this effect.
				return ObjectWrapper.ReadDouble(context, ref call, ref bevel.angle);
			}

			private ScriptValue ReadSize(EvalContext context, ref CallArguments call)
			{
				BevelEffect bevel = BevelEffect.rib(call.GetObject());
				if (bevel == null) {
					return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990519252), StringTable.adwg(1990519072));
				}
				return context.urs(bevel.size);
			}

			private ScriptValue BindSize(EvalContext context, ref CallArguments call)
			{
				BevelEffect bevel = BevelEffect.rib(call.GetObject());
				if (bevel == null) {
					return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990519252), StringTable.adwg(1990519072));
				}
				return ObjectWrapper.ReadDouble(context, ref call, ref bevel.size);
			}

			private ScriptValue ReadSpread(EvalContext context, ref CallArguments call)
			{
				BevelEffect bevel = BevelEffect.rib(call.GetObject());
				if (bevel == null) {
					return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990519252), StringTable.adwg(1990519092));
				}
				return context.urs(bevel.spread);
			}

			private ScriptValue BindSpread(EvalContext context, ref CallArguments call)
			{
				BevelEffect bevel = BevelEffect.rib(call.GetObject());
				if (bevel == null) {
					return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990519252), StringTable.adwg(1990519092));
				}
				return ObjectWrapper.ReadDouble(context, ref call, ref bevel.spread);
			}

			private ScriptValue ReadSoften(EvalContext context, ref CallArguments call)
			{
				BevelEffect bevel = BevelEffect.rib(call.GetObject());
				if (bevel == null) {
					return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990519252), StringTable.adwg(1990519096));
				}
				return context.urs(bevel.soften);
			}

			private ScriptValue BindSoften(EvalContext context, ref CallArguments call)
			{
				BevelEffect bevel = BevelEffect.rib(call.GetObject());
				if (bevel == null) {
					return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990519252), StringTable.adwg(1990519096));
				}
				return ObjectWrapper.ReadDouble(context, ref call, ref bevel.soften);
			}

			private ScriptValue ReadShadowOpacity(EvalContext context, ref CallArguments call)
			{
				BevelEffect bevel = BevelEffect.rib(call.GetObject());
				if (bevel == null) {
					return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990519252), StringTable.adwg(1990519119));
				}
				return context.urs(bevel.shadowOpacity);
			}

			private ScriptValue BindShadowOpacity(EvalContext context, ref CallArguments call)
			{
				BevelEffect bevel = BevelEffect.rib(call.GetObject());
				if (bevel == null) {
					return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990519252), StringTable.adwg(1990519119));
				}
				return ObjectWrapper.ReadDouble(context, ref call, ref bevel.shadowOpacity);
			}

			private ScriptValue ReadShadowColor(EvalContext context, ref CallArguments call)
			{
				BevelEffect bevel = BevelEffect.rib(call.GetObject());
				if (bevel == null) {
					return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990519252), StringTable.adwg(1990519140));
				}
				return context.urs(bevel.shadowColor);
			}

			private ScriptValue BindShadowColor(EvalContext context, ref CallArguments call)
			{
				BevelEffect bevel = BevelEffect.rib(call.GetObject());
				if (bevel == null) {
					return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990519252), StringTable.adwg(1990519140));
				}
				// Shadow color is an unsigned 24-bit value, so it uses the unsigned reader instead
				// of the double reader.
				return ObjectWrapper.ReadUInt(context, ref call, ref bevel.shadowColor);
			}

			private ScriptValue ReadUseGlobalLight(EvalContext context, ref CallArguments call)
			{
				BevelEffect bevel = BevelEffect.rib(call.GetObject());
				if (bevel == null) {
					return context.upj(true, StringTable.adwg(1990519548), StringTable.adwg(1990519252), StringTable.adwg(1990519153));
				}
				// Returns the stored flag as it stands.
				return context.urs(bevel.useGlobalLight);
			}
		}
	}
}
