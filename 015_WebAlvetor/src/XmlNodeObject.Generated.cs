/*
 * Defines script-engine objects that map script property access onto backing data. ScriptValue
 * declares abstract conversions; callers here treat a non-null returned ScriptValue as an error to
 * pass on, and read the result from the out parameter otherwise. ArgumentList maps numeric keys
 * onto an element array: slots below materializedCount forward reads and writes to the owning
 * function, and higher slots hold their values directly. StringConstructorBase keeps eight effect
 * settings that StrokeStyleProperties exposes to scripts through accessor pairs. XmlNodeObject
 * wraps an XmlNode, and its nested XmlElementObject serves an element's XML attributes as
 * string-valued members, with other names passed to the inherited lookup.
 */
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.Reflection;
using System.Xml;

internal abstract partial class ScriptValue : ExpressionBase {
	/// <summary>
	/// The conversion hooks share one contract: a null return means success with the value in the
	/// out parameter, and a non-null return is an error value that callers hand back up (see
	/// BuildPackedArray).
	/// </summary>
	public abstract ScriptValue.StringLiteral ToStringLiteral();
	public abstract bool IsEmpty();
	public abstract ScriptValue GetString(EvalContext context, out string result);
	public abstract ScriptValue GetNumber(EvalContext context, out double result);
	public abstract ScriptValue GetInt(EvalContext context, out int result);
	public abstract ScriptValue GetFlagAndCount(EvalContext context, out bool flag, out int count);
	public abstract ScriptValue GetFlagAndIndex(EvalContext context, out bool flag, out int index);
	public abstract ScriptValue Resolve(ScriptValue.Builder builder, out ScriptValue.JsObject result);
	protected ScriptValue() {}
	/// <summary>
	/// A plain value needs no further resolution, so it yields itself and reports no error.
	/// </summary>
	public override ScriptValue ResolveSelf(EvalContext context, out ScriptValue result) {
		result = this;
		return null;
	}
	/// <summary>
	/// Reuses GetInt and casts the result; in C#'s default unchecked context -1 becomes 4294967295.
	/// The out value is assigned even when GetInt reports an error, so callers must check the
	/// returned error first.
	/// </summary>
	public ScriptValue GetUnsignedInt(EvalContext context, out uint result) {
		int value;
		ScriptValue error = GetInt(context, out value);
		result = (uint) value;
		return error;
	}
	/// <summary>
	/// Keeps only the low 16 bits of the int from GetInt, e.g. 65537 gives 1 and -1 gives 65535,
	/// assuming the default unchecked context.
	/// </summary>
	public ScriptValue GetUnsignedShort(EvalContext context, out ushort result) {
		int value;
		ScriptValue error = GetInt(context, out value);
		result = (ushort) value;
		return error;
	}
	/// <summary>
	/// An arguments object whose numeric keys index elements. A null slot means the element is
	/// absent. For indexes below materializedCount a non-null slot only marks presence and the
	/// value comes from function. From materializedCount up to elements.Length the slot holds the
	/// value itself. Any other key, including an index past the array, goes to the inherited
	/// JsObject behaviour.
	/// </summary>
	internal sealed class ArgumentList : ScriptValue.JsObject {
		private ScriptValue.FunctionObject function;
		private uint materializedCount;
		private ScriptValue[] elements;

		/// <summary>
		/// Passes a null constructor to the base. It then adds two non-enumerable members, using
		/// NullValue.Instance for the second when no secondFunction is given.
		/// </summary>
		public ArgumentList (ScriptValue.Builder builder, ScriptValue.FunctionObject function, ScriptValue.NativeFunction firstFunction, ScriptValue.NativeFunction secondFunction) : base (builder.CreateEngineHandle (), builder.globalObject, (ScriptValue.NativeFunction) null) {
			this.function = function;
			string name = StringTable.GetString (1990521331);
			Binding binding = firstFunction;
			ScriptValue.JsObject.BindingKind kind = ScriptValue.JsObject.BindingKind.NonEnumerable;
			AddMemberWithFlags (name, binding, kind);
			string secondName = StringTable.GetString (1990520832);
			Binding secondBinding = secondFunction;
			if (secondFunction == (ScriptValue.NativeFunction) null) {
				secondBinding = ScriptValue.NullValue.Instance;
			}
			ScriptValue.JsObject.BindingKind secondKind = ScriptValue.JsObject.BindingKind.NonEnumerable;
			AddMemberWithFlags (secondName, secondBinding, secondKind);
			// Copies each listed built-in from the builder's object prototype as a non-enumerable
			// own member, skipping any name the prototype does not have.
			ScriptValue.ArrayValue source = builder.objectPrototype;
			string[] builtinNames = new string[] {StringTable.GetString (1990520853), StringTable.GetString (1990520858), StringTable.GetString (1990520877), StringTable.GetString (1990520887), StringTable.GetString (1990520890), StringTable.GetString (1990520904), StringTable.GetString (1990520924), StringTable.GetString (1990520928), StringTable.GetString (1990520939), StringTable.GetString (1990520952), StringTable.GetString (1990520973)};
			foreach (string builtinName in builtinNames) {
				binding = source.GetMember (builtinName);
				if (binding != null) {
					kind = ScriptValue.JsObject.BindingKind.NonEnumerable;
					AddMemberWithFlags (builtinName, binding, kind);
				}
			}
		}

		/// <summary>Sets the argument elements and publishes the length.</summary>
		internal void SetElements (uint length, uint materialized, ScriptValue[] values) {
			materializedCount = materialized;
			elements = values;
			// The length member holds an int when it fits in a signed 32-bit value and a double
			// otherwise. For example, 3 is stored as FixedValueObject 3, and 3000000000 is stored
			// as DoubleValue 3000000000.0.
			if (length <= 2147483647) {
				SetMember (StringTable.GetString (1990520979), new ScriptValue.FixedValueObject ((int) length), ScriptValue.JsObject.BindingKind.NonEnumerable);
			}
			else {
				SetMember (StringTable.GetString (1990520979), new ScriptValue.DoubleValue ((double) length), ScriptValue.JsObject.BindingKind.NonEnumerable);
			}
		}

		/// <summary>
		/// Yields the present elements in index order under invariant-culture decimal keys ("0",
		/// "1", ...), followed by the inherited entries. Absent (null) slots are skipped.
		/// </summary>
		internal override global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, AttributeValue>> GetEntries () {
			global::System.Globalization.NumberFormatInfo numberFormat = global::System.Globalization.NumberFormatInfo.InvariantInfo;
			for (uint index = 0; index < materializedCount; index++) {
				if ((elements[(int) index]) == (ScriptValue) null) {
					continue;
				}
				// For a forwarded slot, the entry's value comes from function's accessor. The
				// constant ValueConstants.Instance stands in when that accessor is not a
				// ScriptValue, and the owner reported by the function is recorded with it.
				ScriptValue value = function.GetArgumentAccessor (index, out ScriptValue.JsObject receiver, out ScriptValue.JsObject owner) as ScriptValue;
				yield return new global::System.Collections.Generic.KeyValuePair<string, AttributeValue> (index.ToString (numberFormat), new AttributeValue (owner, (ScriptValue) (value ?? ScriptValue.ValueConstants.Instance)));
			}
			// Locally held slots are reported with this object as owner and the slot value as is.
			for (uint index = materializedCount; (long) index < elements.LongLength; index++) {
				if ((elements[(int) index]) == (ScriptValue) null) {
					continue;
				}
				yield return new global::System.Collections.Generic.KeyValuePair<string, AttributeValue> (index.ToString (numberFormat), new AttributeValue (this, elements[(int) index]));
			}
			foreach (global::System.Collections.Generic.KeyValuePair<string, AttributeValue> entry in GetBaseEntries ()) {
				yield return entry;
			}
			yield break;
		}

		private global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, AttributeValue>> GetBaseEntries () {
			return base.GetEntries ();
		}

		/// <summary>Attempts to convert an index from a string.</summary>
		private bool TryParseIndex (string text, out uint index) {
			return uint.TryParse (text, global::System.Globalization.NumberStyles.AllowLeadingSign, (global::System.IFormatProvider) global::System.Globalization.NumberFormatInfo.InvariantInfo, out index);
		}

		/// <summary>
		/// For an in-range index, ownership depends only on the slot being non-null. Names that are
		/// not indexes, and indexes past the array, fall back to the base.
		/// </summary>
		public override bool ContainsOwnKey (string name) {
			if (!(TryParseIndex (name, out uint index))) {
				return base.ContainsOwnKey (name);
			}
			if (index >= (uint) elements.Length) {
				return base.ContainsOwnKey (name);
			}
			return ((elements[(int) index]) == (ScriptValue) null) == false;
		}

		/// <summary>
		/// Names that parse as in-range indexes are never visible here, whatever the slot holds.
		/// All other names take the base answer.
		/// </summary>
		public override bool IsVisibleMember (string name) {
			return (!(TryParseIndex (name, out uint index)) || index >= (uint) elements.Length) && base.IsVisibleMember (name);
		}

		/// <summary>
		/// Four cases for an in-range index. An empty forwarded slot gives the constant with found
		/// = false. An empty local slot falls back to the base lookup. A filled local slot reports
		/// found = true with the slot value. A filled forwarded slot asks function for the current
		/// argument value.
		/// </summary>
		public override ScriptValue FindMemberValue (EvalContext context, ScriptValue.JsObject receiver, string name, out bool found, out ScriptValue value) {
			if (!(TryParseIndex (name, out uint index))) {
				return base.FindMemberValue (context, receiver, name, out found, out value);
			}
			if (index >= (uint) elements.Length) {
				return base.FindMemberValue (context, receiver, name, out found, out value);
			}
			ScriptValue element = elements[(int) index];
			value = element;
			if ((value) == (ScriptValue) null) {
				if (index >= materializedCount) {
					return base.FindMemberValue (context, receiver, name, out found, out value);
				}
				value = ScriptValue.ValueConstants.Instance;
				found = false;
				return null;
			}
			if (index >= materializedCount) {
				found = true;
				return null;
			}
			return function.GetArgumentValue (context, index, out found, out value);
		}

		/// <summary>
		/// Follows the same case split as FindMemberValue. Local and emptied forwarded slots report
		/// this object as owner, and filled forwarded slots take the value and owner from
		/// function.GetArgumentReference.
		/// </summary>
		public override ScriptValue ResolveMember (EvalContext context, ScriptValue.JsObject receiver, string name, ScriptValue.JsObject start, out ScriptValue value, out ScriptValue.JsObject owner) {
			if (!(TryParseIndex (name, out uint index))) {
				return FindValueInChain (context, receiver, name, start, out value, out owner);
			}
			if (index >= (uint) elements.Length) {
				return FindValueInChain (context, receiver, name, start, out value, out owner);
			}
			value = elements[(int) index];
			ScriptValue element = value;
			if ((element) == (ScriptValue) null) {
				if (index >= materializedCount) {
					return FindValueInChain (context, receiver, name, start, out value, out owner);
				}
				value = ScriptValue.ValueConstants.Instance;
				owner = this;
				return null;
			}
			if (index >= materializedCount) {
				owner = this;
				return null;
			}
			return function.GetArgumentReference (context, index, out value, out owner);
		}

		/// <summary>
		/// Same case split again, returning a binding rather than a value. A filled local slot
		/// returns the stored element itself as the binding, with receiver as thisObject.
		/// </summary>
		internal override Binding GetBinding (ScriptValue.JsObject receiver, string name, out ScriptValue.JsObject thisObject, out ScriptValue.JsObject owner) {
			if (!(TryParseIndex (name, out uint index))) {
				return base.GetBinding (receiver, name, out thisObject, out owner);
			}
			if (index >= (uint) elements.Length) {
				return base.GetBinding (receiver, name, out thisObject, out owner);
			}
			ScriptValue element = elements[(int) index];
			if ((element) == (ScriptValue) null) {
				if (index >= materializedCount) {
					return base.GetBinding (receiver, name, out thisObject, out owner);
				}
				owner = this;
				thisObject = receiver;
				return ScriptValue.ValueConstants.Instance;
			}
			if (index >= materializedCount) {
				owner = this;
				thisObject = receiver;
				return element;
			}
			return function.GetArgumentAccessor (index, out thisObject, out owner);
		}

		/// <summary>
		/// For names that are not indexes, an existing attribute goes through AssignValue, and a
		/// null value then changes nothing. A new name is added as a Default member with null
		/// replaced by the constant.
		/// </summary>
		public override ScriptValue SetValue (EvalContext context, string name, ScriptValue value) {
			if (!(TryParseIndex (name, out uint index))) {
				if (HasAttribute (name)) {
					if (value != (ScriptValue) null) {
						return AssignValue (context, name, value);
					}
					return null;
				}
				SetMember (name, value ?? ScriptValue.ValueConstants.Instance, ScriptValue.JsObject.BindingKind.Default);
				return null;
			}
			// An index past the array is handled like a named property, except that an existing
			// attribute is assigned through AssignIndexNamed.
			if (index >= (uint) elements.Length) {
				if (HasAttribute (name)) {
					if (value != (ScriptValue) null) {
						return AssignIndexNamed (context, index, name, value);
					}
					return null;
				}
				SetMember (name, value ?? ScriptValue.ValueConstants.Instance, ScriptValue.JsObject.BindingKind.Default);
				return null;
			}
			// In a local slot a non-null value is stored. A null value only fills an empty slot
			// with the constant and leaves a present value untouched.
			if (index >= materializedCount) {
				if (value != (ScriptValue) null) {
					elements[(int) index] = value;
				}
				else if ((elements[(int) index]) == (ScriptValue) null) {
					elements[(int) index] = ScriptValue.ValueConstants.Instance;
				}
				return null;
			}
			// Writing a forwarded slot first marks it present, so a slot emptied by
			// RemoveAttribute is restored before the value is handed to function.SetArgument.
			elements[(int) index] = ScriptValue.ValueConstants.Instance;
			if (value != (ScriptValue) null) {
				return function.SetArgument (context, index, value);
			}
			return null;
		}

		/// <summary>
		/// Indexed writes past the array go up the chain. A local slot takes value exactly as
		/// given, and a forwarded slot is marked present and then updated through function.
		/// </summary>
		public override ScriptValue SetIndexed (EvalContext context, uint index, string name, ScriptValue.JsObject receiver, ScriptValue value) {
			if (index >= (uint) elements.Length) {
				return AssignIndexInChain (context, index, name, receiver, value);
			}
			if (index >= materializedCount) {
				elements[(int) index] = value;
				return null;
			}
			elements[(int) index] = ScriptValue.ValueConstants.Instance;
			return function.SetArgument (context, index, value);
		}

		/// <summary>
		/// Any name that parses as an index, including one inside the array, is assigned through
		/// AssignIndexInChain. Other names are assigned through AssignInOwner.
		/// </summary>
		public override ScriptValue SetByName (EvalContext context, string name, ScriptValue.JsObject receiver, ScriptValue value) {
			if (!(TryParseIndex (name, out uint index))) {
				return AssignInOwner (context, name, receiver, value);
			}
			return AssignIndexInChain (context, index, name, receiver, value);
		}

		/// <summary>
		/// &amp;&amp; binds tighter than ||, so a filled in-range slot answers true directly. Every
		/// other case, including an empty in-range slot, still consults base.HasAttribute.
		/// </summary>
		public override bool HasAttribute (string name) {
			return (TryParseIndex (name, out uint index)) && (index < (uint) elements.Length) && ((elements[(int) index]) != (ScriptValue) null) || base.HasAttribute (name);
		}

		/// <summary>
		/// Deleting an in-range index empties its slot and returns true even if it was already
		/// empty. For a forwarded index, reads then stop reaching function (FindMemberValue reports
		/// found = false).
		/// </summary>
		public override bool RemoveAttribute (string name) {
			if (!(TryParseIndex (name, out uint index))) {
				return base.RemoveAttribute (name);
			}
			if (index >= (uint) elements.Length) {
				return base.RemoveAttribute (name);
			}
			elements[(int) index] = (ScriptValue) null;
			return true;
		}

		/// <summary>
		/// Builds an argument source from the script-visible length member, so a length reassigned
		/// by script is honoured. The method returns early with source = null on the first error
		/// from the lookup, the conversion, the copy or a forwarded read.
		/// </summary>
		public ScriptValue BuildPackedArray (EvalContext context, out ScriptValue.ArgumentSource source) {
			ScriptValue error = FindValue (context, (ScriptValue.JsObject) this, StringTable.GetString (1990520979), out ScriptValue fetched, out ScriptValue.JsObject holder);
			if (error != (ScriptValue) null) {
				source = null;
				return error;
			}
			error = fetched.GetUnsignedInt (context, out uint length);
			if (error != (ScriptValue) null) {
				source = null;
				return error;
			}
			error = ScriptValue.ArrayValue.Copy (context, (ScriptValue.JsObject) this, length, out ScriptValue.ArrayValue array);
			if (error != (ScriptValue) null) {
				source = null;
				return error;
			}
			// The packed values never exceed the element array. For example, length 5 with 3
			// elements and materializedCount 2 gives count 3: indexes 0 and 1 come from function
			// and index 2 from its slot. A length of -1 converts to 4294967295 and is also capped
			// here.
			uint count = global::System.Math.Min (length, (uint) elements.Length);
			ScriptValue[] values = new ScriptValue[count];
			for (uint index = 0, end = global::System.Math.Min (count, materializedCount); index < end; index++) {
				if ((elements[(int) index]) == (ScriptValue) null) {
					values[(int) index] = ScriptValue.ValueConstants.Instance;
					continue;
				}
				error = function.GetArgumentReference (context, index, out fetched, out holder);
				if (error != (ScriptValue) null) {
					source = null;
					return error;
				}
				values[(int) index] = fetched;
			}
			// Local slots copy their value, and empty slots become the constant. When
			// materializedCount is at least count, this loop does not run.
			for (uint index = materializedCount; index < count; index++) {
				values[(int) index] = (elements[(int) index]) ?? ScriptValue.ValueConstants.Instance;
			}
			source = new ScriptValue.ArgumentSource (values, array, 0);
			return null;
		}
	}
	internal partial class StringConstructorBase : ScriptValue.CloneableObject <ScriptValue.StringConstructorBase>, IShadowEffect, IFontMetrics, IDescriptor {
		private double offsetX;
		private double offsetY;
		private double blurRadius;
		private int quality;
		private bool isVisible;
		private bool isInverted;
		/// <summary>
		/// Holds a 24-bit colour with no alpha byte; transparency lives separately in opacity.
		/// </summary>
		private uint color;
		/// <summary>
		/// Holds opacity as a fraction, where 1.0 is fully opaque; GetShadowAlpha scales it to
		/// 0-255.
		/// </summary>
		private double opacity;

		protected StringConstructorBase (ScriptValue.Realm realm, ScriptValue.JsObject prototype, ScriptValue.NativeFunction constructor) : base (realm, prototype, constructor) {
		}

		/// <summary>
		/// Sets default values: offsets 6, blur 2, quality 1, the given colour and full opacity.
		/// isVisible and isInverted keep their default of false.
		/// </summary>
		public StringConstructorBase (ScriptValue.Builder builder) : base (builder.CreateEngineHandle (), builder.stringConstructor, builder.screenObject) {
			offsetX = 6.0;
			offsetY = 6.0;
			blurRadius = 2.0;
			quality = 1;
			color = 16711680;
			opacity = 1.0;
		}

		/// <summary>
		/// Copies the settings through the IShadowEffect getters, so each field takes whatever the
		/// matching getter of effect returns.
		/// </summary>
		public StringConstructorBase (ScriptValue.Builder builder, ShadowEffect effect) : base (builder.CreateEngineHandle (), builder.stringConstructor, builder.screenObject) {
			IShadowEffect source = effect;
			offsetX = source.GetAscent ();
			offsetY = source.GetDescent ();
			blurRadius = source.GetLeading ();
			quality = source.GetGlyphCount ();
			isVisible = source.IsFixedPitch ();
			isInverted = source.GetIsInverted ();
			// Masking with 16777215 drops the top byte of the ToArgb value and keeps the low 24
			// bits.
			color = (uint) ((effect.Color.ToArgb () & 16777215));
			// Alpha becomes a fraction; for example, an alpha of 128 gives about 0.502.
			opacity = effect.Color.Alpha / 255.0;
		}

		/// <summary>
		/// Builds the colour from the 24-bit value alone, so the top byte is zero; opacity is
		/// exposed separately through GetShadowAlpha.
		/// </summary>
		ColorValue2 IShadowEffect.GetShadowColor () {
			return ColorValue2.FromArgb ((int) color);
		}

		/// <summary>
		/// Returns an unrounded alpha, e.g. opacity 0.5 gives 127.5.
		/// </summary>
		double IShadowEffect.GetShadowAlpha () {
			return opacity * 255.0;
		}

		/// <summary>
		/// The factory takes constructor before prototype, and StrokeStyleProperties reorders them
		/// for its base, which receives a null constructor.
		/// </summary>
		public static ScriptValue.StringConstructorBase Create (ScriptValue.Realm realm, ScriptValue.NativeFunction constructor, ScriptValue.JsObject prototype) {
			return new ScriptValue.StringConstructorBase.StrokeStyleProperties (realm, constructor, prototype);
		}

		ObjectKind IDescriptor.GetKind () {
			return ObjectKind.Effect;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public double GetAscent () {
			return offsetX;
		}

		/// <summary>
		/// None of the setters check their range; each stores the value as given.
		/// </summary>
		public void SetOffsetX (double value) {
			offsetX = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public double GetDescent () {
			return offsetY;
		}

		public void SetOffsetY (double value) {
			offsetY = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public double GetLeading () {
			return blurRadius;
		}

		public void SetBlurRadius (double value) {
			blurRadius = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public int GetGlyphCount () {
			return quality;
		}

		public void SetQuality (int value) {
			quality = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsFixedPitch () {
			return isVisible;
		}

		public void SetIsVisible (bool value) {
			isVisible = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool GetIsInverted () {
			return isInverted;
		}
		public void SetIsInverted (bool value) {
			isInverted = value;
		}

		public uint GetColor () {
			return color;
		}

		public void SetColor (uint value) {
			color = value;
		}

		public double GetOpacity () {
			return opacity;
		}

		public void SetOpacity (double value) {
			opacity = value;
		}

		/// <summary>
		/// Copies all eight settings from source into this instance.
		/// </summary>
		protected override void CopyFrom (ScriptValue.StringConstructorBase source) {
			offsetX = source.offsetX;
			offsetY = source.offsetY;
			blurRadius = source.blurRadius;
			quality = source.quality;
			isVisible = source.isVisible;
			isInverted = source.isInverted;
			color = source.color;
			opacity = source.opacity;
		}

		/// <summary>
		/// Registers eight read/write accessor pairs with Default kind, plus one Builtin function
		/// member. Each accessor acts on the receiver object of the call, not on this instance.
		/// </summary>
		internal sealed class StrokeStyleProperties : ScriptValue.StringConstructorBase {
			public StrokeStyleProperties (ScriptValue.Realm realm, ScriptValue.NativeFunction constructor, ScriptValue.JsObject prototype) : base (realm, prototype, (ScriptValue.NativeFunction) null) {
				string name = StringTable.GetString (1990518848);
				Binding binding = new Binding.AccessorPair (realm, constructor, new ScriptValue.NativeFunction.Accessor (ReadOpacity), new ScriptValue.NativeFunction.Accessor (WriteOpacity));
				ScriptValue.JsObject.BindingKind kind = ScriptValue.JsObject.BindingKind.Default;
				AddMemberWithFlags (name, binding, kind);
				name = StringTable.GetString (1990519072);
				binding = new Binding.AccessorPair (realm, constructor, new ScriptValue.NativeFunction.Accessor (ReadOffsetX), new ScriptValue.NativeFunction.Accessor (WriteOffsetX));
				kind = ScriptValue.JsObject.BindingKind.Default;
				AddMemberWithFlags (name, binding, kind);
				name = StringTable.GetString (1990519092);
				binding = new Binding.AccessorPair (realm, constructor, new ScriptValue.NativeFunction.Accessor (ReadOffsetY), new ScriptValue.NativeFunction.Accessor (WriteOffsetY));
				kind = ScriptValue.JsObject.BindingKind.Default;
				AddMemberWithFlags (name, binding, kind);
				name = StringTable.GetString (1990518868);
				binding = new Binding.AccessorPair (realm, constructor, new ScriptValue.NativeFunction.Accessor (ReadColor), new ScriptValue.NativeFunction.Accessor (WriteColor));
				kind = ScriptValue.JsObject.BindingKind.Default;
				AddMemberWithFlags (name, binding, kind);
				name = StringTable.GetString (1990518787);
				binding = new Binding.AccessorPair (realm, constructor, new ScriptValue.NativeFunction.Accessor (ReadIsInverted), new ScriptValue.NativeFunction.Accessor (WriteIsInverted));
				kind = ScriptValue.JsObject.BindingKind.Default;
				AddMemberWithFlags (name, binding, kind);
				name = StringTable.GetString (1990519153);
				binding = new Binding.AccessorPair (realm, constructor, new ScriptValue.NativeFunction.Accessor (ReadIsVisible), new ScriptValue.NativeFunction.Accessor (WriteIsVisible));
				kind = ScriptValue.JsObject.BindingKind.Default;
				AddMemberWithFlags (name, binding, kind);
				name = StringTable.GetString (1990519168);
				binding = new Binding.AccessorPair (realm, constructor, new ScriptValue.NativeFunction.Accessor (ReadQuality), new ScriptValue.NativeFunction.Accessor (WriteQuality));
				kind = ScriptValue.JsObject.BindingKind.Default;
				AddMemberWithFlags (name, binding, kind);
				name = StringTable.GetString (1990519218);
				binding = new Binding.AccessorPair (realm, constructor, new ScriptValue.NativeFunction.Accessor (ReadBlurRadius), new ScriptValue.NativeFunction.Accessor (WriteBlurRadius));
				kind = ScriptValue.JsObject.BindingKind.Default;
				AddMemberWithFlags (name, binding, kind);
				name = StringTable.GetString (1990519048);
				binding = new ScriptValue.NativeFunction.FunctionCall (realm, constructor, new ScriptValue.NativeFunction.Accessor (ResolveNamedProperty), 0);
				kind = ScriptValue.JsObject.BindingKind.Builtin;
				AddMemberWithFlags (name, binding, kind);
			}

			/// <summary>
			/// Each accessor resolves the call's receiver with FromObject. When that gives null, it
			/// raises a type error naming the member instead of touching any field. ReadOpacity
			/// returns the target's opacity as a script value.
			/// </summary>
			private ScriptValue ReadOpacity (EvalContext context, ref ScriptValue.CallArguments arguments) {
				ScriptValue.StringConstructorBase target = ScriptValue.StringConstructorBase.FromObject (arguments.GetObject ());
				if (target == (ScriptValue.StringConstructorBase) null) {
					return context.ThrowTypeError (true, StringTable.GetString (1990519548), StringTable.GetString (1990518921), StringTable.GetString (1990518848));
				}
				return context.CreateValue (target.opacity);
			}

			/// <summary>
			/// ReadDouble takes the field by ref, so it converts the argument and writes straight
			/// into the target's opacity; its returned ScriptValue carries any conversion error.
			/// </summary>
			private ScriptValue WriteOpacity (EvalContext context, ref ScriptValue.CallArguments arguments) {
				ScriptValue.StringConstructorBase target = ScriptValue.StringConstructorBase.FromObject (arguments.GetObject ());
				if (target == (ScriptValue.StringConstructorBase) null) {
					return context.ThrowTypeError (true, StringTable.GetString (1990519548), StringTable.GetString (1990518921), StringTable.GetString (1990518848));
				}
				return ScriptValue.ObjectWrapper.ReadDouble (context, ref arguments, ref target.opacity);
			}

			/// <summary>
			/// Same receiver check as ReadOpacity, reading offsetX.
			/// </summary>
			private ScriptValue ReadOffsetX (EvalContext context, ref ScriptValue.CallArguments arguments) {
				ScriptValue.StringConstructorBase target = ScriptValue.StringConstructorBase.FromObject (arguments.GetObject ());
				if (target == (ScriptValue.StringConstructorBase) null) {
					return context.ThrowTypeError (true, StringTable.GetString (1990519548), StringTable.GetString (1990518921), StringTable.GetString (1990519072));
				}
				return context.CreateValue (target.offsetX);
			}

			/// <summary>
			/// Converts the argument into offsetX in place.
			/// </summary>
			private ScriptValue WriteOffsetX (EvalContext context, ref ScriptValue.CallArguments arguments) {
				ScriptValue.StringConstructorBase target = ScriptValue.StringConstructorBase.FromObject (arguments.GetObject ());
				if (target == (ScriptValue.StringConstructorBase) null) {
					return context.ThrowTypeError (true, StringTable.GetString (1990519548), StringTable.GetString (1990518921), StringTable.GetString (1990519072));
				}
				return ScriptValue.ObjectWrapper.ReadDouble (context, ref arguments, ref target.offsetX);
			}

			/// <summary>
			/// Same receiver check, reading offsetY.
			/// </summary>
			private ScriptValue ReadOffsetY (EvalContext context, ref ScriptValue.CallArguments arguments) {
				ScriptValue.StringConstructorBase target = ScriptValue.StringConstructorBase.FromObject (arguments.GetObject ());
				if (target == (ScriptValue.StringConstructorBase) null) {
					return context.ThrowTypeError (true, StringTable.GetString (1990519548), StringTable.GetString (1990518921), StringTable.GetString (1990519092));
				}
				return context.CreateValue (target.offsetY);
			}

			/// <summary>
			/// Converts the argument into offsetY in place.
			/// </summary>
			private ScriptValue WriteOffsetY (EvalContext context, ref ScriptValue.CallArguments arguments) {
				ScriptValue.StringConstructorBase target = ScriptValue.StringConstructorBase.FromObject (arguments.GetObject ());
				if (target == (ScriptValue.StringConstructorBase) null) {
					return context.ThrowTypeError (true, StringTable.GetString (1990519548), StringTable.GetString (1990518921), StringTable.GetString (1990519092));
				}
				return ScriptValue.ObjectWrapper.ReadDouble (context, ref arguments, ref target.offsetY);
			}

			/// <summary>
			/// Returns the stored 24-bit colour as an unsigned value.
			/// </summary>
			private ScriptValue ReadColor (EvalContext context, ref ScriptValue.CallArguments arguments) {
				ScriptValue.StringConstructorBase target = ScriptValue.StringConstructorBase.FromObject (arguments.GetObject ());
				if (target == (ScriptValue.StringConstructorBase) null) {
					return context.ThrowTypeError (true, StringTable.GetString (1990519548), StringTable.GetString (1990518921), StringTable.GetString (1990518868));
				}
				return context.CreateValue (target.color);
			}

			/// <summary>
			/// ReadUInt writes the converted argument into color without masking, so bits above the
			/// low 24 are kept.
			/// </summary>
			private ScriptValue WriteColor (EvalContext context, ref ScriptValue.CallArguments arguments) {
				ScriptValue.StringConstructorBase target = ScriptValue.StringConstructorBase.FromObject (arguments.GetObject ());
				if (target == (ScriptValue.StringConstructorBase) null) {
					return context.ThrowTypeError (true, StringTable.GetString (1990519548), StringTable.GetString (1990518921), StringTable.GetString (1990518868));
				}
				return ScriptValue.ObjectWrapper.ReadUInt (context, ref arguments, ref target.color);
			}

			/// <summary>
			/// Same receiver check, reading isInverted as a boolean.
			/// </summary>
			private ScriptValue ReadIsInverted (EvalContext context, ref ScriptValue.CallArguments arguments) {
				ScriptValue.StringConstructorBase target = ScriptValue.StringConstructorBase.FromObject (arguments.GetObject ());
				if (target == (ScriptValue.StringConstructorBase) null) {
					return context.ThrowTypeError (true, StringTable.GetString (1990519548), StringTable.GetString (1990518921), StringTable.GetString (1990518787));
				}
				return context.CreateValue (target.isInverted);
			}

			/// <summary>
			/// Converts the argument to a boolean and stores it in isInverted.
			/// </summary>
			private ScriptValue WriteIsInverted (EvalContext context, ref ScriptValue.CallArguments arguments) {
				ScriptValue.StringConstructorBase target = ScriptValue.StringConstructorBase.FromObject (arguments.GetObject ());
				if (target == (ScriptValue.StringConstructorBase) null) {
					return context.ThrowTypeError (true, StringTable.GetString (1990519548), StringTable.GetString (1990518921), StringTable.GetString (1990518787));
				}
				return ScriptValue.ObjectWrapper.ReadBool (context, ref arguments, ref target.isInverted);
			}

			/// <summary>
			/// Same receiver check, reading isVisible.
			/// </summary>
			private ScriptValue ReadIsVisible (EvalContext context, ref ScriptValue.CallArguments arguments) {
				ScriptValue.StringConstructorBase target = ScriptValue.StringConstructorBase.FromObject (arguments.GetObject ());
				if (target == (ScriptValue.StringConstructorBase) null) {
					return context.ThrowTypeError (true, StringTable.GetString (1990519548), StringTable.GetString (1990518921), StringTable.GetString (1990519153));
				}
				return context.CreateValue (target.isVisible);
			}

			/// <summary>
			/// Converts the argument to a boolean and stores it in isVisible.
			/// </summary>
			private ScriptValue WriteIsVisible (EvalContext context, ref ScriptValue.CallArguments arguments) {
				ScriptValue.StringConstructorBase target = ScriptValue.StringConstructorBase.FromObject (arguments.GetObject ());
				if (target == (ScriptValue.StringConstructorBase) null) {
					return context.ThrowTypeError (true, StringTable.GetString (1990519548), StringTable.GetString (1990518921), StringTable.GetString (1990519153));
				}
				return ScriptValue.ObjectWrapper.ReadBool (context, ref arguments, ref target.isVisible);
			}

			/// <summary>
			/// Same receiver check, reading quality as an int.
			/// </summary>
			private ScriptValue ReadQuality (EvalContext context, ref ScriptValue.CallArguments arguments) {
				ScriptValue.StringConstructorBase target = ScriptValue.StringConstructorBase.FromObject (arguments.GetObject ());
				if (target == (ScriptValue.StringConstructorBase) null) {
					return context.ThrowTypeError (true, StringTable.GetString (1990519548), StringTable.GetString (1990518921), StringTable.GetString (1990519168));
				}
				return context.CreateValue (target.quality);
			}

			/// <summary>
			/// ReadInt converts the argument and writes it into quality in place.
			/// </summary>
			private ScriptValue WriteQuality (EvalContext context, ref ScriptValue.CallArguments arguments) {
				ScriptValue.StringConstructorBase target = ScriptValue.StringConstructorBase.FromObject (arguments.GetObject ());
				if (target == (ScriptValue.StringConstructorBase) null) {
					return context.ThrowTypeError (true, StringTable.GetString (1990519548), StringTable.GetString (1990518921), StringTable.GetString (1990519168));
				}
				return ScriptValue.ObjectWrapper.ReadInt (context, ref arguments, ref target.quality);
			}

			/// <summary>
			/// Same receiver check, reading blurRadius.
			/// </summary>
			private ScriptValue ReadBlurRadius (EvalContext context, ref ScriptValue.CallArguments arguments) {
				ScriptValue.StringConstructorBase target = ScriptValue.StringConstructorBase.FromObject (arguments.GetObject ());
				if (target == (ScriptValue.StringConstructorBase) null) {
					return context.ThrowTypeError (true, StringTable.GetString (1990519548), StringTable.GetString (1990518921), StringTable.GetString (1990519218));
				}
				return context.CreateValue (target.blurRadius);
			}

			/// <summary>
			/// Converts the argument into blurRadius in place.
			/// </summary>
			private ScriptValue WriteBlurRadius (EvalContext context, ref ScriptValue.CallArguments arguments) {
				ScriptValue.StringConstructorBase target = ScriptValue.StringConstructorBase.FromObject (arguments.GetObject ());
				if (target == (ScriptValue.StringConstructorBase) null) {
					return context.ThrowTypeError (true, StringTable.GetString (1990519548), StringTable.GetString (1990518921), StringTable.GetString (1990519218));
				}
				return ScriptValue.ObjectWrapper.ReadDouble (context, ref arguments, ref target.blurRadius);
			}

			/// <summary>
			/// Hands the call to the shared FormatDescription helper of CloneableObject, passing
			/// the same type name used in the type errors above.
			/// </summary>
			private ScriptValue ResolveNamedProperty (EvalContext context, ref ScriptValue.CallArguments arguments) {
				return ScriptValue.CloneableObject <ScriptValue.StringConstructorBase>.FormatDescription (context, ref arguments, StringTable.GetString (1990518921));
			}
		}
	}
	internal partial class XmlNodeObject : ScriptValue.JsObject, ScriptValue.IXmlNodeHolder {
		private global::System.Xml.XmlNode xmlNode;

		protected XmlNodeObject (ScriptValue.Realm realm, ScriptValue.JsObject prototype, ScriptValue.NativeFunction constructor) : base (realm, prototype, constructor) {
		}

		public XmlNodeObject (ScriptValue.Builder builder, global::System.Xml.XmlNode node) : base (builder.CreateEngineHandle (), (ScriptValue.JsObject) builder.iteratorPrototype, builder.resizeObserver) {
			xmlNode = node;
		}

		/// <summary>
		/// The factory returns a nested XmlFunctionLibrary built from the given realm, constructor
		/// and prototype.
		/// </summary>
		public static ScriptValue.XmlNodeObject Create (ScriptValue.Realm realm, ScriptValue.NativeFunction constructor, ScriptValue.JsObject prototype) {
			return new ScriptValue.XmlNodeObject.XmlFunctionLibrary (realm, constructor, prototype);
		}

		global::System.Xml.XmlNode ScriptValue.IXmlNodeHolder.ToXmlNode () {
			return xmlNode;
		}

		internal sealed partial class XmlElementObject : ScriptValue.JsObject {
			private global::System.Xml.XmlNode element;

			public XmlElementObject (ScriptValue.Builder builder, global::System.Xml.XmlNode node) : base (builder) {
				this.element = node;
			}

			/// <summary>
			/// Lists only the attributes, each as a new StringLiteral owned by this object;
			/// inherited entries are not included.
			/// </summary>
			internal override global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<string, AttributeValue>> GetEntries () {
				foreach (global::System.Xml.XmlAttribute attribute in element.Attributes) {
					yield return new global::System.Collections.Generic.KeyValuePair<string, AttributeValue> (attribute.Name, new AttributeValue (this, new ScriptValue.StringLiteral (attribute.Value)));
				}
				yield break;
			}

			/// <summary>
			/// Returns attribute names first, in collection order, then each inherited name that
			/// GetKeyComparer does not consider equal to one already in the list. For example, with
			/// a comparer that ignores case, an attribute "Id" hides an inherited "id". With no
			/// attributes, the inherited names are returned unchanged.
			/// </summary>
			internal override global::System.Collections.Generic.IEnumerable<string> GetMemberNames () {
				if (element.Attributes.Count <= 0) {
					return base.GetMemberNames ();
				}
				global::System.Collections.Generic.List<string> names = new global::System.Collections.Generic.List<string> (element.Attributes.Count);
				foreach (global::System.Xml.XmlAttribute attribute in element.Attributes) {
					names.Add (attribute.Name);
				}
				string candidate = null;
				global::System.Collections.Generic.IEqualityComparer<string> comparer = GetKeyComparer ();
				// The predicate reads candidate at call time, so updating candidate in the loop
				// below retargets the same delegate for each inherited name.
				global::System.Predicate<string> matchesCandidate = delegate(string name) {
					return comparer.Equals (name, candidate);
				};
				foreach (string baseName in base.GetMemberNames ()) {
					candidate = baseName;
					if (!(names.Exists (matchesCandidate))) {
						names.Add (baseName);
					}
				}
				return names;
			}

			/// <summary>
			/// Uses the attribute collection's exact-name indexer, so the key comparer plays no
			/// part here.
			/// </summary>
			public override bool ContainsOwnKey (string name) {
				return element.Attributes[name] != null;
			}

			/// <summary>
			/// Only attribute names count as visible; inherited members are reported as not
			/// visible.
			/// </summary>
			public override bool IsVisibleMember (string name) {
				return ContainsOwnKey (name);
			}

			/// <summary>
			/// Receivers that are not XmlElementObject use the base lookup. An exact name match is
			/// tried first. On a miss, the comparer is checked by reference against
			/// StringComparer.Ordinal; for that instance a scan could find nothing new, so the base
			/// lookup follows. Any other comparer triggers a scan, e.g. one ignoring case lets "id"
			/// find "ID".
			/// </summary>
			public override ScriptValue FindMemberValue (EvalContext context, ScriptValue.JsObject receiver, string name, out bool found, out ScriptValue value) {
				ScriptValue.XmlNodeObject.XmlElementObject other = receiver as ScriptValue.XmlNodeObject.XmlElementObject;
				if (other == null) {
					return base.FindMemberValue (context, receiver, name, out found, out value);
				}
				global::System.Xml.XmlAttribute attribute = other.element.Attributes[name];
				if (attribute == null) {
					global::System.Collections.Generic.IEqualityComparer<string> comparer = other.GetKeyComparer ();
					if (((object) comparer) == global::System.StringComparer.Ordinal) {
						return base.FindMemberValue (context, receiver, name, out found, out value);
					}
					foreach (global::System.Xml.XmlAttribute candidate in other.element.Attributes) {
						if (comparer.Equals (candidate.Name, name)) {
							attribute = candidate;
							break;
						}
					}
					if (attribute == null) {
						return base.FindMemberValue (context, receiver, name, out found, out value);
					}
				}
				found = true;
				// Each hit builds a new StringLiteral from the attribute's current text.
				value = new ScriptValue.StringLiteral (attribute.Value);
				return null;
			}

			/// <summary>
			/// Follows the same matching steps as FindMemberValue, falling back to
			/// FindValueInChain. A hit reports this object as owner, even when the attribute came
			/// from the receiver's node.
			/// </summary>
			public override ScriptValue ResolveMember (EvalContext context, ScriptValue.JsObject receiver, string name, ScriptValue.JsObject start, out ScriptValue value, out ScriptValue.JsObject owner) {
				ScriptValue.XmlNodeObject.XmlElementObject other = receiver as ScriptValue.XmlNodeObject.XmlElementObject;
				if (other == null) {
					return FindValueInChain (context, receiver, name, start, out value, out owner);
				}
				global::System.Xml.XmlAttribute attribute = other.element.Attributes[name];
				if (attribute == null) {
					global::System.Collections.Generic.IEqualityComparer<string> comparer = other.GetKeyComparer ();
					if (((object) comparer) == global::System.StringComparer.Ordinal) {
						return FindValueInChain (context, receiver, name, start, out value, out owner);
					}
					foreach (global::System.Xml.XmlAttribute candidate in other.element.Attributes) {
						if (comparer.Equals (candidate.Name, name)) {
							attribute = candidate;
							break;
						}
					}
					if (attribute == null) {
						return FindValueInChain (context, receiver, name, start, out value, out owner);
					}
				}
				value = new ScriptValue.StringLiteral (attribute.Value);
				owner = this;
				return null;
			}

			/// <summary>
			/// Follows the same matching steps. A hit returns the attribute text as a StringLiteral
			/// binding, with receiver as thisObject and this object as owner.
			/// </summary>
			internal override Binding GetBinding (ScriptValue.JsObject receiver, string name, out ScriptValue.JsObject thisObject, out ScriptValue.JsObject owner) {
				ScriptValue.XmlNodeObject.XmlElementObject other = receiver as ScriptValue.XmlNodeObject.XmlElementObject;
				if (other == null) {
					return base.GetBinding (receiver, name, out thisObject, out owner);
				}
				global::System.Xml.XmlAttribute attribute = other.element.Attributes[name];
				if (attribute == null) {
					global::System.Collections.Generic.IEqualityComparer<string> comparer = other.GetKeyComparer ();
					if (((object) comparer) == global::System.StringComparer.Ordinal) {
						return base.GetBinding (receiver, name, out thisObject, out owner);
					}
					foreach (global::System.Xml.XmlAttribute candidate in other.element.Attributes) {
						if (comparer.Equals (candidate.Name, name)) {
							attribute = candidate;
							break;
						}
					}
					if (attribute == null) {
						return base.GetBinding (receiver, name, out thisObject, out owner);
					}
				}
				thisObject = receiver;
				owner = this;
				return new ScriptValue.StringLiteral (attribute.Value);
			}

			/// <summary>
			/// Writes go to inherited helpers; neither override reads the attributes of element.
			/// </summary>
			public override ScriptValue SetValue (EvalContext context, string name, ScriptValue value) {
				return AssignValue (context, name, value);
			}

			public override ScriptValue SetIndexed (EvalContext context, uint index, string name, ScriptValue.JsObject receiver, ScriptValue value) {
				return AssignInOwner (context, name, receiver, value);
			}
		}
	}
}
