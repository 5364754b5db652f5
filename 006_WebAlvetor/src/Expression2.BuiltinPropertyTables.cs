/*
 * Exposes a native element's state to scripts as accessor properties, and supplies the arguments
 * object that scripts see inside functions. BuiltinPropertyTables keeps three static tables that
 * pair a resolved property name with a getter and a setter. DefineProperties turns each entry into
 * a PairEvaluator on a target object. Each accessor finds the ElementBinding behind the script
 * object through FindNativeState, converts the first call argument with a typed helper, then
 * forwards to the element; helpers signal failure with a non-null Expression2 that callers pass
 * through NullToUndefined. ArgumentsObject sends numeric property names to a slot array, where
 * slots below a known count are backed by a FunctionTemplate, and sends every other name to the
 * base ScriptObject.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

internal abstract partial class Expression2 : RegisterOperandBase
{
	/// <summary>
	/// Error type that differs from ErrorBase only by the fixed resolved string it passes as the
	/// base constructor's third argument, next to the caller's context and message.
	/// </summary>
	internal sealed class ErrorObject2 : Expression2.ErrorBase
	{
		public ErrorObject2(Expression2.ConversionContext context, string message) : base(context, message, ManifestStrings.ResolveString(-42054058))
		{
		}
	}

	/// <summary>
	/// Holds the property tables and every accessor. All members are static, so the tables are
	/// shared by every caller, and each call reaches per-object state only through its evaluator
	/// and call arguments.
	/// </summary>
	internal static class BuiltinPropertyTables
	{
		/// <summary>
		/// Sixteen bindings that every Define* entry point installs. The name given to each binding
		/// is the same resolved string its accessors pass as the second argument of their not-bound
		/// error, so renaming an entry means changing both places.
		/// </summary>
		private static readonly Expression2.BuiltinPropertyTables.PropertyBinding[] BasePropertySpecs = new Expression2.BuiltinPropertyTables.PropertyBinding[]
		{
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042798), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetNumberOne), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetNumberOne)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042709), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetNumberTwo), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetNumberTwo)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042720), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetNumberThree), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetNumberThree)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042702), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetNumberFour), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetNumberFour)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042740), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetNumberFive), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetNumberFive)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042727), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetFlagOne), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetFlagOne)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042648), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetComputedNumber), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetComputedNumber)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042651), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetComputedNumberTwo), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetComputedNumberTwo)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042633), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetNumberSix), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetNumberSix)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042681), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetTextOne), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetTextOne)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042671), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetTextTwo), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetTextTwo)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042579), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetTextThree), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetTextThree)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042568), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetIndexOne), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetIndexOne)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042609), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetTextFour), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetTextFour)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042594), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetNumberEight), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetNumberEight)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042520), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetNumberNine), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetNumberNine))
		};

		/// <summary>
		/// Four bindings that DefineExtendedProperties and DefineAllProperties add on top of the
		/// base set; DefineBaseProperties does not install them.
		/// </summary>
		private static readonly Expression2.BuiltinPropertyTables.PropertyBinding[] ExtendedPropertySpecs = new Expression2.BuiltinPropertyTables.PropertyBinding[]
		{
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042502), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetFlagTwo), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetFlagTwo)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042549), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetNumberSeven), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetNumberSeven)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042529), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetTextFive), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetTextFive)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042449), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetItems), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetItems))
		};

		/// <summary>
		/// Four bindings that only DefineAllProperties installs. Each of their getters first asks
		/// the element about a capability and returns script null, not an error, when the element
		/// says no.
		/// </summary>
		private static readonly Expression2.BuiltinPropertyTables.PropertyBinding[] ExtraPropertySpecs = new Expression2.BuiltinPropertyTables.PropertyBinding[]
		{
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042439), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetFlagThree), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetFlagThree)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042483), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetFlagFour), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetFlagFour)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042480), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetFlagFive), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetFlagFive)),
			new Expression2.BuiltinPropertyTables.PropertyBinding(ManifestStrings.ResolveString(-42042396), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.GetTextSix), new Expression2.FunctionObject.AccessorFunction(Expression2.BuiltinPropertyTables.SetTextSix))
		};

		/// <summary>
		/// LayoutKind.Auto lets the runtime choose the order of the three fields; DefineProperties
		/// reads them only by field name.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		internal struct PropertyBinding
		{
			public PropertyBinding(string name, Expression2.FunctionObject.AccessorFunction getter, Expression2.FunctionObject.AccessorFunction setter)
			{
				this.Name = name;
				this.Getter = getter;
				this.Setter = setter;
			}

			/// <summary>
			/// Key under which DefineProperties adds the accessor pair to the target object.
			/// </summary>
			public string Name;
			/// <summary>
			/// Called for reads with the evaluator and the call arguments; its return value is
			/// handed back to the evaluator unchanged.
			/// </summary>
			public Expression2.FunctionObject.AccessorFunction Getter;
			/// <summary>
			/// Called for writes; the value being assigned arrives as the first call argument and
			/// is read through the Get*Argument helpers.
			/// </summary>
			public Expression2.FunctionObject.AccessorFunction Setter;
		}

		/// <summary>
		/// Finds the ElementBinding for the object an accessor was called on: first the object's
		/// own Source2, then its Outer's Source2. Only one level of Outer is checked. A null result
		/// makes every accessor raise its not-bound error before it touches an argument or an
		/// element.
		/// </summary>
		private static ElementBinding FindNativeState(Expression2.ScriptObject target)
		{
			if (target == null)
			{
				return null;
			}
			if (target.Source2 != null)
			{
				return target.Source2;
			}
			if (target.Outer != null)
			{
				// Returns the Outer's Source2 even when that is null, which gives the same null
				// result as the fall-through below.
				return target.Outer.Source2;
			}
			return null;
		}

		/// <summary>
		/// Installs only the base table. Each Define* method calls AddMember for every entry it
		/// installs, so use one entry point per target; calling two of them would call AddMember a
		/// second time for each base name.
		/// </summary>
		public static void DefineBaseProperties(Expression2.Realm realm, Expression2.FunctionObject function, Expression2.ScriptObject target)
		{
			Expression2.BuiltinPropertyTables.DefineProperties(realm, function, target, Expression2.BuiltinPropertyTables.BasePropertySpecs);
		}

		/// <summary>
		/// Installs the base table, then the extended table: 16 + 4 = 20 AddMember calls.
		/// </summary>
		public static void DefineExtendedProperties(Expression2.Realm realm, Expression2.FunctionObject function, Expression2.ScriptObject target)
		{
			Expression2.BuiltinPropertyTables.DefineProperties(realm, function, target, Expression2.BuiltinPropertyTables.BasePropertySpecs);
			Expression2.BuiltinPropertyTables.DefineProperties(realm, function, target, Expression2.BuiltinPropertyTables.ExtendedPropertySpecs);
		}

		/// <summary>
		/// Installs the base, extended and extra tables in that order: 16 + 4 + 4 = 24 AddMember
		/// calls.
		/// </summary>
		public static void DefineAllProperties(Expression2.Realm realm, Expression2.FunctionObject function, Expression2.ScriptObject target)
		{
			Expression2.BuiltinPropertyTables.DefineProperties(realm, function, target, Expression2.BuiltinPropertyTables.BasePropertySpecs);
			Expression2.BuiltinPropertyTables.DefineProperties(realm, function, target, Expression2.BuiltinPropertyTables.ExtendedPropertySpecs);
			Expression2.BuiltinPropertyTables.DefineProperties(realm, function, target, Expression2.BuiltinPropertyTables.ExtraPropertySpecs);
		}

		/// <summary>
		/// Wraps each binding's getter and setter in one PairEvaluator tied to the given realm and
		/// function, and adds it under the binding's name with DontEnum and DontDelete. bindings
		/// must not be null; an empty array adds nothing.
		/// </summary>
		private static void DefineProperties(Expression2.Realm realm, Expression2.FunctionObject function, Expression2.ScriptObject target, Expression2.BuiltinPropertyTables.PropertyBinding[] bindings)
		{
			for (int i = 0; i < bindings.Length; i++)
			{
				target.AddMember(bindings[i].Name, new Evaluator.PairEvaluator(realm, function, bindings[i].Getter, bindings[i].Setter), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
			}
		}

		/// <summary>
		/// Fetches the first call argument. With no arguments it returns null (success) with value
		/// set to Undefined, so a setter called without arguments converts Undefined instead of
		/// failing. Otherwise any non-null result from args.GetArgument is a failure, and the
		/// caller must return it without using value.
		/// </summary>
		private static Expression2 GetArgument(Evaluator2 evaluator, ref Expression2.CallArgs args, out Expression2 value)
		{
			if (args.GetArgumentCount() <= 0u)
			{
				// Undefined, not null, so the To* conversions below always have an object to call
				// on.
				value = Expression2.Undefined.Instance;
				return null;
			}
			return args.GetArgument(evaluator, 0u, out value);
		}

		/// <summary>
		/// On failure value is set to false so the out parameter is always assigned. On success the
		/// argument (Undefined when there is none) goes through ToBool, which has no failure
		/// result, so null is returned directly.
		/// </summary>
		private static Expression2 GetBoolArgument(Evaluator2 evaluator, ref Expression2.CallArgs args, out bool value)
		{
			Expression2 argument;
			Expression2 result = Expression2.BuiltinPropertyTables.GetArgument(evaluator, ref args, out argument);
			if (result != null)
			{
				value = false;
				return result;
			}
			value = argument.ToBool();
			return null;
		}

		/// <summary>
		/// Same shape as GetBoolArgument, but ToText can fail and its result becomes this helper's
		/// result; value is null on the GetArgument failure path.
		/// </summary>
		private static Expression2 GetStringArgument(Evaluator2 evaluator, ref Expression2.CallArgs args, out string value)
		{
			Expression2 argument;
			Expression2 result = Expression2.BuiltinPropertyTables.GetArgument(evaluator, ref args, out argument);
			if (result != null)
			{
				value = null;
				return result;
			}
			return argument.ToText(evaluator, out value);
		}

		/// <summary>
		/// Number variant: value is 0.0 when GetArgument fails; otherwise ToNumber supplies both
		/// the value and the result that the setter checks.
		/// </summary>
		private static Expression2 GetNumberArgument(Evaluator2 evaluator, ref Expression2.CallArgs args, out double value)
		{
			Expression2 argument;
			Expression2 result = Expression2.BuiltinPropertyTables.GetArgument(evaluator, ref args, out argument);
			if (result != null)
			{
				value = 0.0;
				return result;
			}
			return argument.ToNumber(evaluator, out value);
		}

		/// <summary>
		/// Index variant: ToFlagAndCount reports in hasValue whether an index was obtained. Setters
		/// that use this helper apply index only when hasValue is true, so an argument that yields
		/// no index is accepted and ignored rather than reported as an error.
		/// </summary>
		private static Expression2 GetIndexArgument(Evaluator2 evaluator, ref Expression2.CallArgs args, out bool hasValue, out int index)
		{
			Expression2 argument;
			Expression2 result = Expression2.BuiltinPropertyTables.GetArgument(evaluator, ref args, out argument);
			if (result != null)
			{
				hasValue = false;
				index = 0;
				return result;
			}
			return argument.ToFlagAndCount(evaluator, out hasValue, out index);
		}

		/// <summary>
		/// Read path that the getters share: find the element, raise a quoted pair error that names
		/// this property when no binding exists, otherwise push the element's value. Here the value
		/// is GetRotationDegrees, pushed as a number.
		/// </summary>
		private static Expression2 GetNumberOne(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042798));
			}
			return evaluator.PushNumber(element.GetRotationDegrees());
		}

		/// <summary>
		/// Write path that the setters share. The binding check runs before argument conversion, so
		/// a missing element is reported even when the argument would also fail to convert. A
		/// conversion failure goes through NullToUndefined and leaves the element unchanged; on
		/// success the value goes to SetRotationDegrees and script null is pushed as the call's
		/// result.
		/// </summary>
		private static Expression2 SetNumberOne(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042798));
			}
			double value;
			Expression2 result = Expression2.BuiltinPropertyTables.GetNumberArgument(evaluator, ref args, out value);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			element.SetRotationDegrees(value);
			return evaluator.PushNull();
		}

		/// <summary>
		/// Same read path as GetNumberOne, pushing GetSkewDegrees as a number.
		/// </summary>
		private static Expression2 GetNumberTwo(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042709));
			}
			return evaluator.PushNumber(element.GetSkewDegrees());
		}

		/// <summary>
		/// Same write path as SetNumberOne, forwarding the converted number to SetSkewDegrees.
		/// </summary>
		private static Expression2 SetNumberTwo(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042709));
			}
			double value;
			Expression2 result = Expression2.BuiltinPropertyTables.GetNumberArgument(evaluator, ref args, out value);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			element.SetSkewDegrees(value);
			return evaluator.PushNull();
		}

		/// <summary>
		/// Pushes GetScalePercent as a number after the usual binding check.
		/// </summary>
		private static Expression2 GetNumberThree(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042720));
			}
			return evaluator.PushNumber(element.GetScalePercent());
		}

		/// <summary>
		/// Converts the argument to a number and forwards it to SetScalePercent unchanged.
		/// </summary>
		private static Expression2 SetNumberThree(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042720));
			}
			double value;
			Expression2 result = Expression2.BuiltinPropertyTables.GetNumberArgument(evaluator, ref args, out value);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			element.SetScalePercent(value);
			return evaluator.PushNull();
		}

		/// <summary>
		/// Pushes GetOpacityPercent as a number after the usual binding check.
		/// </summary>
		private static Expression2 GetNumberFour(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042702));
			}
			return evaluator.PushNumber(element.GetOpacityPercent());
		}

		/// <summary>
		/// Converts the argument to a number and forwards it to SetOpacityPercent unchanged.
		/// </summary>
		private static Expression2 SetNumberFour(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042702));
			}
			double value;
			Expression2 result = Expression2.BuiltinPropertyTables.GetNumberArgument(evaluator, ref args, out value);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			element.SetOpacityPercent(value);
			return evaluator.PushNull();
		}

		/// <summary>
		/// Returns script null, not an error, when the element has no sequence; only then is
		/// GetNextIndex pushed as an integer. The binding check still runs first, so an unbound
		/// target raises the error rather than returning null.
		/// </summary>
		private static Expression2 GetFlagThree(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042439));
			}
			if (!element.HasSequence())
			{
				return evaluator.PushNull();
			}
			return evaluator.PushInt(element.GetNextIndex());
		}

		/// <summary>
		/// Calls SetIndex only when ToFlagAndCount produced an index. For example, if the argument
		/// yields hasValue false, SetIndex is skipped and script null is still pushed, so the
		/// script sees a normal completion. This setter does not call HasSequence before writing.
		/// </summary>
		private static Expression2 SetFlagThree(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042439));
			}
			bool flag;
			int index;
			Expression2 result = Expression2.BuiltinPropertyTables.GetIndexArgument(evaluator, ref args, out flag, out index);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			if (flag)
			{
				element.SetIndex(index);
			}
			return evaluator.PushNull();
		}

		/// <summary>
		/// Returns script null when CanRetreat is false; otherwise pushes GetCount as an integer.
		/// </summary>
		private static Expression2 GetFlagFour(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042483));
			}
			if (!element.CanRetreat())
			{
				return evaluator.PushNull();
			}
			return evaluator.PushInt(element.GetCount());
		}

		/// <summary>
		/// Calls SetCount only when an index was obtained; the setter does not call CanRetreat.
		/// </summary>
		private static Expression2 SetFlagFour(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042483));
			}
			bool flag;
			int index;
			Expression2 result = Expression2.BuiltinPropertyTables.GetIndexArgument(evaluator, ref args, out flag, out index);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			if (flag)
			{
				element.SetCount(index);
			}
			return evaluator.PushNull();
		}

		/// <summary>
		/// Pushes GetBlurPercent as a number after the usual binding check.
		/// </summary>
		private static Expression2 GetNumberFive(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042740));
			}
			return evaluator.PushNumber(element.GetBlurPercent());
		}

		/// <summary>
		/// Converts the argument to a number and forwards it to SetBlurPercent unchanged.
		/// </summary>
		private static Expression2 SetNumberFive(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042740));
			}
			double value;
			Expression2 result = Expression2.BuiltinPropertyTables.GetNumberArgument(evaluator, ref args, out value);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			element.SetBlurPercent(value);
			return evaluator.PushNull();
		}

		/// <summary>
		/// Pushes IsVisible as a script boolean.
		/// </summary>
		private static Expression2 GetFlagOne(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042727));
			}
			return evaluator.PushBool(element.IsVisible());
		}

		/// <summary>
		/// The only failure after the binding check comes from fetching the argument, because
		/// ToBool has no failure result; with no argument the flag comes from Undefined.ToBool.
		/// </summary>
		private static Expression2 SetFlagOne(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042727));
			}
			bool value;
			Expression2 result = Expression2.BuiltinPropertyTables.GetBoolArgument(evaluator, ref args, out value);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			element.SetVisible(value);
			return evaluator.PushNull();
		}

		/// <summary>
		/// Unlike the plain number getters, GetWidth takes the evaluator and can fail. Its error
		/// goes through NullToUndefined before anything is pushed, and the value is pushed only
		/// when GetWidth returns null.
		/// </summary>
		private static Expression2 GetComputedNumber(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042648));
			}
			double value;
			Expression2 error = element.GetWidth(evaluator, out value);
			if (error != null)
			{
				return evaluator.NullToUndefined(error);
			}
			return evaluator.PushNumber(value);
		}

		/// <summary>
		/// Fails at one of two points in order, argument conversion and then SetWidth. Either
		/// failure returns through NullToUndefined, and script null is pushed only after both
		/// succeed.
		/// </summary>
		private static Expression2 SetComputedNumber(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042648));
			}
			double width;
			Expression2 error = Expression2.BuiltinPropertyTables.GetNumberArgument(evaluator, ref args, out width);
			if (error != null)
			{
				return evaluator.NullToUndefined(error);
			}
			error = element.SetWidth(evaluator, width);
			if (error != null)
			{
				return evaluator.NullToUndefined(error);
			}
			return evaluator.PushNull();
		}

		/// <summary>
		/// Height counterpart of GetComputedNumber: GetHeight may fail, and its error is passed
		/// through NullToUndefined before any push.
		/// </summary>
		private static Expression2 GetComputedNumberTwo(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042651));
			}
			double value;
			Expression2 error = element.GetHeight(evaluator, out value);
			if (error != null)
			{
				return evaluator.NullToUndefined(error);
			}
			return evaluator.PushNumber(value);
		}

		/// <summary>
		/// Height counterpart of SetComputedNumber. A failure from GetNumberArgument is returned as
		/// it is, while a failure from SetHeight goes through NullToUndefined.
		/// </summary>
		private static Expression2 SetComputedNumberTwo(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042651));
			}
			double height;
			Expression2 error = Expression2.BuiltinPropertyTables.GetNumberArgument(evaluator, ref args, out height);
			if (error != null)
			{
				return error;
			}
			error = element.SetHeight(evaluator, height);
			if (error != null)
			{
				return evaluator.NullToUndefined(error);
			}
			return evaluator.PushNull();
		}

		/// <summary>
		/// Pushes GetRotationRadians as a number; SetNumberSix writes through SetRotationRadians.
		/// </summary>
		private static Expression2 GetNumberSix(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042633));
			}
			return evaluator.PushNumber(element.GetRotationRadians());
		}

		/// <summary>
		/// Converts the argument to a number and forwards it to SetRotationRadians unchanged.
		/// </summary>
		private static Expression2 SetNumberSix(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042633));
			}
			double value;
			Expression2 result = Expression2.BuiltinPropertyTables.GetNumberArgument(evaluator, ref args, out value);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			element.SetRotationRadians(value);
			return evaluator.PushNull();
		}

		/// <summary>
		/// Pushes the element's GetPath result as a script string.
		/// </summary>
		private static Expression2 GetTextOne(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042681));
			}
			return evaluator.PushString(element.GetPath());
		}

		/// <summary>
		/// ToText can fail, and its error is returned through NullToUndefined; with no argument the
		/// string is the conversion of Undefined.
		/// </summary>
		private static Expression2 SetTextOne(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042681));
			}
			string value;
			Expression2 result = Expression2.BuiltinPropertyTables.GetStringArgument(evaluator, ref args, out value);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			element.SetPath(value);
			return evaluator.PushNull();
		}

		/// <summary>
		/// Returns script null when CanAdvance is false; otherwise pushes GetMaxCount as an
		/// integer.
		/// </summary>
		private static Expression2 GetFlagFive(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042480));
			}
			if (!element.CanAdvance())
			{
				return evaluator.PushNull();
			}
			return evaluator.PushInt(element.GetMaxCount());
		}

		/// <summary>
		/// Writes through SetPosition when an index was obtained, while the getter of this property
		/// reads GetMaxCount, so a value written here does not have to read back the same.
		/// </summary>
		private static Expression2 SetFlagFive(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042480));
			}
			bool flag;
			int index;
			Expression2 result = Expression2.BuiltinPropertyTables.GetIndexArgument(evaluator, ref args, out flag, out index);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			if (flag)
			{
				element.SetPosition(index);
			}
			return evaluator.PushNull();
		}

		/// <summary>
		/// Pushes GetLayerName as a script string.
		/// </summary>
		private static Expression2 GetTextTwo(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042671));
			}
			return evaluator.PushString(element.GetLayerName());
		}

		/// <summary>
		/// Converts the argument with ToText and forwards the string to SetLayerName.
		/// </summary>
		private static Expression2 SetTextTwo(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042671));
			}
			string value;
			Expression2 result = Expression2.BuiltinPropertyTables.GetStringArgument(evaluator, ref args, out value);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			element.SetLayerName(value);
			return evaluator.PushNull();
		}

		/// <summary>
		/// Pushes GetLabel as a script string.
		/// </summary>
		private static Expression2 GetTextSix(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042396));
			}
			return evaluator.PushString(element.GetLabel());
		}

		/// <summary>
		/// Converts the argument with ToText and forwards the string to SetLabel.
		/// </summary>
		private static Expression2 SetTextSix(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042396));
			}
			string value;
			Expression2 result = Expression2.BuiltinPropertyTables.GetStringArgument(evaluator, ref args, out value);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			element.SetLabel(value);
			return evaluator.PushNull();
		}

		/// <summary>
		/// Pushes GetTypeName as a script string.
		/// </summary>
		private static Expression2 GetTextThree(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042579));
			}
			return evaluator.PushString(element.GetTypeName());
		}

		/// <summary>
		/// Converts the argument with ToText and forwards the string to SetTypeName.
		/// </summary>
		private static Expression2 SetTextThree(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042579));
			}
			string value;
			Expression2 result = Expression2.BuiltinPropertyTables.GetStringArgument(evaluator, ref args, out value);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			element.SetTypeName(value);
			return evaluator.PushNull();
		}

		/// <summary>
		/// Pushes GetVersion as an integer.
		/// </summary>
		private static Expression2 GetIndexOne(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042568));
			}
			return evaluator.PushInt(element.GetVersion());
		}

		/// <summary>
		/// Calls SetVersion only when ToFlagAndCount produced an index; otherwise the write is
		/// silently skipped.
		/// </summary>
		private static Expression2 SetIndexOne(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042568));
			}
			bool flag;
			int index;
			Expression2 result = Expression2.BuiltinPropertyTables.GetIndexArgument(evaluator, ref args, out flag, out index);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			if (flag)
			{
				element.SetVersion(index);
			}
			return evaluator.PushNull();
		}

		/// <summary>
		/// Returns script null when AcceptsChildren is false; otherwise pushes IsEditable as a
		/// boolean.
		/// </summary>
		private static Expression2 GetFlagTwo(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042502));
			}
			if (!element.AcceptsChildren())
			{
				return evaluator.PushNull();
			}
			return evaluator.PushBool(element.IsEditable());
		}

		/// <summary>
		/// Forwards the converted boolean to Locked; the setter does not call AcceptsChildren.
		/// </summary>
		private static Expression2 SetFlagTwo(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042502));
			}
			bool value;
			Expression2 result = Expression2.BuiltinPropertyTables.GetBoolArgument(evaluator, ref args, out value);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			element.Locked(value);
			return evaluator.PushNull();
		}

		/// <summary>
		/// Returns script null when IsConvertible is false; otherwise pushes GetSpacing as a
		/// number.
		/// </summary>
		private static Expression2 GetNumberSeven(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042549));
			}
			if (!element.IsConvertible())
			{
				return evaluator.PushNull();
			}
			return evaluator.PushNumber(element.GetSpacing());
		}

		/// <summary>
		/// Forwards the converted number to Spacing; the setter does not call IsConvertible.
		/// </summary>
		private static Expression2 SetNumberSeven(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042549));
			}
			double value;
			Expression2 result = Expression2.BuiltinPropertyTables.GetNumberArgument(evaluator, ref args, out value);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			element.Spacing(value);
			return evaluator.PushNull();
		}

		/// <summary>
		/// Pushes GetDefaultName as a script string.
		/// </summary>
		private static Expression2 GetTextFour(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042609));
			}
			return evaluator.PushString(element.GetDefaultName());
		}

		/// <summary>
		/// Converts the argument with ToText and forwards the string to SetDefaultName.
		/// </summary>
		private static Expression2 SetTextFour(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042609));
			}
			string value;
			Expression2 result = Expression2.BuiltinPropertyTables.GetStringArgument(evaluator, ref args, out value);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			element.SetDefaultName(value);
			return evaluator.PushNull();
		}

		/// <summary>
		/// Pushes GetOffsetX as a number.
		/// </summary>
		private static Expression2 GetNumberEight(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042594));
			}
			return evaluator.PushNumber(element.GetOffsetX());
		}

		/// <summary>
		/// Converts the argument to a number and forwards it to SetOffsetX unchanged.
		/// </summary>
		private static Expression2 SetNumberEight(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042594));
			}
			double value;
			Expression2 result = Expression2.BuiltinPropertyTables.GetNumberArgument(evaluator, ref args, out value);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			element.SetOffsetX(value);
			return evaluator.PushNull();
		}

		/// <summary>
		/// Pushes GetOffsetY as a number.
		/// </summary>
		private static Expression2 GetNumberNine(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042520));
			}
			return evaluator.PushNumber(element.GetOffsetY());
		}

		/// <summary>
		/// Converts the argument to a number and forwards it to SetOffsetY unchanged.
		/// </summary>
		private static Expression2 SetNumberNine(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042520));
			}
			double value;
			Expression2 result = Expression2.BuiltinPropertyTables.GetNumberArgument(evaluator, ref args, out value);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			element.SetOffsetY(value);
			return evaluator.PushNull();
		}

		/// <summary>
		/// Returns script null when IsInteractive is false; otherwise pushes the string from the
		/// parameterless KindName overload.
		/// </summary>
		private static Expression2 GetTextFive(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042529));
			}
			if (!element.IsInteractive())
			{
				return evaluator.PushNull();
			}
			return evaluator.PushString(element.KindName());
		}

		/// <summary>
		/// Writes through the one-argument KindName overload; the setter does not call
		/// IsInteractive.
		/// </summary>
		private static Expression2 SetTextFive(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042529));
			}
			string value;
			Expression2 result = Expression2.BuiltinPropertyTables.GetStringArgument(evaluator, ref args, out value);
			if (result != null)
			{
				return evaluator.NullToUndefined(result);
			}
			element.KindName(value);
			return evaluator.PushNull();
		}

		/// <summary>
		/// Returns script null for an element that is not filterable; otherwise builds a script
		/// array that wraps each filter the element reports.
		/// </summary>
		private static Expression2 GetItems(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042449));
			}
			if (!element.IsFilterable())
			{
				return evaluator.PushNull();
			}
			// A fresh array is built on every read, so two reads return distinct array objects.
			Expression2.ArrayObject2 items = new Expression2.ArrayObject2(evaluator.GetEnvironment());
			IDocumentHolder[] array = element.GetFilters();
			// A null filter list gives an empty array rather than script null; script null is kept
			// for elements that are not filterable.
			if (array != null)
			{
				// Elements are stored under invariant decimal keys "0", "1", and so on, and Length
				// is set after the loop; for example, two filters give keys "0" and "1" and Length
				// 2.
				uint count = (uint)array.Length;
				for (uint index = 0u; index < count; index += 1u)
				{
					items.DefineValue(index.ToString(NumberFormatInfo.InvariantInfo), Expression2.ObjectWrapper.WrapObject(evaluator.GetEnvironment(), array[index]));
				}
				items.Length = count;
			}
			return evaluator.PushOrNull(items);
		}

		/// <summary>
		/// Replaces the element's filter list with the unwrappable items of an array-like script
		/// object, read through a count property and then through each index.
		/// </summary>
		private static Expression2 SetItems(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			ElementBinding element = Expression2.BuiltinPropertyTables.FindNativeState(args.GetTarget());
			if (element == null)
			{
				return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42042422), ManifestStrings.ResolveString(-42042449));
			}
			// With no argument nothing changes and null is pushed, whereas the other setters go on
			// to convert Undefined.
			if (args.GetArgumentCount() <= 0u)
			{
				return evaluator.PushNull();
			}
			Expression2 value = args.GetArgument(evaluator, 0u, out Expression2 item);
			if (value != null)
			{
				return evaluator.NullToUndefined(value);
			}
			// A first argument that is not a ScriptObject skips the whole block: the filters are
			// left untouched and null is still pushed.
			Expression2.ScriptObject source = item as Expression2.ScriptObject;
			if (source != null)
			{
				uint length = 0u;
				// The ?? operator runs ToUInt only when GetValue succeeded, so a failure from
				// either call ends up in error; length stays 0 until ToUInt sets it.
				Expression2 error = source.GetValue(evaluator, source, ManifestStrings.ResolveString(-42049091), out item, out Expression2.ScriptObject holder) ?? item.ToUInt(evaluator, out length);
				if (error != null)
				{
					return evaluator.NullToUndefined(error);
				}
				// Storage is allocated only when the element has filter data. Otherwise the loop
				// still reads every index, so reads on the source still run and their errors still
				// abort, but nothing is stored and Filters is not called.
				IDocumentHolder[] array = (!element.HasFilterData()) ? null : new IDocumentHolder[length];
				int count = 0;
				for (uint index = 0u; index < length; index += 1u)
				{
					// Any read error returns before Filters is called, so a partly built list is
					// never applied.
					error = source.GetValue(evaluator, source, index.ToString(NumberFormatInfo.InvariantInfo), out item, out holder);
					if (error != null)
					{
						return evaluator.NullToUndefined(error);
					}
					if (array != null)
					{
						// Items that do not unwrap to an IDocumentHolder are dropped. count
						// advances only when an item unwraps, so the kept filters stay packed at
						// the front in source order.
						IDocumentHolder filter = Expression2.ObjectWrapper.UnwrapObject(item as Expression2.ScriptObject);
						if (filter != null)
						{
							array[count] = filter;
							count++;
						}
					}
				}
				if (array != null)
				{
					// Example: length 3 where index 1 does not unwrap gives [a, c] with count 2,
					// which is copied into a two-slot array before Filters receives it. When every
					// item unwraps, the allocated array is passed as it is.
					if (count < length)
					{
						IDocumentHolder[] trimmed = new IDocumentHolder[count];
						Array.Copy(array, trimmed, count);
						array = trimmed;
					}
					element.Filters(array);
				}
			}
			return evaluator.PushNull();
		}
	}

	internal sealed partial class ArgumentsObject : Expression2.ScriptObject
	{
		/// <summary>
		/// Built on a new context from context.CreateContext with the root scope. Adds the callee
		/// and caller members as DontEnum, using NullValue.Empty when caller is null. items is not
		/// set here, and any numeric lookup dereferences it, so SetArgumentValues must run before
		/// indexed access.
		/// </summary>
		public ArgumentsObject(Expression2.ConversionContext context, Expression2.FunctionTemplate template, Expression2.FunctionObject callee, Expression2.FunctionObject caller) : base(context.CreateContext(), context.rootScope, null)
		{
			this.parameterMap = template;
			base.AddMember(ManifestStrings.ResolveString(-42049315), callee, Expression2.ScriptObject.PropertyFlags.DontEnum);
			base.AddMember(ManifestStrings.ResolveString(-42049234), (caller == null) ? Expression2.NullValue.Empty : caller, Expression2.ScriptObject.PropertyFlags.DontEnum);
			// Copies selected members from context.comparisonOps by name; a name that
			// comparisonOps does not have is skipped rather than added as undefined.
			Expression2.ArrayObject2 comparisonOps = context.comparisonOps;
			string[] names = new string[]
			{
				ManifestStrings.ResolveString(-42049221),
				ManifestStrings.ResolveString(-42049228),
				ManifestStrings.ResolveString(-42049277),
				ManifestStrings.ResolveString(-42049255),
				ManifestStrings.ResolveString(-42049260),
				ManifestStrings.ResolveString(-42049178),
				ManifestStrings.ResolveString(-42049166),
				ManifestStrings.ResolveString(-42049202),
				ManifestStrings.ResolveString(-42049211),
				ManifestStrings.ResolveString(-42049194),
				ManifestStrings.ResolveString(-42049117)
			};
			for (int i = 0; i < names.Length; i++)
			{
				string text = names[i];
				Evaluator member = comparisonOps.GetMember(text);
				if (member != null)
				{
					base.AddMember(text, member, Expression2.ScriptObject.PropertyFlags.DontEnum);
				}
			}
		}

		/// <summary>
		/// Stores the slot array and the number of leading slots backed by parameters, then sets
		/// the count member with DontEnum. values is kept by reference, so slot writes made through
		/// this object show up in the caller's array.
		/// </summary>
		internal void SetArgumentValues(uint count, uint known, Expression2[] values)
		{
			this.knownCount = known;
			this.items = values;
			// Counts up to int.MaxValue fit IntegerValue. For example, 3 becomes IntegerValue(3),
			// while 3000000000 is above 2147483647 and is stored as NumberValue.
			if (count <= 2147483647u)
			{
				base.SetMember(ManifestStrings.ResolveString(-42049091), new Expression2.IntegerValue((int)count), Expression2.ScriptObject.PropertyFlags.DontEnum);
				return;
			}
			base.SetMember(ManifestStrings.ResolveString(-42049091), new Expression2.NumberValue(count), Expression2.ScriptObject.PropertyFlags.DontEnum);
		}

		/// <summary>
		/// Returns an EntryEnumerator created with -2 and with this object as Owner, in place of
		/// the base entries.
		/// </summary>
		internal override IEnumerable<KeyValuePair<string, ContextPair>> GetEntries()
		{
			Expression2.ArgumentsObject.EntryEnumerator enumerator = new Expression2.ArgumentsObject.EntryEnumerator(-2);
			enumerator.Owner = this;
			return enumerator;
		}

		/// <summary>
		/// Private, so only this class and its nested types, such as EntryEnumerator, can call it;
		/// it reaches the base enumeration that the GetEntries override hides.
		/// </summary>
		private IEnumerable<KeyValuePair<string, ContextPair>> GetBaseEntries()
		{
			return base.GetEntries();
		}

		/// <summary>
		/// Invariant uint parse with AllowLeadingSign: "2" and "+2" both give slot 2, while "-1",
		/// "1.5", " 2" and values above uint.MaxValue fail and are treated as ordinary names.
		/// </summary>
		private bool TryParseIndex(string name, out uint index)
		{
			return uint.TryParse(name, NumberStyles.AllowLeadingSign, NumberFormatInfo.InvariantInfo, out index);
		}

		/// <summary>
		/// For an in-range index, the answer depends only on whether the slot is non-null, and the
		/// base is never asked; a deleted (null) slot reports false. Out-of-range and non-index
		/// names go to the base.
		/// </summary>
		public override bool HasOwnKey(string name)
		{
			uint index;
			return (this.TryParseIndex(name, out index) && index < (uint)this.items.Length) ? (this.items[index] != null) : base.HasOwnKey(name);
		}

		/// <summary>
		/// An in-range index name always reports false; every other name is decided by the base.
		/// </summary>
		public override bool IsEnumerable(string name)
		{
			uint index;
			return (!this.TryParseIndex(name, out index) || index >= (uint)this.items.Length) && base.IsEnumerable(name);
		}

		/// <summary>
		/// Four in-range cases, split by whether the slot is null and whether index is below
		/// knownCount. Null at or past knownCount falls back to the base; null below it is not
		/// found and yields Undefined. Non-null past knownCount is found with the slot value.
		/// Non-null below it is only a marker, and parameterMap.ResolveField supplies the value.
		/// Example: with knownCount 2 and slots [x, null, y], index 0 reads the parameter, 1 is not
		/// found and 2 returns y.
		/// </summary>
		public override Expression2 GetOwnValue(Evaluator2 evaluator, Expression2.ScriptObject receiver, string name, out bool found, out Expression2 value)
		{
			uint index;
			if (this.TryParseIndex(name, out index) && index < (uint)this.items.Length)
			{
				value = this.items[index];
				if (value == null)
				{
					if (index >= this.knownCount)
					{
						return base.GetOwnValue(evaluator, receiver, name, out found, out value);
					}
					found = false;
					value = Expression2.Undefined.Instance;
					return null;
				}
				else
				{
					if (index >= this.knownCount)
					{
						found = true;
						return null;
					}
					return this.parameterMap.ResolveField(evaluator, index, out found, out value);
				}
			}
			else
			{
				return base.GetOwnValue(evaluator, receiver, name, out found, out value);
			}
		}

		/// <summary>
		/// Same four-way split as GetOwnValue. A hit sets holder to this, or to whatever
		/// ResolveFieldReference reports, and a null slot below knownCount yields Undefined with
		/// holder set to this rather than a not-found result.
		/// </summary>
		public override Expression2 GetValue(Evaluator2 evaluator, Expression2.ScriptObject receiver, string name, Expression2.ScriptObject start, out Expression2 value, out Expression2.ScriptObject holder)
		{
			uint index;
			if (this.TryParseIndex(name, out index) && index < (uint)this.items.Length)
			{
				value = this.items[index];
				if (value == null)
				{
					if (index >= this.knownCount)
					{
						return base.GetValue(evaluator, receiver, name, start, out value, out holder);
					}
					holder = this;
					value = Expression2.Undefined.Instance;
					return null;
				}
				else
				{
					if (index >= this.knownCount)
					{
						holder = this;
						return null;
					}
					return this.parameterMap.ResolveFieldReference(evaluator, index, out value, out holder);
				}
			}
			else
			{
				return base.GetValue(evaluator, receiver, name, start, out value, out holder);
			}
		}

		/// <summary>
		/// Same split again for member lookup. A null slot below knownCount returns
		/// Undefined.Instance, a non-null slot past knownCount returns the stored value, and
		/// parameter-backed slots go to GetFieldReferences. For values served from this object,
		/// target is the receiver.
		/// </summary>
		internal override Evaluator FindMember(Expression2.ScriptObject receiver, string name, out Expression2.ScriptObject target, out Expression2.ScriptObject holder)
		{
			uint index;
			if (this.TryParseIndex(name, out index) && index < (uint)this.items.Length)
			{
				Expression2 item = this.items[index];
				if (item == null)
				{
					if (index >= this.knownCount)
					{
						return base.FindMember(receiver, name, out target, out holder);
					}
					holder = this;
					target = receiver;
					return Expression2.Undefined.Instance;
				}
				else
				{
					if (index >= this.knownCount)
					{
						holder = this;
						target = receiver;
						return item;
					}
					return this.parameterMap.GetFieldReferences(index, out target, out holder);
				}
			}
			else
			{
				return base.FindMember(receiver, name, out target, out holder);
			}
		}

		/// <summary>
		/// Non-index names and out-of-range indices act as a declaration. An absent name is defined
		/// with DontEnum and DontDelete, holding value or Undefined. An existing name is left alone
		/// when value is null and otherwise assigned through SetValue. In-range indices write the
		/// slot directly.
		/// </summary>
		public override Expression2 Declare(Evaluator2 evaluator, string name, Expression2 value)
		{
			uint index;
			if (!this.TryParseIndex(name, out index))
			{
				if (!base.HasProperty(name))
				{
					base.SetMember(name, (value != null) ? value : Expression2.Undefined.Instance, Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
					return null;
				}
				if (value == null)
				{
					return null;
				}
				return this.SetValue(evaluator, name, value);
			}
			else
			{
				if (index < (uint)this.items.Length)
				{
					// A slot below knownCount gets the Undefined marker first, so a parameter slot
					// cleared by Delete reads through parameterMap again. With a null value only
					// that restoring step happens, and with a value the parameter is also set.
					if (index < this.knownCount)
					{
						this.items[index] = Expression2.Undefined.Instance;
						return (value != null) ? this.parameterMap.SetField(evaluator, index, value) : null;
					}
					// Past knownCount a non-null value is stored in the slot; a null value only
					// fills an empty slot with Undefined and leaves an existing value in place.
					if (value != null)
					{
						this.items[index] = value;
						return null;
					}
					if (this.items[index] == null)
					{
						this.items[index] = Expression2.Undefined.Instance;
						return null;
					}
					return null;
				}
				else
				{
					if (!base.HasProperty(name))
					{
						base.SetMember(name, (value != null) ? value : Expression2.Undefined.Instance, Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
						return null;
					}
					if (value == null)
					{
						return null;
					}
					return this.SetValue(evaluator, index, name, value);
				}
			}
		}

		/// <summary>
		/// In-range writes work like Declare: parameter-backed slots get the Undefined marker and
		/// the value goes to SetField, while other slots store the value itself. receiver is used
		/// only for out-of-range indices, which go to the base together with name.
		/// </summary>
		public override Expression2 SetValue(Evaluator2 evaluator, uint index, string name, Expression2.ScriptObject receiver, Expression2 value)
		{
			if (index < (uint)this.items.Length)
			{
				if (index < this.knownCount)
				{
					this.items[index] = Expression2.Undefined.Instance;
					return this.parameterMap.SetField(evaluator, index, value);
				}
				this.items[index] = value;
				return null;
			}
			else
			{
				return base.SetValue(evaluator, index, name, receiver, value);
			}
		}

		/// <summary>
		/// Any name that parses as an index, in range or not, goes to the index overload, which
		/// passes out-of-range indices to the base. Other names go straight to the base.
		/// </summary>
		public override Expression2 SetValue(Evaluator2 evaluator, string name, Expression2.ScriptObject receiver, Expression2 value)
		{
			uint index;
			if (this.TryParseIndex(name, out index))
			{
				return this.SetValue(evaluator, index, name, receiver, value);
			}
			return base.SetValue(evaluator, name, receiver, value);
		}

		/// <summary>
		/// True for a non-null in-range slot, otherwise whatever the base reports. Unlike
		/// HasOwnKey, a null in-range slot still falls back to the base here.
		/// </summary>
		public override bool HasProperty(string name)
		{
			uint index;
			return (this.TryParseIndex(name, out index) && index < (uint)this.items.Length && this.items[index] != null) || base.HasProperty(name);
		}

		/// <summary>
		/// Clearing an in-range slot always returns true, parameter-backed slots included; those
		/// then read as not found until Declare or SetValue writes the marker back. Out-of-range
		/// and named members use the base delete.
		/// </summary>
		public override bool Delete(string name)
		{
			uint index;
			if (this.TryParseIndex(name, out index) && index < (uint)this.items.Length)
			{
				this.items[index] = null;
				return true;
			}
			return base.Delete(name);
		}

		/// <summary>
		/// Template that owns the values of slots below knownCount; those slots only hold a
		/// non-null marker here.
		/// </summary>
		private Expression2.FunctionTemplate parameterMap;

		/// <summary>
		/// Number of leading slots backed by parameterMap, set by SetArgumentValues. When it is 0,
		/// every slot uses its own stored value.
		/// </summary>
		private uint knownCount;

		/// <summary>
		/// One entry per indexed argument, where null means deleted or never set. Comparing a
		/// parsed index with its Length decides whether a numeric name is a slot at all.
		/// </summary>
		private Expression2[] items;
	}
}
