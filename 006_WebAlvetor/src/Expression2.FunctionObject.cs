/*
 * Function objects that sit between a script call and what actually runs. ForwardingScope wraps a
 * parent object and an outer scope: reads and lookups defer to the parent, value reads pass the
 * outer scope as receiver, writes and declarations do nothing, and calls are redirected to the
 * parent's owner with a binding built from Parent.Parent and the outer scope. ArrayFunction and
 * TableFunction build a FunctionTemplate for each call, bind arguments through it, and run the
 * body with InvokeScopedFrame in a new array scope; one sizes the scope at 5, the other supplies a
 * slot array sized from its signature. CallDef wraps a native AccessorFunction and is how the
 * other files register built-in methods, and ElementAccessFunction adds two such methods that call
 * a target function with an explicit receiver.
 */
using System;
using System.Collections.Generic;

internal abstract partial class Expression2
{
    internal abstract partial class FunctionObject : ScriptObject
    {
        internal sealed partial class ForwardingScope : FunctionObject
        {
            /// <summary>
            /// Copies Source2 and Outer from the outer scope and, when a parent is given, Owner and
            /// Elements from the parent. The outer scope itself is kept for use as the receiver in
            /// forwarded lookups.
            /// </summary>
            public ForwardingScope(ScriptObject outer, ScriptObject parent) : base(true)
            {
                outerScope = outer;
                Source2 = outer.Source2;
                Outer = outer.Outer;
                Parent = parent;
                if (parent != null)
                {
                    Owner = parent.Owner;
                    Elements = parent.Elements;
                }
            }

            public ScriptObject GetOuterScope()
            {
                return outerScope;
            }

            /// <summary>
            /// Enumeration and the own-key, enumerability and property checks all defer to Parent,
            /// and report nothing when there is no parent.
            /// </summary>
            internal override IEnumerable<KeyValuePair<string, ContextPair>> GetEntries()
            {
                if (Parent == null)
                {
                    return Array.Empty<KeyValuePair<string, ContextPair>>();
                }
                return Parent.GetEntries();
            }

            internal override IEnumerable<string> GetKeys()
            {
                if (Parent == null)
                {
                    return Array.Empty<string>();
                }
                return Parent.GetKeys();
            }

            public override bool HasOwnKey(string name)
            {
                if (Parent == null)
                {
                    return false;
                }
                return Parent.HasOwnKey(name);
            }

            public override bool IsEnumerable(string name)
            {
                if (Parent == null)
                {
                    return false;
                }
                return Parent.IsEnumerable(name);
            }

            /// <summary>
            /// The receiver argument is ignored: outerScope is passed to Parent instead, so
            /// accessors found on the parent run against the outer scope.
            /// </summary>
            public override Expression2 GetOwnValue(Evaluator2 evaluator, ScriptObject receiver, string name, out bool found, out Expression2 value)
            {
                if (Parent == null)
                {
                    found = false;
                    value = Undefined.Instance;
                    return null;
                }
                return Parent.GetOwnValue(evaluator, outerScope, name, out found, out value);
            }

            /// <summary>
            /// Stops with Undefined, reporting this object as the holder, when there is no parent
            /// or when the parent is the stop object; otherwise the lookup continues on Parent with
            /// outerScope as receiver.
            /// </summary>
            public override Expression2 GetValue(Evaluator2 evaluator, ScriptObject receiver, string name, ScriptObject stop, out Expression2 value, out ScriptObject holder)
            {
                if (Parent == null || ReferenceEquals(Parent, stop))
                {
                    holder = this;
                    value = Undefined.Instance;
                    return null;
                }
                return Parent.GetValue(evaluator, outerScope, name, stop, out value, out holder);
            }

            /// <summary>
            /// Unlike the value lookups, FindMember passes the caller's receiver through unchanged.
            /// </summary>
            internal override Evaluator FindMember(ScriptObject receiver, string name, out ScriptObject target, out ScriptObject holder)
            {
                if (Parent == null)
                {
                    holder = this;
                    target = receiver;
                    return Undefined.Instance;
                }
                return Parent.FindMember(receiver, name, out target, out holder);
            }

            /// <summary>
            /// Declarations and both SetValue forms do nothing and return null, so writes made
            /// through this object are stored neither on it nor on the parent.
            /// </summary>
            public override Expression2 Declare(Evaluator2 evaluator, string name, Expression2 value)
            {
                return null;
            }

            public override Expression2 SetValue(Evaluator2 evaluator, uint index, string name, ScriptObject receiver, Expression2 value)
            {
                return null;
            }

            public override Expression2 SetValue(Evaluator2 evaluator, string name, ScriptObject receiver, Expression2 value)
            {
                return null;
            }

            public override bool HasProperty(string name)
            {
                if (Parent == null)
                {
                    return false;
                }
                return Parent.HasProperty(name);
            }

            /// <summary>
            /// Nothing is removed. Without a parent the delete reports success; otherwise it
            /// reports success only when Parent does not have the property.
            /// </summary>
            public override bool Delete(string name)
            {
                if (Parent == null)
                {
                    return true;
                }
                return !Parent.HasProperty(name);
            }

            /// <summary>
            /// Without a parent there is nothing to convert, so an error is returned and primitive
            /// is null.
            /// </summary>
            public override Expression2 ResolveReference(Evaluator2 evaluator, out PrimitiveValue primitive, ValueKind2 kind)
            {
                if (Parent == null)
                {
                    primitive = null;
                    return evaluator.CreateQuotedPairError(false, ManifestStrings.ResolveString(-42046490), ManifestStrings.ResolveString(-42041859));
                }
                return Parent.ResolveReference(evaluator, outerScope, out primitive, kind);
            }

            public override int RequiredArgumentCount()
            {
                return 0;
            }

            /// <summary>
            /// Calls through to Parent.Owner with a new binding made of Parent.Parent and
            /// outerScope. An ExpressionStep owner is run through EvaluatePath instead of Invoke,
            /// and without a parent or an owner the call pushes null.
            /// </summary>
            public override Expression2 Invoke(Evaluator2 evaluator, ref ArgumentBinding binding)
            {
                if (Parent == null || Parent.Owner == null)
                {
                    return evaluator.PushNull();
                }
                ArgumentBinding forwarded = new ArgumentBinding(Parent.Parent, outerScope);
                ExpressionStep step = Parent.Owner as ExpressionStep;
                if (step == null)
                {
                    return Parent.Owner.Invoke(evaluator, ref forwarded);
                }
                return step.EvaluatePath(evaluator, ref forwarded);
            }

            /// <summary>
            /// Evaluate and Resolve both return a bracket error, so this object cannot be
            /// constructed.
            /// </summary>
            public override Expression2 Evaluate(Evaluator2 evaluator, ref ArgumentBinding binding)
            {
                return evaluator.CreateBracketError(true, ManifestStrings.ResolveString(-42046490));
            }

            public override Expression2 Invoke(Evaluator2 evaluator, ref CallArgs args)
            {
                if (Parent == null || Parent.Owner == null)
                {
                    return evaluator.PushNull();
                }
                // Same forwarding as the binding overload, keeping the caller's argument list.
                CallArgs forwarded = new CallArgs(new ArgumentBinding(Parent.Parent, outerScope), args.Arguments);
                ExpressionStep step = Parent.Owner as ExpressionStep;
                if (step == null)
                {
                    return Parent.Owner.Invoke(evaluator, ref forwarded);
                }
                return step.EvaluatePath(evaluator, ref forwarded);
            }

            public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
            {
                return evaluator.CreateBracketError(true, ManifestStrings.ResolveString(-42046490));
            }
        }

        internal sealed partial class ArrayFunction : BoundFunction
        {
            public ArrayFunction(TileWrapper tile, ConversionContext context, DefineFunctionNode node, NameScope scope, List<Operation> operations, uint flags)
                : base(tile, context, node.Parameters.Length, scope, operations, flags)
            {
                // Keeps the parsed definition, whose parameter count also goes to the base
                // constructor and is what RequiredArgumentCount reports.
                definition = node;
            }

            public override int RequiredArgumentCount()
            {
                return definition.Parameters.Length;
            }

            public override ushort GetCode()
            {
                return definition.Index;
            }

            /// <summary>
            /// Each call builds a fresh FunctionTemplate over a new context. When the resolved
            /// binding is itself a FunctionTemplate, evaluator.GetCurrentOrEnvironment() is used in
            /// its place. Invoke3 binds the call and yields the arguments object, and a failure
            /// goes back through NullToUndefined before any frame is entered. The body then runs in
            /// an array scope created with size 5.
            /// </summary>
            public override Expression2 Invoke(Evaluator2 evaluator, ref ArgumentBinding binding)
            {
                FunctionTemplate template = new FunctionTemplate(evaluator.GetEnvironment().CreateContext(), binding.Resolved is FunctionTemplate ? evaluator.GetCurrentOrEnvironment() : binding.Resolved, definition.Parameters);
                ArgumentsObject arguments;
                Expression2 error = template.Invoke3(evaluator, this, evaluator.PeekFrame(), binding.Source, out arguments);
                if (error != null)
                {
                    return evaluator.NullToUndefined(error);
                }
                NameScope.ArrayScope scope = Function.CreateArrayScope(template, 5);
                return evaluator.InvokeScopedFrame(this, scope);
            }

            public override Expression2 Invoke(Evaluator2 evaluator, ref CallArgs args)
            {
                // Same as the binding overload, except that Invoke5 also receives the caller's
                // argument list and source.
                FunctionTemplate template = new FunctionTemplate(evaluator.GetEnvironment().CreateContext(), args.GetTarget() is FunctionTemplate ? evaluator.GetCurrentOrEnvironment() : args.GetTarget(), definition.Parameters);
                ArgumentsObject arguments;
                Expression2 error = template.Invoke5(evaluator, args.Arguments, this, evaluator.PeekFrame(), args.GetSource(), out arguments);
                if (error != null)
                {
                    return evaluator.NullToUndefined(error);
                }
                NameScope.ArrayScope scope = Function.CreateArrayScope(template, 5);
                return evaluator.InvokeScopedFrame(this, scope);
            }
        }

        internal sealed partial class TableFunction : BoundFunction
        {
            public TableFunction(TileWrapper tile, ConversionContext context, FunctionSignature functionSignature, NameScope scope, List<Operation> operations, uint flags)
                : base(tile, context, functionSignature.Parameters.Length, scope, operations, flags)
            {
                signature = functionSignature;
            }

            public override int RequiredArgumentCount()
            {
                return signature.Parameters.Length;
            }

            public override ushort GetCode()
            {
                return signature.Index;
            }

            /// <summary>
            /// Allocates one slot for each unit of the signature's arity, each set to
            /// Undefined.Instance rather than left null. Arity 0 is treated as 4, so arity 3 gives
            /// three slots and arity 0 gives four.
            /// </summary>
            private Expression2[] CreateSlots()
            {
                byte arity = signature.Arity;
                if (arity == 0)
                {
                    arity = 4;
                }
                Expression2[] slots = new Expression2[arity];
                for (int index = 0; index < arity; index++)
                {
                    slots[index] = Undefined.Instance;
                }
                return slots;
            }

            public override Expression2 Invoke(Evaluator2 evaluator, ref ArgumentBinding binding)
            {
                FunctionTemplate template = new FunctionTemplate(evaluator.GetEnvironment().CreateContext(), binding.Resolved is FunctionTemplate ? evaluator.GetCurrentOrEnvironment() : binding.Resolved, signature.Parameters);
                Expression2[] slots = CreateSlots();
                ArgumentsObject arguments;
                // The same slots array goes to Invoke2 and then to CreateArrayScope, so whatever
                // Invoke2 stores there becomes the new scope's contents. The signature's Payload
                // and Kind2 are passed along.
                Expression2 error = template.Invoke2(evaluator, this, evaluator.PeekFrame(), binding.Source, out arguments, slots, signature.Payload, signature.Kind2);
                if (error != null)
                {
                    return evaluator.NullToUndefined(error);
                }
                NameScope.ArrayScope scope = Function.CreateArrayScope(template, slots);
                return evaluator.InvokeScopedFrame(this, scope);
            }

            public override Expression2 Invoke(Evaluator2 evaluator, ref CallArgs args)
            {
                FunctionTemplate template = new FunctionTemplate(evaluator.GetEnvironment().CreateContext(), args.GetTarget() is FunctionTemplate ? evaluator.GetCurrentOrEnvironment() : args.GetTarget(), signature.Parameters);
                Expression2[] slots = CreateSlots();
                ArgumentsObject arguments;
                // As in the binding overload, with the caller's argument list passed to Invoke4.
                Expression2 error = template.Invoke4(evaluator, args.Arguments, this, evaluator.PeekFrame(), args.GetSource(), out arguments, slots, signature.Payload, signature.Kind2);
                if (error != null)
                {
                    return evaluator.NullToUndefined(error);
                }
                NameScope.ArrayScope scope = Function.CreateArrayScope(template, slots);
                return evaluator.InvokeScopedFrame(this, scope);
            }
        }

        internal sealed partial class CallDef : FunctionObject
        {
            public CallDef(Realm realm, ScriptObject prototype, AccessorFunction accessor, int count) : base(realm, prototype, null, count)
            {
                // Keeps the native callback together with its declared argument count, which
                // RequiredArgumentCount reports.
                callback = accessor;
                argumentCount = count;
            }

            public override int RequiredArgumentCount()
            {
                return argumentCount;
            }

            public AccessorFunction GetCallback()
            {
                return callback;
            }

            /// <summary>
            /// Calls go through evaluator.InvokeFrame with this object and the arguments, and
            /// construction is rejected with a bracket error.
            /// </summary>
            public override Expression2 Invoke(Evaluator2 evaluator, ref CallArgs args)
            {
                return evaluator.InvokeFrame(this, ref args);
            }

            public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
            {
                return evaluator.CreateBracketError(true, ManifestStrings.ResolveString(-42041927));
            }
        }

        internal sealed class ElementAccessFunction : FunctionObject
        {
            public ElementAccessFunction(Realm realm, ScriptObject prototype) : base(realm, prototype, null, 0)
            {
                // Registers GetElement with two expected arguments and GetRange with one, both
                // hidden and both using this object as their prototype rather than a separate
                // factory.
                AddMember(ManifestStrings.ResolveString(-42041982), new CallDef(realm, this, new AccessorFunction(GetElement), 2), HiddenMember);
                AddMember(ManifestStrings.ResolveString(-42041954), new CallDef(realm, this, new AccessorFunction(GetRange), 1), HiddenMember);
            }

            public override int RequiredArgumentCount()
            {
                return 0;
            }

            /// <summary>
            /// Calling the object itself does no work and pushes null; constructing it is an error.
            /// </summary>
            public override Expression2 Invoke(Evaluator2 evaluator, ref CallArgs args)
            {
                return evaluator.PushNull();
            }

            public override Expression2 Resolve(Evaluator2 evaluator, ref CallArgs args)
            {
                return evaluator.CreateBracketError(true, ManifestStrings.ResolveString(-42041963));
            }

            /// <summary>
            /// Reads the first argument as the receiver. Null or Undefined select the evaluator's
            /// environment, and anything else is converted with ToReference.
            /// </summary>
            private static Expression2 ReadReceiver(Evaluator2 evaluator, ref CallArgs args, out ScriptObject receiver)
            {
                Expression2 value;
                Expression2 error = args.GetArgument(evaluator, 0, out value);
                if (error != null)
                {
                    receiver = null;
                    return error;
                }
                if (value == NullValue.Empty || value == Undefined.Instance)
                {
                    receiver = evaluator.GetEnvironment();
                    return null;
                }
                return value.ToReference(evaluator.GetEnvironment(), out receiver);
            }

            /// <summary>
            /// Calls the target function with an explicit receiver and an optional array of
            /// arguments. No arguments call it with an empty list, and one argument sets only the
            /// receiver. A second argument of null or Undefined passes no arguments; an
            /// ArgumentsObject is materialised, an ArrayObject2 is cloned, and any other type is an
            /// error.
            /// </summary>
            private Expression2 GetElement(Evaluator2 evaluator, ref CallArgs args)
            {
                FunctionObject function = args.GetTarget() as FunctionObject;
                if (function == null)
                {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42041963), ManifestStrings.ResolveString(-42041982));
                }
                uint count = args.GetArgumentCount();
                if (count == 0)
                {
                    // With no arguments no receiver is read, and an empty ArgumentList is passed.
                    return function.Invoke(evaluator, default(ArgumentList));
                }
                ScriptObject receiver;
                Expression2 error = ReadReceiver(evaluator, ref args, out receiver);
                if (error != null)
                {
                    return evaluator.NullToUndefined(error);
                }
                CallArgs call;
                if (count <= 1)
                {
                    // The new binding pairs the receiver's Parent with the receiver itself.
                    call = new CallArgs(new ArgumentBinding(receiver.Parent, receiver), default(ArgumentList));
                    return function.Invoke(evaluator, ref call);
                }
                Expression2 list;
                error = args.GetArgument(evaluator, 1, out list);
                if (error != null)
                {
                    return evaluator.NullToUndefined(error);
                }
                ArgumentList arguments = null;
                // Null or Undefined as the list leaves arguments null, so the function is called
                // without an argument list.
                if (list != NullValue.Empty && list != Undefined.Instance)
                {
                    ArgumentsObject argumentsObject = list as ArgumentsObject;
                    if (argumentsObject != null)
                    {
                        // Materialize turns the ArgumentsObject into an ArgumentList, and any
                        // error it returns ends the call.
                        error = argumentsObject.Materialize(evaluator, out arguments);
                        if (error != null)
                        {
                            return evaluator.NullToUndefined(error);
                        }
                    }
                    else
                    {
                        ArrayObject2 array = list as ArrayObject2;
                        if (array == null)
                        {
                            return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42041963), ManifestStrings.ResolveString(-42041982));
                        }
                        ArrayObject2 copy;
                        error = array.Clone(evaluator, out copy);
                        if (error != null)
                        {
                            return evaluator.NullToUndefined(error);
                        }
                        // A clone, not the caller's array, is wrapped as the argument list,
                        // starting at offset 0.
                        arguments = new ArgumentList(copy, 0u);
                    }
                }
                call = new CallArgs(new ArgumentBinding(receiver.Parent, receiver), arguments);
                return function.Invoke(evaluator, ref call);
            }

            /// <summary>
            /// Calls the target function with the first argument as receiver and passes on every
            /// later argument; arguments (obj, 1, 2) call the function on obj with (1, 2).
            /// </summary>
            private Expression2 GetRange(Evaluator2 evaluator, ref CallArgs args)
            {
                FunctionObject function = args.GetTarget() as FunctionObject;
                if (function == null)
                {
                    return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42041963), ManifestStrings.ResolveString(-42041954));
                }
                uint count = args.GetArgumentCount();
                if (count == 0)
                {
                    return function.Invoke(evaluator, default(ArgumentList));
                }
                ScriptObject receiver;
                Expression2 error = ReadReceiver(evaluator, ref args, out receiver);
                if (error != null)
                {
                    return evaluator.NullToUndefined(error);
                }
                CallArgs call;
                if (count <= 1)
                {
                    call = new CallArgs(new ArgumentBinding(receiver.Parent, receiver), default(ArgumentList));
                    return function.Invoke(evaluator, ref call);
                }
                // Instead of copying, the argument list is re-sliced over the same elements with
                // the offset advanced by one, which drops the receiver.
                call = new CallArgs(new ArgumentBinding(receiver.Parent, receiver), new ArgumentList(args.Arguments.GetElements(), args.Arguments.GetRange(), args.Arguments.GetOffset() + 1u));
                return function.Invoke(evaluator, ref call);
            }
        }
    }
}
