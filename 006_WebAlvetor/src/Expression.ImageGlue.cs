/*
 * Exposes numbers, booleans and System.Xml nodes to a script evaluator as script objects, and adds
 * two call-path helpers. Each exposed type pairs a value-holding object, built from a
 * ConversionContext, with a functions object whose constructor registers accessor callbacks under
 * resolved names through AddMember. Every callback takes the target from CallArgs and type-checks
 * it. It then returns either an error expression or whatever the evaluator's Push* call returns,
 * and callers pass any non-null result straight back. ExpressionStep runs a step, reads the value
 * the step left on the evaluator and chains into EvaluateNext. XML navigation skips every child or
 * sibling that is not an element or a text node.
 */
using System;
using System.Collections.Generic;

internal abstract partial class Expression2 : RegisterOperandBase
{

	///////////////////////////////////////////////
	// Object wrappers

	internal partial class ObjectWrapper : ScriptObject
	{
		internal sealed partial class CallScope : ObjectWrapper
		{
			/// <summary>
			/// Looks up a member on the call target under a resolved name and invokes it. If that
			/// member is a CallDef bound to this very callback, it resolves the target's Owner
			/// instead of invoking the member.
			/// </summary>
			private Expression2 ResolveReference(Evaluator2 evaluator, ref CallArgs args)
			{
				// With no target, the error is built from three resolved strings; the third is the
				// same key used for the member lookup below.
				if (args.GetTarget() == null)
					return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043199), ManifestStrings.ResolveString(-42043354));

				Expression2 property;
				ScriptObject holder;
				// GetValue reports the found member through property and its holder through
				// holder; the branches below decide what to do by the member's type.
				Expression2 result = args.GetTarget().GetValue(evaluator, args.GetTarget(), ManifestStrings.ResolveString(-42043354), out property, out holder);

				FunctionObject function;
				FunctionObject.CallDef callDef = property as FunctionObject.CallDef;
				if (callDef != null)
				{
					// Delegate equality compares both the method and the target instance, so this
					// matches only when the member is this method on this same CallScope object.
					if (callDef.GetCallback() == new FunctionObject.AccessorFunction(ResolveReference))
					{
						CallArgs noArgs = default(CallArgs);
						// The owner is resolved with an empty default CallArgs, so it receives no
						// arguments from the current call.
						result = args.GetTarget().Owner.Resolve(evaluator, ref noArgs);

						// The host value is copied only when owner resolution succeeded (null
						// result) and the target is an ObjectWrapper that actually carries a host
						// value; otherwise the owner's result is returned as is.
						ObjectWrapper source = result != null ? null : args.GetTarget() as ObjectWrapper;
						if (source == null || source.HostValue == null)
							return result;

						Expression2 value;
						// Reads the value the owner's resolution left on the evaluator; it is
						// updated in place only if it is itself an ObjectWrapper.
						result = evaluator.PeekValue(out value);
						ObjectWrapper wrapper = result != null ? null : value as ObjectWrapper;
						if (wrapper != null)
							wrapper.HostValue = source.HostValue;
						// Null tells the caller that the resolved value on the evaluator is the
						// result.
						return null;
					}
					function = callDef;
				}
				else
				{
					// Any member that is not a FunctionObject, including a plain data value,
					// produces the same error as a missing target.
					function = property as FunctionObject;
					if (function == null)
						return evaluator.CreateQuotedTripleError(true, ManifestStrings.ResolveString(-42042414), ManifestStrings.ResolveString(-42043199), ManifestStrings.ResolveString(-42043354));
				}

				return function.Invoke(evaluator, ref args);
			}
		}
	}

	///////////////////////////////////////////////
	// Number

	internal class Number : ScriptObject
	{
		/// <summary>
		/// The wrapped double; both NumericFunctions callbacks read it from the target.
		/// </summary>
		public double Number2;

		#region Construction

		/// <summary>
		/// Used by NumericFunctions, which passes its realm and prototype directly and no
		/// constructor.
		/// </summary>
		protected Number(Realm realm, ScriptObject prototype, FunctionObject constructor)
			: base(realm, prototype, constructor)
		{ }

		/// <summary>
		/// A value instance takes its realm from context.CreateContext() and its prototype and
		/// constructor from the context's logicalOps and minFunction fields.
		/// </summary>
		public Number(ConversionContext context, double value)
			: base(context.CreateContext(), context.logicalOps, context.minFunction)
		{
			this.Number2 = value;
		}

		/// <summary>
		/// Returns the functions object under the Number type; its own Number2 stays at the default
		/// 0.
		/// </summary>
		public static Number Create(Realm realm, FunctionObject functionPrototype, ScriptObject prototype)
		{
			return new NumericFunctions(realm, functionPrototype, prototype);
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Every Number, including the NumericFunctions object, reports the same resolved type
		/// name.
		/// </summary>
		public override string GetTypeName()
		{
			return ManifestStrings.ResolveString(-42044524);
		}
		#endregion

		internal sealed class NumericFunctions : Number
		{
			/// <summary>
			/// Registers two zero-arity, non-enumerable methods. BooleanFunctions reuses the same
			/// two name keys, and XmlNodeFunctions reuses the first.
			/// </summary>
			public NumericFunctions(Realm realm, FunctionObject functionPrototype, ScriptObject prototype)
				: base(realm, prototype, null)
			{
				AddMember(ManifestStrings.ResolveString(-42047778), new FunctionObject.CallDef(realm, functionPrototype, new FunctionObject.AccessorFunction(ConvertToRadixString), 0), PropertyFlags.DontEnum);
				AddMember(ManifestStrings.ResolveString(-42047648), new FunctionObject.CallDef(realm, functionPrototype, new FunctionObject.AccessorFunction(ConvertToNumber), 0), PropertyFlags.DontEnum);
			}

			#region Implementation

			/// <summary>
			/// Formats the target's number. The decimal FormatNumber path is taken when there is no
			/// argument, when reading it yields an ErrorValue, when it is Undefined, or when the
			/// radix is 10. For example, radix 16 goes to FormatNumberInBase(value, 16), while
			/// radix 1 or 37 pushes undefined.
			/// </summary>
			private Expression2 ConvertToRadixString(Evaluator2 evaluator, ref CallArgs args)
			{
				Number number = args.GetTarget() as Number;
				if (number == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044084), ManifestStrings.ResolveString(-42047778));

				if (args.GetArgumentCount() <= 0u)
					return evaluator.PushString(Evaluator2.FormatNumber(number.Number2));

				Expression2 radixValue;
				// An error that is an ErrorValue is swallowed and the decimal form is used; any
				// other error object is returned unchanged.
				Expression2 error = args.GetArgument(evaluator, 0u, out radixValue);
				if (error != null)
				{
					if (!(error is ErrorValue))
						return error;
					return evaluator.PushString(Evaluator2.FormatNumber(number.Number2));
				}

				if (radixValue == Undefined.Instance)
					return evaluator.PushString(Evaluator2.FormatNumber(number.Number2));

				bool hasRadix;
				int radix;
				// ToFlagAndCount reports whether a usable count was found and its value; if no
				// usable count was found, undefined is pushed instead of a string.
				error = radixValue.ToFlagAndCount(evaluator, out hasRadix, out radix);
				if (error != null)
					return evaluator.NullToFalse(error);

				if (!hasRadix)
					return evaluator.PushUndefined();

				if (radix == 10)
					return evaluator.PushString(Evaluator2.FormatNumber(number.Number2));

				if (radix < 2 || radix > 36)
					return evaluator.PushUndefined();

				return evaluator.PushString(Evaluator2.FormatNumberInBase(number.Number2, radix));
			}

			/// <summary>
			/// Pushes the raw double unchanged; any target that is not a Number gets the error
			/// built from this method's name key.
			/// </summary>
			private Expression2 ConvertToNumber(Evaluator2 evaluator, ref CallArgs args)
			{
				Number number = args.GetTarget() as Number;
				if (number == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42044084), ManifestStrings.ResolveString(-42047648));

				return evaluator.PushNumber(number.Number2);
			}
			#endregion
		}
	}

	/// <summary>
	/// The error type that ConvertToRadixString checks for when deciding whether a failed argument
	/// read falls back to decimal output.
	/// </summary>
	internal sealed class ErrorValue : ErrorBase
	{
		public ErrorValue(ConversionContext context)
			: base(context, ManifestStrings.ResolveString(-42054002), ManifestStrings.ResolveString(-42053992))
		{ }
	}

	///////////////////////////////////////////////
	// Boolean

	internal abstract class BooleanValue : ScriptObject
	{
		#region Construction

		/// <summary>
		/// Each concrete subclass answers with a fixed constant, so a boolean object never changes
		/// value after creation.
		/// </summary>
		public abstract bool GetBoolean();

		protected BooleanValue(Realm realm, ScriptObject prototype, FunctionObject constructor)
			: base(realm, prototype, constructor)
		{ }

		public static BooleanValue CreateFunctions(Realm realm, FunctionObject functionPrototype, ScriptObject prototype)
		{
			return new BooleanFunctions(realm, functionPrototype, prototype);
		}

		/// <summary>
		/// Both branches use the same realm, prototype (concatenationOps) and constructor
		/// (maxFunction) from the context, so only the subclass differs. Each call allocates a new
		/// object.
		/// </summary>
		public static BooleanValue CreateBoolean(ConversionContext context, bool value)
		{
			if (!value)
				return new FalseValue(context.CreateContext(), context.concatenationOps, context.maxFunction);
			else
				return new TrueValue(context.CreateContext(), context.concatenationOps, context.maxFunction);
		}
		#endregion

		#region Overrides

		/// <summary>
		/// One resolved type name is shared by true, false and the functions object.
		/// </summary>
		public override string GetTypeName()
		{
			return ManifestStrings.ResolveString(-42047675);
		}
		#endregion

		internal sealed class TrueValue : BooleanValue
		{
			public TrueValue(Realm realm, ScriptObject prototype, FunctionObject constructor)
				: base(realm, prototype, constructor)
			{ }

			public override bool GetBoolean()
			{
				return true;
			}
		}

		internal sealed class FalseValue : BooleanValue
		{
			public FalseValue(Realm realm, ScriptObject prototype, FunctionObject constructor)
				: base(realm, prototype, constructor)
			{ }

			public override bool GetBoolean()
			{
				return false;
			}
		}

		/// <summary>
		/// Registers the same two name keys as NumericFunctions. Its own GetBoolean returns false,
		/// so calling either method with this object as the target reports false.
		/// </summary>
		internal sealed class BooleanFunctions : BooleanValue
		{
			public BooleanFunctions(Realm realm, FunctionObject functionPrototype, ScriptObject prototype)
				: base(realm, prototype, null)
			{
				AddMember(ManifestStrings.ResolveString(-42047778), new FunctionObject.CallDef(realm, functionPrototype, new FunctionObject.AccessorFunction(GetBooleanString), 0), PropertyFlags.DontEnum);
				AddMember(ManifestStrings.ResolveString(-42047648), new FunctionObject.CallDef(realm, functionPrototype, new FunctionObject.AccessorFunction(GetBooleanValue), 0), PropertyFlags.DontEnum);
			}

			public override bool GetBoolean()
			{
				return false;
			}

			#region Implementation

			/// <summary>
			/// Chooses between two resolved strings by GetBoolean and pushes them as a new
			/// StringValue through PushOrNull.
			/// </summary>
			private Expression2 GetBooleanString(Evaluator2 evaluator, ref CallArgs args)
			{
				BooleanValue boolean = args.GetTarget() as BooleanValue;
				if (boolean == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42047630), ManifestStrings.ResolveString(-42047778));

				return evaluator.PushOrNull(new StringValue(boolean.GetBoolean() ? ManifestStrings.ResolveString(-42045803) : ManifestStrings.ResolveString(-42045799)));
			}

			/// <summary>
			/// Pushes the target's constant boolean; a target that is not a BooleanValue gets this
			/// method's name-keyed error.
			/// </summary>
			private Expression2 GetBooleanValue(Evaluator2 evaluator, ref CallArgs args)
			{
				BooleanValue boolean = args.GetTarget() as BooleanValue;
				if (boolean == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42047630), ManifestStrings.ResolveString(-42047648));

				return evaluator.PushBool(boolean.GetBoolean());
			}
			#endregion
		}
	}

	///////////////////////////////////////////////
	// Expression steps

	internal abstract class ExpressionStep : ExpressionBase
	{
		/// <summary>
		/// A non-null return aborts the path; null means the step left its value on the evaluator
		/// for Resolve or EvaluatePath to read.
		/// </summary>
		protected abstract Expression2 EvaluateStep(Evaluator2 evaluator, ref ArgumentBinding binding);

		protected ExpressionStep(Realm realm, FunctionObject functionPrototype, ScriptObject prototype, int arity)
			: base(realm, functionPrototype, prototype, arity)
		{ }

		/// <summary>
		/// The default does nothing more, so a step with no continuation ends after EvaluateStep.
		/// </summary>
		protected virtual Expression2 EvaluateNext(Evaluator2 evaluator, ref CallArgs args)
		{
			return null;
		}

		/// <summary>
		/// Runs the step, then reads the value it left. If that value is a ScriptObject,
		/// EvaluateNext runs with a fresh binding of that object's Parent and the object itself,
		/// keeping the original arguments. A non-object value ends the path with null.
		/// </summary>
		public sealed override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
		{
			Expression2 result = EvaluateStep(evaluator, ref args.Pair);
			if (result != null)
				return result;

			Expression2 value;
			result = evaluator.PeekValue(out value);
			if (result != null)
				return result;

			ScriptObject scope = value as ScriptObject;
			if (scope == null)
				return null;

			CallArgs next = new CallArgs(new ArgumentBinding(scope.Parent, scope), args.Arguments);
			result = EvaluateNext(evaluator, ref next);
			// When the continuation gives a non-null-value result, the step's value is discarded;
			// an error from DiscardValue takes priority over that result.
			if (!evaluator.IsNullValue(result))
				return evaluator.DiscardValue() ?? result;

			return result;
		}

		/// <summary>
		/// Reads the arguments before the step runs, so an argument error aborts the path before
		/// any evaluation happens.
		/// </summary>
		public Expression2 EvaluatePath(Evaluator2 evaluator, ref ArgumentBinding binding)
		{
			ArgumentList arguments;
			Expression2 error = ReadArguments(evaluator, out arguments);
			if (error != null)
				return error;

			CallArgs args = new CallArgs(ref binding, arguments);
			return EvaluatePath(evaluator, ref args);
		}

		/// <summary>
		/// Unlike Resolve, this keeps the caller's binding and stores the step's value in the
		/// target's Outer. The value becomes null if it is not a ScriptObject. ResolveXmlNode falls
		/// back to Outer, so XML callbacks can act on that value.
		/// </summary>
		public Expression2 EvaluatePath(Evaluator2 evaluator, ref CallArgs args)
		{
			Expression2 result = EvaluateStep(evaluator, ref args.Pair);
			if (result != null)
				return result;

			Expression2 value;
			result = evaluator.PeekValue(out value);
			if (result != null)
				return result;

			// Overwrites Outer on the shared target on every call, so a later call replaces the
			// earlier value.
			args.GetTarget().Outer = value as ScriptObject;
			result = EvaluateNext(evaluator, ref args);
			if (!evaluator.IsNullValue(result))
				return evaluator.DiscardValue() ?? result;

			return result;
		}
	}

	/// <summary>
	/// Every literal renders the same fixed resolved text as formula text, whatever it holds.
	/// </summary>
	internal abstract class Literal : PrimitiveValue
	{
		protected Literal()
		{ }

		public override StringValue ToFormulaText()
		{
			return new StringValue(ManifestStrings.ResolveString(-42044045));
		}
	}

	///////////////////////////////////////////////
	// XmlNode

	internal partial class XmlAttributeHost : ScriptObject, IXmlNodeProvider
	{
		/// <summary>
		/// The wrapped System.Xml node; the XmlNodeFunctions constructor never sets it, so it stays
		/// null there.
		/// </summary>
		private System.Xml.XmlNode node;

		#region Construction

		protected XmlAttributeHost(Realm realm, ScriptObject prototype, FunctionObject constructor)
			: base(realm, prototype, constructor)
		{ }

		/// <summary>
		/// Wrapper instances take their realm from context.CreateContext() and their prototype and
		/// constructor from the context's dateTimeOps and resultFunction.
		/// </summary>
		public XmlAttributeHost(ConversionContext context, System.Xml.XmlNode xmlNode)
			: base(context.CreateContext(), context.dateTimeOps, context.resultFunction)
		{
			this.node = xmlNode;
		}

		public static XmlAttributeHost CreateFunctions(Realm realm, FunctionObject functionPrototype, ScriptObject prototype)
		{
			return new XmlNodeFunctions(realm, functionPrototype, prototype);
		}
		#endregion

		/// <summary>
		/// Explicit interface member through which ResolveXmlNode reads the node without exposing
		/// the field.
		/// </summary>
		System.Xml.XmlNode IXmlNodeProvider.GetXmlNode()
		{
			return node;
		}

		internal sealed class XmlNodeFunctions : XmlAttributeHost
		{
			public XmlNodeFunctions(Realm realm, FunctionObject functionPrototype, ScriptObject prototype)
				: base(realm, prototype, null)
			{
				// Only the text-value and prefix properties get setters; they use settableFlags,
				// which omit ReadOnlyFlag, and every other member is read-only.
				PropertyFlags fixedFlags = PropertyFlags.DontEnum | PropertyFlags.DontDelete | PropertyFlags.ReadOnlyFlag;
				PropertyFlags settableFlags = PropertyFlags.DontEnum | PropertyFlags.DontDelete;

				// Properties.
				AddMember(ManifestStrings.ResolveString(-42053685), new Evaluator.PairEvaluator(realm, functionPrototype, new FunctionObject.AccessorFunction(GetAttributes), null), fixedFlags);
				// Each PairEvaluator takes a getter callback and an optional setter; null here
				// means the property cannot be assigned.
				AddMember(ManifestStrings.ResolveString(-42053672), new Evaluator.PairEvaluator(realm, functionPrototype, new FunctionObject.AccessorFunction(GetChildNodes), null), fixedFlags);
				AddMember(ManifestStrings.ResolveString(-42054615), new Evaluator.PairEvaluator(realm, functionPrototype, new FunctionObject.AccessorFunction(GetFirstChild), null), fixedFlags);
				AddMember(ManifestStrings.ResolveString(-42054594), new Evaluator.PairEvaluator(realm, functionPrototype, new FunctionObject.AccessorFunction(GetLastChild), null), fixedFlags);
				AddMember(ManifestStrings.ResolveString(-42054642), new Evaluator.PairEvaluator(realm, functionPrototype, new FunctionObject.AccessorFunction(GetLocalName), null), fixedFlags);
				AddMember(ManifestStrings.ResolveString(-42054626), new Evaluator.PairEvaluator(realm, functionPrototype, new FunctionObject.AccessorFunction(GetNamespaceUri), null), fixedFlags);
				AddMember(ManifestStrings.ResolveString(-42054547), new Evaluator.PairEvaluator(realm, functionPrototype, new FunctionObject.AccessorFunction(GetNextSibling), null), fixedFlags);
				AddMember(ManifestStrings.ResolveString(-42054541), new Evaluator.PairEvaluator(realm, functionPrototype, new FunctionObject.AccessorFunction(GetName), null), fixedFlags);
				AddMember(ManifestStrings.ResolveString(-42054590), new Evaluator.PairEvaluator(realm, functionPrototype, new FunctionObject.AccessorFunction(GetNodeType), null), fixedFlags);
				AddMember(ManifestStrings.ResolveString(-42054563), new Evaluator.PairEvaluator(realm, functionPrototype, new FunctionObject.AccessorFunction(GetTextValue), new FunctionObject.AccessorFunction(SetTextValue)), settableFlags);
				AddMember(ManifestStrings.ResolveString(-42054483), new Evaluator.PairEvaluator(realm, functionPrototype, new FunctionObject.AccessorFunction(GetParent), null), fixedFlags);
				AddMember(ManifestStrings.ResolveString(-42054478), new Evaluator.PairEvaluator(realm, functionPrototype, new FunctionObject.AccessorFunction(GetPrefix), new FunctionObject.AccessorFunction(SetPrefix)), settableFlags);
				AddMember(ManifestStrings.ResolveString(-42054513), new Evaluator.PairEvaluator(realm, functionPrototype, new FunctionObject.AccessorFunction(GetPreviousSibling), null), fixedFlags);

				// Methods.
				AddMember(ManifestStrings.ResolveString(-42047778), new FunctionObject.CallDef(realm, functionPrototype, new FunctionObject.AccessorFunction(GetOuterXml), 0), fixedFlags);
				// The last CallDef argument is the declared arity: 1 for append, clone and the two
				// namespace lookups, 2 for insert-before, and 0 for the rest.
				AddMember(ManifestStrings.ResolveString(-42054511), new FunctionObject.CallDef(realm, functionPrototype, new FunctionObject.AccessorFunction(AppendChildNode), 1), fixedFlags);
				AddMember(ManifestStrings.ResolveString(-42054425), new FunctionObject.CallDef(realm, functionPrototype, new FunctionObject.AccessorFunction(CloneNode), 1), fixedFlags);
				AddMember(ManifestStrings.ResolveString(-42054409), new FunctionObject.CallDef(realm, functionPrototype, new FunctionObject.AccessorFunction(GetNamespaceOfPrefix), 1), fixedFlags);
				AddMember(ManifestStrings.ResolveString(-42054445), new FunctionObject.CallDef(realm, functionPrototype, new FunctionObject.AccessorFunction(GetPrefixOfNamespace), 1), fixedFlags);
				AddMember(ManifestStrings.ResolveString(-42054337), new FunctionObject.CallDef(realm, functionPrototype, new FunctionObject.AccessorFunction(HasChildren), 0), fixedFlags);
				AddMember(ManifestStrings.ResolveString(-42054397), new FunctionObject.CallDef(realm, functionPrototype, new FunctionObject.AccessorFunction(InsertNodeBefore), 2), fixedFlags);
				AddMember(ManifestStrings.ResolveString(-42054378), new FunctionObject.CallDef(realm, functionPrototype, new FunctionObject.AccessorFunction(RemoveNode), 0), fixedFlags);
			}

			#region Helpers

			/// <summary>
			/// Uses the target itself if it provides a node, else its Outer (set by EvaluatePath),
			/// else returns null. The functions object is itself a provider with a null node, so
			/// calls on it also get null and each callback reports its error.
			/// </summary>
			private static System.Xml.XmlNode ResolveXmlNode(ScriptObject target)
			{
				IXmlNodeProvider provider = target as IXmlNodeProvider;
				if (provider == null)
				{
					if (target != null)
						provider = target.Outer as IXmlNodeProvider;
					if (provider == null)
						return null;
				}
				return provider.GetXmlNode();
			}

			/// <summary>
			/// Only elements and documents are treated as having navigable children.
			/// </summary>
			private static bool IsElementOrDocument(System.Xml.XmlNode node)
			{
				return node.NodeType == System.Xml.XmlNodeType.Element || node.NodeType == System.Xml.XmlNodeType.Document;
			}
			#endregion

			#region Implementation

			/// <summary>
			/// Wraps the node in a new AttributeNodeSet on every access, so attribute reads always
			/// reflect the live node.
			/// </summary>
			private Expression2 GetAttributes(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42053685));

				return evaluator.PushOrNull(new AttributeNodeSet(evaluator.GetEnvironment(), node));
			}

			/// <summary>
			/// Builds a fresh array holding only element and text children, indexed without gaps.
			/// For example, children [element, comment, text] give keys "0" and "1" and Length 2.
			/// Index keys use invariant formatting so they do not depend on the current culture.
			/// </summary>
			private Expression2 GetChildNodes(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42053672));

				if (!IsElementOrDocument(node))
					return evaluator.PushNull();

				ArrayObject2 children = new ArrayObject2(evaluator.GetEnvironment());
				System.Globalization.NumberFormatInfo format = System.Globalization.NumberFormatInfo.InvariantInfo;
				System.Xml.XmlNodeList list = node.ChildNodes;
				uint count = 0u;
				for (int index = 0; index < list.Count; index++)
				{
					System.Xml.XmlNode child = list[index];
					if (child.NodeType == System.Xml.XmlNodeType.Element || child.NodeType == System.Xml.XmlNodeType.Text)
					{
						children.DefineValue(count.ToString(format), new XmlAttributeHost(evaluator.GetEnvironment(), child));
						count++;
					}
				}
				// Length is set explicitly because DefineValue alone is not relied on to update
				// it.
				children.Length = count;
				return evaluator.PushOrNull(children);
			}

			/// <summary>
			/// Pushes null for a node that cannot have children, and empty when a container has no
			/// element or text child; scripts can tell these two cases apart.
			/// </summary>
			private Expression2 GetFirstChild(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054615));

				if (!IsElementOrDocument(node))
					return evaluator.PushNull();

				System.Xml.XmlNodeList list = node.ChildNodes;
				for (int index = 0; index < list.Count; index++)
				{
					System.Xml.XmlNode child = list[index];
					if (child.NodeType == System.Xml.XmlNodeType.Element || child.NodeType == System.Xml.XmlNodeType.Text)
						return evaluator.PushOrNull(new XmlAttributeHost(evaluator.GetEnvironment(), child));
				}

				return evaluator.PushEmpty();
			}

			/// <summary>
			/// Scans backwards from the end with the same filter as the first-child accessor.
			/// </summary>
			private Expression2 GetLastChild(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054594));

				if (!IsElementOrDocument(node))
					return evaluator.PushNull();

				System.Xml.XmlNodeList list = node.ChildNodes;
				int index = list.Count;
				while (index > 0)
				{
					System.Xml.XmlNode child = list[--index];
					if (child.NodeType == System.Xml.XmlNodeType.Element || child.NodeType == System.Xml.XmlNodeType.Text)
						return evaluator.PushOrNull(new XmlAttributeHost(evaluator.GetEnvironment(), child));
				}

				return evaluator.PushEmpty();
			}

			/// <summary>
			/// Only elements report a local name; documents, text and every other kind push empty.
			/// </summary>
			private Expression2 GetLocalName(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054642));

				if (node.NodeType != System.Xml.XmlNodeType.Element)
					return evaluator.PushEmpty();

				return evaluator.PushString(node.LocalName);
			}

			private Expression2 GetNamespaceUri(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054626));

				if (node.NodeType != System.Xml.XmlNodeType.Element)
					return evaluator.PushEmpty();

				return evaluator.PushString(node.NamespaceURI);
			}

			/// <summary>
			/// The do-while always moves at least once, skipping siblings that are not elements or
			/// text. No type check is made on the starting node itself.
			/// </summary>
			private Expression2 GetNextSibling(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054547));

				do
				{
					node = node.NextSibling;
				}
				while (node != null && node.NodeType != System.Xml.XmlNodeType.Element && node.NodeType != System.Xml.XmlNodeType.Text);

				if (node != null)
					return evaluator.PushOrNull(new XmlAttributeHost(evaluator.GetEnvironment(), node));

				return evaluator.PushEmpty();
			}

			/// <summary>
			/// Returns the qualified Name (prefix included) for elements, as opposed to the local
			/// name above.
			/// </summary>
			private Expression2 GetName(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054541));

				if (node.NodeType != System.Xml.XmlNodeType.Element)
					return evaluator.PushEmpty();

				return evaluator.PushString(node.Name);
			}

			/// <summary>
			/// Pushes the integer value of XmlNodeType; a document reports Element's value, so
			/// scripts cannot tell a document from an element by this property.
			/// </summary>
			private Expression2 GetNodeType(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054590));

				// A document reports itself as an element.
				return evaluator.PushInt((int)(node.NodeType == System.Xml.XmlNodeType.Document ? System.Xml.XmlNodeType.Element : node.NodeType));
			}

			/// <summary>
			/// Only text nodes expose a value; all other kinds push empty.
			/// </summary>
			private Expression2 GetTextValue(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054563));

				if (node.NodeType != System.Xml.XmlNodeType.Text)
					return evaluator.PushEmpty();

				return evaluator.PushString(node.Value);
			}

			/// <summary>
			/// Assignment affects only text nodes; for any other kind it does nothing and still
			/// pushes null. A missing argument writes Undefined's text form, and read or conversion
			/// errors go through NullToUndefined.
			/// </summary>
			private Expression2 SetTextValue(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054563));

				if (node.NodeType == System.Xml.XmlNodeType.Text)
				{
					if (args.GetArgumentCount() <= 0u)
					{
						node.Value = Undefined.Instance.GetText(evaluator.GetEnvironment());
					}
					else
					{
						string text = null;
						Expression2 value;
						Expression2 error = args.GetArgument(evaluator, 0u, out value) ?? value.ToText(evaluator, out text);
						if (error != null)
							return evaluator.NullToUndefined(error);
						node.Value = text;
					}
				}

				return evaluator.PushNull();
			}

			/// <summary>
			/// A parent that is an XmlDocument is wrapped as a DocumentValue rather than a plain
			/// wrapper; a node with no parent pushes empty.
			/// </summary>
			private Expression2 GetParent(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054483));

				if (node.ParentNode == null)
					return evaluator.PushEmpty();

				System.Xml.XmlDocument document = node.ParentNode as System.Xml.XmlDocument;
				if (document != null)
					return evaluator.PushOrNull(new DocumentValue(evaluator.GetEnvironment(), document));

				return evaluator.PushOrNull(new XmlAttributeHost(evaluator.GetEnvironment(), node.ParentNode));
			}

			/// <summary>
			/// Reads the element's prefix; every non-element pushes empty.
			/// </summary>
			private Expression2 GetPrefix(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054478));

				if (node.NodeType != System.Xml.XmlNodeType.Element)
					return evaluator.PushEmpty();

				return evaluator.PushString(node.Prefix);
			}

			/// <summary>
			/// Only elements accept a prefix. Any exception inside the try, including one thrown by
			/// the System.Xml Prefix setter, becomes a named pair error instead of propagating.
			/// </summary>
			private Expression2 SetPrefix(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054478));

				if (node.NodeType == System.Xml.XmlNodeType.Element)
				{
					try
					{
						if (args.GetArgumentCount() <= 0u)
						{
							node.Prefix = Undefined.Instance.GetText(evaluator.GetEnvironment());
						}
						else
						{
							string prefix = null;
							Expression2 value;
							Expression2 error = args.GetArgument(evaluator, 0u, out value) ?? value.ToText(evaluator, out prefix);
							if (error != null)
								return evaluator.NullToUndefined(error);
							node.Prefix = prefix;
						}
					}
					catch
					{
						return evaluator.CreateNamedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054478));
					}
				}

				return evaluator.PushNull();
			}

			/// <summary>
			/// Mirror of the next-sibling accessor, stepping backwards with the same
			/// element-or-text filter.
			/// </summary>
			private Expression2 GetPreviousSibling(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054513));

				do
				{
					node = node.PreviousSibling;
				}
				while (node != null && node.NodeType != System.Xml.XmlNodeType.Element && node.NodeType != System.Xml.XmlNodeType.Text);

				if (node != null)
					return evaluator.PushOrNull(new XmlAttributeHost(evaluator.GetEnvironment(), node));

				return evaluator.PushEmpty();
			}

			/// <summary>
			/// Registered under the same name key as the Number and Boolean string conversions, so
			/// converting a node to a string yields its OuterXml.
			/// </summary>
			private Expression2 GetOuterXml(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42047778));

				return evaluator.PushString(node.OuterXml);
			}

			/// <summary>
			/// The child comes from the first argument through ResolveXmlNode, so it can also be an
			/// object whose Outer provides a node. A missing or non-node argument gets the same
			/// error as a bad target.
			/// </summary>
			private Expression2 AppendChildNode(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode parent = ResolveXmlNode(args.GetTarget());
				if (parent == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054511));

				System.Xml.XmlNode child = null;
				if (args.GetArgumentCount() > 0u)
				{
					Expression2 value;
					Expression2 error = args.GetArgument(evaluator, 0u, out value);
					if (error != null)
						return evaluator.NullToUndefined(error);
					child = ResolveXmlNode(value as ScriptObject);
				}

				if (child == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054511));

				try
				{
					// Within one document, System.Xml's AppendChild moves the node away from its
					// current parent.
					if (parent.OwnerDocument == child.OwnerDocument)
					{
						parent.AppendChild(child);
						// This path returns null straight after appending, without calling
						// PushNull.
						return null;
					}

					// Nodes from another document are imported, then removed from their old place.
					System.Xml.XmlNode imported = parent.OwnerDocument.ImportNode(child, true);
					parent.AppendChild(imported);
					if (child.ParentNode != null)
						child.ParentNode.RemoveChild(child);
				}
				catch
				{
					return evaluator.CreateNamedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054511));
				}

				return evaluator.PushNull();
			}

			/// <summary>
			/// The deep flag comes from the first argument's ToBool, or from Undefined's ToBool
			/// when no argument is given. A cloned document is wrapped as a DocumentValue; any
			/// other clone gets a plain wrapper.
			/// </summary>
			private Expression2 CloneNode(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054425));

				bool deep;
				if (args.GetArgumentCount() <= 0u)
				{
					deep = Undefined.Instance.ToBool();
				}
				else
				{
					Expression2 value;
					Expression2 error = args.GetArgument(evaluator, 0u, out value);
					if (error != null)
						return evaluator.NullToUndefined(error);
					deep = value.ToBool();
				}

				System.Xml.XmlNode clone;
				try
				{
					clone = node.CloneNode(deep);
				}
				catch
				{
					return evaluator.CreateNamedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054425));
				}

				System.Xml.XmlDocument document = clone as System.Xml.XmlDocument;
				if (document != null)
					return evaluator.PushOrNull(new DocumentValue(evaluator.GetEnvironment(), document));

				return evaluator.PushOrNull(new XmlAttributeHost(evaluator.GetEnvironment(), clone));
			}

			/// <summary>
			/// Unlike the setters, argument errors here go through NullToEmpty. A prefix that
			/// System.Xml cannot resolve (a null result) pushes empty.
			/// </summary>
			private Expression2 GetNamespaceOfPrefix(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054409));

				string prefix;
				if (args.GetArgumentCount() <= 0u)
				{
					prefix = Undefined.Instance.GetText(evaluator.GetEnvironment());
				}
				else
				{
					Expression2 value;
					Expression2 error = args.GetArgument(evaluator, 0u, out value);
					if (error != null)
						return evaluator.NullToEmpty(error);
					error = value.ToText(evaluator, out prefix);
					if (error != null)
						return evaluator.NullToEmpty(error);
				}

				string namespaceUri = node.GetNamespaceOfPrefix(prefix);
				if (namespaceUri == null)
					return evaluator.PushEmpty();

				return evaluator.PushString(namespaceUri);
			}

			/// <summary>
			/// Same argument handling as the namespace lookup, in the other direction; an unknown
			/// namespace pushes empty.
			/// </summary>
			private Expression2 GetPrefixOfNamespace(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054445));

				string namespaceUri;
				if (args.GetArgumentCount() <= 0u)
				{
					namespaceUri = Undefined.Instance.GetText(evaluator.GetEnvironment());
				}
				else
				{
					Expression2 value;
					Expression2 error = args.GetArgument(evaluator, 0u, out value);
					if (error != null)
						return evaluator.NullToEmpty(error);
					error = value.ToText(evaluator, out namespaceUri);
					if (error != null)
						return evaluator.NullToEmpty(error);
				}

				string prefix = node.GetPrefixOfNamespace(namespaceUri);
				if (prefix == null)
					return evaluator.PushEmpty();

				return evaluator.PushString(prefix);
			}

			/// <summary>
			/// HasChildNodes counts every child kind, so a node whose only child is a comment
			/// reports true even though the first-child accessor pushes empty.
			/// </summary>
			private Expression2 HasChildren(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054337));

				return evaluator.PushBool(node.HasChildNodes);
			}

			/// <summary>
			/// The new node is required; the reference node is optional.
			/// </summary>
			private Expression2 InsertNodeBefore(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode parent = ResolveXmlNode(args.GetTarget());
				if (parent == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054397));

				uint count = args.GetArgumentCount();
				Expression2 error;
				Expression2 value;

				System.Xml.XmlNode newChild = null;
				if (count > 0u)
				{
					error = args.GetArgument(evaluator, 0u, out value);
					if (error != null)
						return evaluator.NullToUndefined(error);
					newChild = ResolveXmlNode(value as ScriptObject);
				}

				if (newChild == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054397));

				// A missing second argument, or one that is not a node, leaves referenceChild
				// null, and System.Xml's InsertBefore then appends at the end.
				System.Xml.XmlNode referenceChild = null;
				if (count > 1u)
				{
					error = args.GetArgument(evaluator, 1u, out value);
					if (error != null)
						return evaluator.NullToUndefined(error);
					referenceChild = ResolveXmlNode(value as ScriptObject);
				}

				try
				{
					// As in AppendChildNode, a node from the same document is moved, while one
					// from another document is imported deeply, inserted, and then detached from
					// its old parent.
					if (parent.OwnerDocument == newChild.OwnerDocument)
					{
						parent.InsertBefore(newChild, referenceChild);
						return null;
					}

					// Nodes from another document are imported, then removed from their old place.
					System.Xml.XmlNode imported = parent.OwnerDocument.ImportNode(newChild, true);
					parent.InsertBefore(imported, referenceChild);
					if (newChild.ParentNode != null)
						newChild.ParentNode.RemoveChild(newChild);
				}
				catch
				{
					return evaluator.CreateNamedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054397));
				}

				return evaluator.PushNull();
			}

			/// <summary>
			/// Detaches the node from its parent; a node without a parent is left as is, and null
			/// is pushed in both cases.
			/// </summary>
			private Expression2 RemoveNode(Evaluator2 evaluator, ref CallArgs args)
			{
				System.Xml.XmlNode node = ResolveXmlNode(args.GetTarget());
				if (node == null)
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42054297), ManifestStrings.ResolveString(-42054378));

				if (node.ParentNode != null)
					node.ParentNode.RemoveChild(node);

				return evaluator.PushNull();
			}
			#endregion
		}

		///////////////////////////////////////////////
		// Attributes

		internal sealed partial class AttributeNodeSet : ScriptObject
		{
			/// <summary>
			/// The XML node whose attribute collection this object presents as keyed string values.
			/// </summary>
			private System.Xml.XmlNode element;

			public AttributeNodeSet(ConversionContext context, System.Xml.XmlNode xmlNode)
				: base(context)
			{
				this.element = xmlNode;
			}

			#region Overrides

			/// <summary>
			/// Returns a fresh iterator each time; Owner is set before it is returned so that the
			/// iterator reads this attribute set.
			/// </summary>
			internal override IEnumerable<KeyValuePair<string, ContextPair>> GetEntries()
			{
				AttributeEntryIterator iterator = new AttributeEntryIterator(-2);
				iterator.Owner = this;
				return iterator;
			}

			/// <summary>
			/// Lists attribute names in document order, then adds base keys not already present
			/// under this object's comparer. For example, attributes id and class with base keys ID
			/// and x give id, class, x under a case-insensitive comparer. With no attributes, only
			/// the base keys are returned.
			/// </summary>
			internal override IEnumerable<string> GetKeys()
			{
				if (element.Attributes.Count <= 0)
					return base.GetKeys();

				List<string> names = new List<string>(element.Attributes.Count);
				foreach (System.Xml.XmlAttribute attribute in element.Attributes)
					names.Add(attribute.Name);

				IEqualityComparer<string> comparer = GetComparer();
				foreach (string key in base.GetKeys())
				{
					if (!names.Exists(name => comparer.Equals(name, key)))
						names.Add(key);
				}
				return names;
			}

			/// <summary>
			/// Uses the attribute collection's exact-name indexer, not the object's comparer, so a
			/// case-only match found by GetOwnValue can still report false here.
			/// </summary>
			public override bool HasOwnKey(string key)
			{
				return element.Attributes[key] != null;
			}

			public override bool IsEnumerable(string key)
			{
				return HasOwnKey(key);
			}

			/// <summary>
			/// Tries an exact attribute name first. If that fails and the comparer is not Ordinal,
			/// it scans with the comparer, and a miss falls back to the base lookup. Each hit
			/// returns a new StringValue of the attribute's current value.
			/// </summary>
			public override Expression2 GetOwnValue(Evaluator2 evaluator, ScriptObject target, string key, out bool found, out Expression2 value)
			{
				AttributeNodeSet attributes = target as AttributeNodeSet;
				if (attributes == null)
					return base.GetOwnValue(evaluator, target, key, out found, out value);

				System.Xml.XmlAttribute attribute = attributes.element.Attributes[key];
				if (attribute == null)
				{
					IEqualityComparer<string> comparer = attributes.GetComparer();
					// With Ordinal comparison the exact lookup already covered every case, so the
					// scan is skipped.
					if (comparer == StringComparer.Ordinal)
						return base.GetOwnValue(evaluator, target, key, out found, out value);

					foreach (System.Xml.XmlAttribute candidate in attributes.element.Attributes)
					{
						if (comparer.Equals(candidate.Name, key))
						{
							attribute = candidate;
							break;
						}
					}

					if (attribute == null)
						return base.GetOwnValue(evaluator, target, key, out found, out value);
				}

				found = true;
				value = new StringValue(attribute.Value);
				return null;
			}

			/// <summary>
			/// Same lookup order as GetOwnValue; a hit reports this object as the holder.
			/// </summary>
			public override Expression2 GetValue(Evaluator2 evaluator, ScriptObject target, string key, ScriptObject scope, out Expression2 value, out ScriptObject holder)
			{
				AttributeNodeSet attributes = target as AttributeNodeSet;
				if (attributes == null)
					return base.GetValue(evaluator, target, key, scope, out value, out holder);

				System.Xml.XmlAttribute attribute = attributes.element.Attributes[key];
				if (attribute == null)
				{
					IEqualityComparer<string> comparer = attributes.GetComparer();
					if (comparer == StringComparer.Ordinal)
						return base.GetValue(evaluator, target, key, scope, out value, out holder);

					foreach (System.Xml.XmlAttribute candidate in attributes.element.Attributes)
					{
						if (comparer.Equals(candidate.Name, key))
						{
							attribute = candidate;
							break;
						}
					}

					if (attribute == null)
						return base.GetValue(evaluator, target, key, scope, out value, out holder);
				}

				value = new StringValue(attribute.Value);
				holder = this;
				return null;
			}
			#endregion
		}
	}

}
