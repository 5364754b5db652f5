/*
 * Sorts, splices and prepends elements of array-like script objects by reading and writing their
 * decimal-string index keys. It also wraps an XmlDocument as a script object with parsing, node
 * creation and load-state members. SortIndices gathers index values, orders them with one of three
 * comparers, and either writes them back in place or returns an array of the original indices. The
 * comparers report script-level failures by throwing ScriptException, which SortIndices catches
 * and turns into its returned error. RotateLeft and RotateRight shift elements slot by slot and
 * then store a new length. DocumentPrototype's members find the DocumentValue behind the call
 * target and read or change the document and the state that Load records before it calls a script
 * handler property.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;

internal abstract partial class Expression2 : RegisterOperandBase {
	internal partial class ArrayObject2 : ScriptObject {
		internal sealed partial class ArrayFunctions : ArrayObject2 {
			/// <summary>
			/// Sorts the first length elements of target with comparer, where options selects the
			/// mode. With bit 8 set it leaves target unchanged and returns a new array holding the
			/// original indices in sorted order. Otherwise it sorts target in place and returns it.
			/// A failing step returns its error right away, so elements that were already written
			/// stay written.
			/// </summary>
			private Expression2 SortIndices(Evaluator2 evaluator, ScriptObject target, uint length, int options, IComparer<Expression2> comparer) {
				// A zero length returns target with no reads at all, so no getter or comparer ever
				// runs for an empty sort.
				if (length <= 0u) {
					return evaluator.PushOrNull(target);
				}
				NumberFormatInfo format = NumberFormatInfo.InvariantInfo;
				// Index-result mode: only own values are read, and each keeps its original index
				// as the key, so the sort reorders pairs instead of values.
				if ((options & 8) != 0) {
					// The keys are int, so lengths above int.MaxValue cannot be indexed and are
					// rejected before any element is read.
					if (length > 2147483647u) {
						return evaluator.CreateBracePairError(true, ManifestStrings.ResolveString(-42047703), ManifestStrings.ResolveString(-42049202));
					}
					ParallelKeyValueList<int, Expression2> pairs = new ParallelKeyValueList<int, Expression2>();
					for (int index = 0; (uint)index < length; index++) {
						bool found;
						Expression2 value;
						// A missing own slot is stored as null so that the comparers place it
						// after every present value, including Undefined.
						Expression2 error = target.GetOwnValue(evaluator, target, index.ToString(format), out found, out value);
						if (error != null) {
							return evaluator.NullToUndefined(error);
						}
						pairs.Append(index, found ? value : null);
					}
					try {
						// A comparer reports a failed conversion, a failed call or a forbidden tie
						// by throwing ScriptException. The catch turns its Source into the
						// returned error, and uses PushZero when no Source is set.
						pairs.SortByValues(0, pairs.Count, comparer);
					} catch (ScriptException exception) {
						if (exception.Source != null) {
							return evaluator.NullToUndefined(exception.Source);
						}
						return evaluator.PushZero();
					}
					// Slot i of the result holds the original index of the i-th smallest value.
					// For values [c, a, b] the result is [1, 2, 0].
					ArrayObject2 result = new ArrayObject2(evaluator.GetEnvironment());
					for (int index = 0; (uint)index < length; index++) {
						int key = pairs.KeyRef(index);
						string name = index.ToString(format);
						result.DefineValue(name, new IntegerValue(key));
					}
					// Length is set explicitly so it matches the requested length even if
					// DefineValue does not update it.
					result.Length = length;
					return evaluator.PushOrNull(result);
				}
				// In-place mode: indices records every key that is used, and values holds the
				// elements that are actually sorted. Both are filled from the own entries first
				// and then from each prototype level.
				List<uint> indices = new List<uint>();
				List<Expression2> values = new List<Expression2>();
				// Only keys that parse as uint and lie below length count as elements. Any other
				// property is left as it is.
				foreach (KeyValuePair<string, ContextPair> entry in target.GetEntries()) {
					uint index;
					if (uint.TryParse(entry.Key, NumberStyles.AllowLeadingSign, format, out index) && index < length) {
						// The binding is evaluated with target as the receiver, so an accessor
						// inherited from a prototype still sees the array itself.
						ArgumentBinding binding = new ArgumentBinding(entry.Value.Context.Parent, target);
						Expression2 value;
						Expression2 error = entry.Value.Binding.Evaluate(evaluator, ref binding, out value);
						if (error != null) {
							return evaluator.NullToUndefined(error);
						}
						// The index is recorded even when the binding is Undefined.Instance, which
						// then adds nothing to values. This makes indices.Count larger than
						// values.Count, and the gap is later filled with Undefined.
						indices.Add(index);
						if (entry.Value.Binding != Undefined.Instance) {
							values.Add(value);
						}
					}
				}
				// sortedCount is the length of the prefix of indices that is known to be sorted,
				// so BinarySearch may only look within it.
				int sortedCount = 0;
				Comparer<uint> indexComparer = Comparer<uint>.Default;
				for (ScriptObject prototype = target.Parent; prototype != null; prototype = prototype.Parent) {
					// Indices are sorted again before each prototype level, so the shadowing check
					// below sees every index added by the levels nearer to target.
					if (indices.Count > sortedCount) {
						indices.Sort();
						sortedCount = indices.Count;
					}
					foreach (KeyValuePair<string, ContextPair> entry in prototype.GetEntries()) {
						uint index;
						// An index already taken by the object or by a nearer prototype is
						// skipped. This keeps only the nearest value for each slot, as a normal
						// property lookup would.
						if (uint.TryParse(entry.Key, NumberStyles.AllowLeadingSign, format, out index) && index < length && indices.BinarySearch(0, sortedCount, index, indexComparer) < 0) {
							ArgumentBinding binding = new ArgumentBinding(entry.Value.Context.Parent, target);
							Expression2 value;
							Expression2 error = entry.Value.Binding.Evaluate(evaluator, ref binding, out value);
							if (error != null) {
								return evaluator.NullToUndefined(error);
							}
							indices.Add(index);
							if (entry.Value.Binding != Undefined.Instance) {
								values.Add(value);
							}
						}
					}
				}
				// List.Sort wraps an exception thrown by the comparer in an
				// InvalidOperationException. The first catch unwraps the ScriptException from it,
				// and the second catch handles the case where the exception arrives unwrapped.
				try {
					values.Sort(comparer);
				} catch (InvalidOperationException wrapped) when (wrapped.InnerException is ScriptException inner) {
					if (inner.Source != null) {
						return evaluator.NullToUndefined(inner.Source);
					}
					return evaluator.PushZero();
				} catch (ScriptException exception) {
					if (exception.Source != null) {
						return evaluator.NullToUndefined(exception.Source);
					}
					return evaluator.PushZero();
				}
				// The sorted values are written densely from index 0 upward, whatever indices they
				// came from. For example, values at keys 2 and 7 end up at keys 0 and 1.
				for (int index = 0, valueCount = values.Count; index < valueCount; index++) {
					Expression2 error = target.SetValue(evaluator, (uint)index, values[index]);
					if (error != null) {
						return evaluator.NullToUndefined(error);
					}
				}
				int count = indices.Count;
				// Slots from values.Count up to the number of used indices receive Undefined. This
				// way the entries whose binding was Undefined still occupy slots after the real
				// values.
				for (int index = values.Count; index < count; index++) {
					Expression2 error = target.SetValue(evaluator, (uint)index, Undefined.Instance);
					if (error != null) {
						return evaluator.NullToUndefined(error);
					}
				}
				// Every original index at or above count no longer holds a sorted element and is
				// deleted. Example: indices [0, 2, 4] with two values means keys 0 and 1 get
				// values, key 2 gets Undefined, and the search for 3 returns ~2, so key 4 is
				// deleted.
				if (sortedCount > 0) {
					int position = indices.BinarySearch(0, sortedCount, (uint)count, indexComparer);
					// A negative result of -(p+1) means p is the insertion point. The test
					// position > ~count holds only when p < count, or when count itself is
					// present, so the loop runs only when sorted indices at or above count exist.
					if (position > ~count) {
						if (position < 0) {
							position = ~position;
						}
						for (; position < sortedCount; position++) {
							target.Delete(indices[position].ToString(format));
						}
					}
				}
				// Indices appended after the last prototype sort are not in sorted order, so each
				// one is checked on its own.
				for (int index = sortedCount; index < count; index++) {
					if (indices[index] >= count) {
						target.Delete(indices[index].ToString(format));
					}
				}
				return evaluator.PushOrNull(target);
			}
			/// <summary>
			/// Removes deleteCount elements starting at start, inserts arguments from the third
			/// onward in their place, and returns the removed elements as a new array. The elements
			/// after the cut are shifted and the length is updated last. Example: length 5 with
			/// arguments (1, 2, x) removes keys 1 and 2, moves keys 3 and 4 down to 2 and 3,
			/// deletes key 4, writes x at key 1, and sets length to 4.
			/// </summary>
			private Expression2 RotateLeft(Evaluator2 evaluator, ref CallArgs args) {
				Expression2 error;
				ScriptObject target = args.GetTarget();
				if (target == null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42047703), ManifestStrings.ResolveString(-42049194));
				}
				uint length = 0u;
				Expression2 value;
				ScriptObject holder;
				// The length property is read through GetValue, so it may come from a prototype or
				// a getter. It is then converted to uint, and any error from either step is
				// returned.
				error = target.GetValue(evaluator, target, ManifestStrings.ResolveString(-42049091), out value, out holder) ?? value.ToUInt(evaluator, out length);
				if (error != null) {
					return evaluator.NullToUndefined(error);
				}
				uint argumentCount = args.GetArgumentCount();
				// With no arguments nothing is removed, and an empty new array is returned without
				// touching target.
				if (argumentCount <= 0u) {
					return evaluator.PushOrNull(new ArrayObject2(evaluator.GetEnvironment()));
				}
				double number = 0d;
				error = args.GetArgument(evaluator, 0u, out value) ?? value.ToNumber(evaluator, out number);
				if (error != null) {
					return evaluator.NullToUndefined(error);
				}
				uint start = ClampRelative(length, number);
				uint deleteCount;
				if (argumentCount <= 1u) {
					// When only the start is given, everything from start to the end is removed.
					deleteCount = length - start;
				} else {
					error = args.GetArgument(evaluator, 1u, out value) ?? value.ToNumber(evaluator, out number);
					if (error != null) {
						return evaluator.NullToUndefined(error);
					}
					deleteCount = ClampStart(length - start, number);
				}
				ArrayObject2 removed = new ArrayObject2(evaluator.GetEnvironment());
				// When nothing is removed and nothing is inserted, the target and its length stay
				// untouched.
				if (deleteCount <= 0u && argumentCount <= 2u) {
					return evaluator.PushOrNull(removed);
				}
				uint insertCount = 0u;
				if (argumentCount > 2u) {
					insertCount = argumentCount - 2u;
					// This checks that length - deleteCount + insertCount fits in a uint. For
					// example, with length uint.MaxValue - 1, deleteCount 0 and insertCount 2, the
					// limit is 1, so the call is rejected.
					if (insertCount > uint.MaxValue - length + deleteCount) {
						return evaluator.CreateBracePairError(true, ManifestStrings.ResolveString(-42047703), ManifestStrings.ResolveString(-42049194));
					}
				}
				NumberFormatInfo format = NumberFormatInfo.InvariantInfo;
				uint copied = 0u;
				// Only present slots are copied into removed, so holes in target stay holes in the
				// result at the same relative positions.
				for (uint source = start; copied < deleteCount; copied++, source++) {
					bool found;
					error = target.GetOwnValue(evaluator, target, source.ToString(format), out found, out value);
					if (error != null) {
						return evaluator.NullToUndefined(error);
					}
					if (found) {
						removed.DefineValue(copied.ToString(format), value);
					}
				}
				// The result length counts every removed slot, holes included, because holes are
				// not defined as elements.
				removed.Length = copied;
				// Shrinking case: elements move toward lower indices, so a forward pass reads each
				// source before any write can reach it.
				if (insertCount < deleteCount) {
					uint destination = start + insertCount;
					for (uint source = start + deleteCount; source < length; source++, destination++) {
						bool found;
						error = target.GetOwnValue(evaluator, target, source.ToString(format), out found, out value);
						if (error != null) {
							return evaluator.NullToUndefined(error);
						}
						if (found) {
							error = target.SetValue(evaluator, destination, value);
							if (error != null) {
								return evaluator.NullToUndefined(error);
							}
						} else {
							// A hole at the source is carried over by deleting the destination
							// key, so no stale value is left there.
							target.Delete(destination.ToString(format));
						}
					}
					// The keys from the new end up to the old length now lie past the end and are
					// deleted.
					for (; destination < length; destination++) {
						target.Delete(destination.ToString(format));
					}
				} else if (insertCount > deleteCount) {
					// Growing case: elements move toward higher indices, so the copy runs backward
					// from the end and no source is overwritten before it is read.
					uint destination = length - deleteCount + insertCount;
					uint source = length;
					while (source > start + deleteCount) {
						source--;
						destination--;
						bool found;
						error = target.GetOwnValue(evaluator, target, source.ToString(format), out found, out value);
						if (error != null) {
							return evaluator.NullToUndefined(error);
						}
						if (found) {
							error = target.SetValue(evaluator, destination, value);
							if (error != null) {
								return evaluator.NullToUndefined(error);
							}
						} else {
							target.Delete(destination.ToString(format));
						}
					}
				}
				// The inserted arguments fill the gap that starts at start, the third argument
				// first.
				for (uint index = 2u, destination = start; index < argumentCount; index++, destination++) {
					error = args.GetArgument(evaluator, index, out value) ?? target.SetValue(evaluator, destination, value);
					if (error != null) {
						return evaluator.NullToUndefined(error);
					}
				}
				// The length is written last, after every element move. If an earlier step fails,
				// target keeps its old length.
				error = target.SetValue(evaluator, ManifestStrings.ResolveString(-42049091), length - deleteCount + insertCount);
				if (error != null) {
					return evaluator.NullToUndefined(error);
				}
				return evaluator.PushOrNull(removed);
			}
			/// <summary>
			/// Prepends every argument to target. It shifts the existing elements up by the
			/// argument count, writes the arguments at keys 0 and upward, stores the new length and
			/// returns it. Example: [a, b] with arguments (x, y) becomes [x, y, a, b] with length
			/// 4.
			/// </summary>
			private Expression2 RotateRight(Evaluator2 evaluator, ref CallArgs args) {
				Expression2 error;
				ScriptObject target = args.GetTarget();
				if (target == null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42047703), ManifestStrings.ResolveString(-42049117));
				}
				uint length = 0u;
				Expression2 value;
				ScriptObject holder;
				error = target.GetValue(evaluator, target, ManifestStrings.ResolveString(-42049091), out value, out holder) ?? value.ToUInt(evaluator, out length);
				if (error != null) {
					return evaluator.NullToUndefined(error);
				}
				uint argumentCount = args.GetArgumentCount();
				if (argumentCount <= 0u) {
					// With no arguments, target is left untouched and the current length is
					// returned.
					return evaluator.PushUnsigned(length);
				}
				uint shift = argumentCount;
				// This checks that length + argumentCount fits in a uint before any element is
				// moved.
				if (shift > uint.MaxValue - length) {
					return evaluator.CreateBracePairError(true, ManifestStrings.ResolveString(-42047703), ManifestStrings.ResolveString(-42049117));
				}
				NumberFormatInfo format = NumberFormatInfo.InvariantInfo;
				uint source = length;
				uint destination = length + shift;
				// The copy runs backward so that each element is read before a higher key
				// overwrites it. A hole at the source deletes the matching destination key.
				while (source > 0u) {
					source--;
					destination--;
					bool found;
					error = target.GetOwnValue(evaluator, target, source.ToString(format), out found, out value);
					if (error != null) {
						return evaluator.NullToUndefined(error);
					}
					if (found) {
						error = target.SetValue(evaluator, destination, value);
						if (error != null) {
							return evaluator.NullToUndefined(error);
						}
					} else {
						target.Delete(destination.ToString(format));
					}
				}
				for (uint index = 0u; index < argumentCount; index++) {
					error = args.GetArgument(evaluator, index, out value) ?? target.SetValue(evaluator, index, value);
					if (error != null) {
						return evaluator.NullToUndefined(error);
					}
				}
				error = target.SetValue(evaluator, ManifestStrings.ResolveString(-42049091), length + shift);
				if (error != null) {
					return evaluator.NullToUndefined(error);
				}
				return evaluator.PushUnsigned(length + shift);
			}
			/// <summary>
			/// Compares element values either as numbers or as strings. Missing slots (null) sort
			/// last and Undefined sorts just before them. Flags: bit 16 selects numeric order, bit
			/// 1 ignores case, bit 2 reverses the order, and bit 4 throws when two elements tie.
			/// </summary>
			internal sealed class ValueComparer : IComparer<Expression2> {
				private Evaluator2 context;
				private int flags;
				public ValueComparer(Evaluator2 context, int flags) {
					this.context = context;
					this.flags = flags;
				}
				public int Compare(Expression2 left, Expression2 right) {
					// Identical references tie. Under bit 4 this counts as a duplicate too, so the
					// same object appearing twice makes the sort fail.
					if (ReferenceEquals(left, right)) {
						if ((flags & 4) != 0) {
							throw new ScriptException(ManifestStrings.ResolveString(-42049138));
						}
						return 0;
					}
					// Nulls and Undefined are ordered before the reversal step runs, so they stay
					// at the end even when bit 2 reverses the order.
					if (left == null) {
						return 1;
					}
					if (right == null) {
						return -1;
					}
					if (ReferenceEquals(left, Undefined.Instance)) {
						return 1;
					}
					if (ReferenceEquals(right, Undefined.Instance)) {
						return -1;
					}
					int result;
					Expression2 error;
					if ((flags & 16) != 0) {
						double leftNumber;
						error = left.ToNumber(context, out leftNumber);
						if (error != null) {
							throw new ScriptException(ManifestStrings.ResolveString(-42049129), error);
						}
						double rightNumber;
						error = right.ToNumber(context, out rightNumber);
						if (error != null) {
							throw new ScriptException(ManifestStrings.ResolveString(-42049129), error);
						}
						// A NaN value makes both tests false and yields 0. Under bit 4, a NaN
						// element therefore triggers the tie error.
						result = leftNumber < rightNumber ? -1 : leftNumber > rightNumber ? 1 : 0;
					} else {
						string leftText;
						error = left.ToText(context, out leftText);
						if (error != null) {
							throw new ScriptException(ManifestStrings.ResolveString(-42047960), error);
						}
						string rightText;
						error = right.ToText(context, out rightText);
						if (error != null) {
							throw new ScriptException(ManifestStrings.ResolveString(-42047960), error);
						}
						if ((flags & 1) != 0) {
							// Case-insensitive order compares with OrdinalIgnoreCase, so "B" and
							// "b" tie while "a" still sorts before "B".
							result = string.Compare(leftText, rightText, StringComparison.OrdinalIgnoreCase);
						} else {
							result = string.CompareOrdinal(leftText, rightText);
						}
					}
					if (result == 0 && (flags & 4) != 0) {
						throw new ScriptException(ManifestStrings.ResolveString(-42049138));
					}
					// The sign is flipped only after the tie check, so reversing the order never
					// hides a duplicate.
					if ((flags & 2) != 0) {
						result = -result;
					}
					return result;
				}
			}
			/// <summary>
			/// Compares objects by a list of property names held in pathRoot at keys "0" to
			/// depth-1. The first property whose values differ decides the order. Missing
			/// properties sort last, then Undefined values, then anything that is not an object.
			/// The flag bits mean the same as in ValueComparer.
			/// </summary>
			internal sealed class PathComparer : IComparer<Expression2> {
				private Evaluator2 context;
				private int flags;
				private ScriptObject pathRoot;
				private uint depth;
				public PathComparer(Evaluator2 context, int flags, ScriptObject pathRoot, uint depth) {
					this.context = context;
					this.flags = flags;
					this.pathRoot = pathRoot;
					this.depth = depth;
				}
				public int Compare(Expression2 left, Expression2 right) {
					if (ReferenceEquals(left, right)) {
						if ((flags & 4) != 0) {
							throw new ScriptException(ManifestStrings.ResolveString(-42049138));
						}
						return 0;
					}
					if (left == null) {
						return 1;
					}
					if (right == null) {
						return -1;
					}
					if (ReferenceEquals(left, Undefined.Instance)) {
						return 1;
					}
					if (ReferenceEquals(right, Undefined.Instance)) {
						return -1;
					}
					// Values that are not script objects get null here. Two of them tie, and a
					// non-object sorts after any object.
					ScriptObject leftObject = left as ScriptObject;
					ScriptObject rightObject = right as ScriptObject;
					if (ReferenceEquals(leftObject, rightObject)) {
						if ((flags & 4) != 0) {
							throw new ScriptException(ManifestStrings.ResolveString(-42049138));
						}
						return 0;
					}
					if (leftObject == null) {
						return 1;
					}
					if (rightObject == null) {
						return -1;
					}
					NumberFormatInfo format = NumberFormatInfo.InvariantInfo;
					for (uint level = 0u; level < depth; level++) {
						Expression2 error;
						Expression2 key;
						ScriptObject holder;
						// The key list is read again on every comparison, so changing pathRoot
						// while a sort runs changes the ordering partway through.
						error = pathRoot.GetValue(context, pathRoot, level.ToString(format), out key, out holder);
						if (error != null) {
							throw new ScriptException(ManifestStrings.ResolveString(-42047846), error);
						}
						// Undefined entries in the key list are skipped instead of being used as
						// property names.
						if (ReferenceEquals(key, Undefined.Instance)) {
							continue;
						}
						string name;
						error = key.ToText(context, out name);
						if (error != null) {
							throw new ScriptException(ManifestStrings.ResolveString(-42047960), error);
						}
						bool found;
						Expression2 leftValue;
						// Only own properties take part. A value inherited from a prototype counts
						// as missing.
						error = leftObject.GetOwnValue(context, leftObject, name, out found, out leftValue);
						if (error != null) {
							throw new ScriptException(ManifestStrings.ResolveString(-42047846), error);
						}
						if (!found) {
							leftValue = null;
						}
						Expression2 rightValue;
						error = rightObject.GetOwnValue(context, rightObject, name, out found, out rightValue);
						if (error != null) {
							throw new ScriptException(ManifestStrings.ResolveString(-42047846), error);
						}
						if (!found) {
							rightValue = null;
						}
						// The same value, or the same absence, on both sides moves on to the next
						// key.
						if (ReferenceEquals(leftValue, rightValue)) {
							continue;
						}
						if (leftValue == null) {
							return 1;
						}
						if (rightValue == null) {
							return -1;
						}
						if (ReferenceEquals(leftValue, Undefined.Instance)) {
							return 1;
						}
						if (ReferenceEquals(rightValue, Undefined.Instance)) {
							return -1;
						}
						int result;
						if ((flags & 16) != 0) {
							double leftNumber, rightNumber;
							error = leftValue.ToNumber(context, out leftNumber);
							if (error != null) {
								throw new ScriptException(ManifestStrings.ResolveString(-42049129), error);
							}
							error = rightValue.ToNumber(context, out rightNumber);
							if (error != null) {
								throw new ScriptException(ManifestStrings.ResolveString(-42049129), error);
							}
							result = leftNumber < rightNumber ? -1 : leftNumber > rightNumber ? 1 : 0;
						} else {
							string leftText, rightText;
							error = leftValue.ToText(context, out leftText);
							if (error != null) {
								throw new ScriptException(ManifestStrings.ResolveString(-42047960), error);
							}
							error = rightValue.ToText(context, out rightText);
							if (error != null) {
								throw new ScriptException(ManifestStrings.ResolveString(-42047960), error);
							}
							if ((flags & 1) != 0) {
								result = string.Compare(leftText, rightText, StringComparison.OrdinalIgnoreCase);
							} else {
								result = string.CompareOrdinal(leftText, rightText);
							}
						}
						// Reversal applies only to the deciding key's result. Missing and
						// Undefined property values keep their after-value position in both
						// directions.
						if (result != 0) {
							if ((flags & 2) != 0) {
								result = -result;
							}
							return result;
						}
					}
					// All keys tied: under bit 4 the elements count as duplicates, otherwise they
					// compare equal.
					if ((flags & 4) != 0) {
						throw new ScriptException(ManifestStrings.ResolveString(-42049138));
					}
					return 0;
				}
			}
			/// <summary>
			/// Orders elements by calling a script function with the pair and reading the sign of
			/// its numeric return value. Nulls and Undefined are handled before the call, so the
			/// function never receives them.
			/// </summary>
			internal sealed class ExpressionComparer : IComparer<Expression2> {
				private Evaluator2 context;
				private int flags;
				private FunctionObject expression;
				private Expression2[] arguments;
				private ArgumentList argumentList;
				public ExpressionComparer(Evaluator2 context, int flags, FunctionObject expression) {
					this.context = context;
					this.flags = flags;
					this.expression = expression;
					// One two-slot argument array is created per comparer and refilled on every
					// call, which avoids allocating per comparison. This means a single instance
					// should not be used by two sorts at the same time.
					arguments = new Expression2[2];
					argumentList = new ArgumentList(arguments, 0u);
				}
				public int Compare(Expression2 left, Expression2 right) {
					if (ReferenceEquals(left, right)) {
						if ((flags & 4) != 0) {
							throw new ScriptException(ManifestStrings.ResolveString(-42049138));
						}
						return 0;
					}
					if (left == null) {
						return 1;
					}
					if (right == null) {
						return -1;
					}
					if (ReferenceEquals(left, Undefined.Instance)) {
						return 1;
					}
					if (ReferenceEquals(right, Undefined.Instance)) {
						return -1;
					}
					arguments[0] = left;
					arguments[1] = right;
					Expression2 error = expression.Invoke(context, argumentList);
					if (error != null) {
						throw new ScriptException(ManifestStrings.ResolveString(-42047891), error);
					}
					Expression2 returned;
					// The function's return value is popped from the evaluator's stack. The Invoke
					// error only covers the call itself.
					error = context.PopValue(out returned);
					if (error != null) {
						throw new ScriptException(ManifestStrings.ResolveString(-42047920), error);
					}
					double number;
					error = returned.ToNumber(context, out number);
					if (error != null) {
						throw new ScriptException(ManifestStrings.ResolveString(-42049129), error);
					}
					// Only the sign of the result is used: 3.7 gives 1, -0.5 gives -1, and 0 or
					// NaN gives 0, which counts as a tie.
					int result = number > 0d ? 1 : number < 0d ? -1 : 0;
					if (result == 0 && (flags & 4) != 0) {
						throw new ScriptException(ManifestStrings.ResolveString(-42049138));
					}
					if ((flags & 2) != 0) {
						result = -result;
					}
					return result;
				}
			}
		}
	}

	internal partial class DocumentValue : ScriptObject, IXmlNodeProvider {
		/// <summary>
		/// The wrapped document. Load parses into it, and LoadRemote replaces it with a new empty
		/// XmlDocument.
		/// </summary>
		private XmlDocument document;
		/// <summary>
		/// The declaration text stored by SetXmlDeclaration. The getter uses it only when the
		/// document has no declaration node as its first child.
		/// </summary>
		private string declarationText;
		/// <summary>
		/// The doctype text stored by SetDocType. The getter uses it only when the document has no
		/// DocumentType node.
		/// </summary>
		private string docTypeText;
		/// <summary>
		/// The script-visible whitespace setting. Load reads it only while parsing.
		/// </summary>
		private bool preserveWhitespace;
		/// <summary>
		/// Becomes true after any Load or LoadRemote call that gets past argument reading, whatever
		/// the parse result.
		/// </summary>
		private bool loaded;
		/// <summary>
		/// The size of the last loaded text in bytes, or 0 when there was no argument. Both byte
		/// getters report this value.
		/// </summary>
		private int byteLength;
		/// <summary>
		/// The result of the last load, which the load-status getter exposes as an int.
		/// </summary>
		private LoadStatus loadStatus;

		protected DocumentValue(Realm realm, ScriptObject parent, FunctionObject function) : base(realm, parent, function) {
		}
		/// <summary>
		/// The document's PreserveWhitespace is set to true here. Load changes it only for the
		/// duration of a parse and restores it afterward.
		/// </summary>
		public DocumentValue(ConversionContext context, XmlDocument document) : base(context.CreateContext(), context.matrixOps, context.sourceFunction) {
			document.PreserveWhitespace = true;
			this.document = document;
		}
		public DocumentValue(ConversionContext context) : this(context, new XmlDocument()) {
		}
		/// <summary>
		/// Builds the prototype that holds the shared accessors and methods, not a document
		/// instance.
		/// </summary>
		public static DocumentValue Create(Realm realm, FunctionObject function, XmlAttributeHost parent) {
			return new DocumentPrototype(realm, function, parent);
		}
		XmlNode IXmlNodeProvider.GetXmlNode() {
			return document;
		}
		/// <summary>
		/// Parses the first argument's text into the document, records the status, marks the object
		/// loaded and calls the handler property if it is a function. With optional set, a missing
		/// or Undefined argument returns null and changes nothing. Otherwise a missing argument
		/// records Failed with zero bytes and still runs the handler.
		/// </summary>
		public Expression2 Load(Evaluator2 evaluator, ref CallArgs args, bool optional) {
			Expression2 error, value;
			if (args.GetArgumentCount() <= 0u) {
				if (optional) {
					return null;
				}
				loadStatus = LoadStatus.Failed;
				byteLength = 0;
			} else {
				error = args.GetArgument(evaluator, 0u, out value);
				if (error != null) {
					return error;
				}
				if (optional && ReferenceEquals(value, Undefined.Instance)) {
					return null;
				}
				string text;
				error = value.ToText(evaluator, out text);
				if (error != null) {
					return error;
				}
				// The document's own whitespace flag is saved and restored in finally, so a parse
				// failure cannot leave it changed.
				bool previous = document.PreserveWhitespace;
				try {
					document.PreserveWhitespace = !preserveWhitespace;
					// Without a resolver, LoadXml does not fetch external resources that the text
					// refers to.
					document.XmlResolver = null;
					// Any parse exception is caught, and only the status records it. Text that
					// fails to parse returns no error to the script.
					document.LoadXml(text);
					loadStatus = LoadStatus.Ok;
				} catch (OutOfMemoryException) {
					loadStatus = LoadStatus.OutOfMemory;
				} catch {
					loadStatus = LoadStatus.Failed;
				} finally {
					document.PreserveWhitespace = previous;
				}
				// The byte count is the UTF-16 length times the platform character size. For
				// example, 10 characters at 2 bytes each gives 20, even when the parse failed.
				byteLength = text.Length * Marshal.SystemDefaultCharSize;
			}
			loaded = true;
			ScriptObject holder;
			// The handler is looked up through the normal property chain. If the value is not a
			// function, Load returns null without calling anything.
			error = GetValue(evaluator, this, ManifestStrings.ResolveString(-42053634), out value, out holder);
			if (error != null) {
				return error;
			}
			FunctionObject handler = value as FunctionObject;
			if (handler == null) {
				return null;
			}
			// The handler runs with this document as the receiver and one boolean argument that is
			// true only when the parse succeeded.
			CallArgs callArgs = new CallArgs(new ArgumentBinding(holder.Parent, this), new ArgumentList(new Expression2[] { BooleanValue2.FromBool(loadStatus == LoadStatus.Ok) }, 0u));
			error = handler.Invoke(evaluator, ref callArgs);
			// A non-null result from the call is passed back as is. Otherwise DiscardValue removes
			// the handler's return value from the evaluator stack.
			if (!evaluator.IsNullValue(error)) {
				return error;
			}
			return evaluator.DiscardValue() ?? error;
		}

		internal sealed class DocumentPrototype : DocumentValue {
			public DocumentPrototype(Realm realm, FunctionObject function, ScriptObject parent) : base(realm, parent, null) {
				// Each property is DontEnum and DontDelete. The getter-only accessors and the
				// methods are also read-only, so scripts cannot replace them on the prototype.
				AddMember(ManifestStrings.ResolveString(-42053864), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(GetDocType), new FunctionObject.AccessorFunction(SetDocType)), PropertyFlags.DontEnum | PropertyFlags.DontDelete);
				AddMember(ManifestStrings.ResolveString(-42053778), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(GetPreserveWhitespace), new FunctionObject.AccessorFunction(SetPreserveWhitespace)), PropertyFlags.DontEnum | PropertyFlags.DontDelete);
				AddMember(ManifestStrings.ResolveString(-42053764), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(GetLoaded), null), PropertyFlags.DontEnum | PropertyFlags.DontDelete | PropertyFlags.ReadOnlyFlag);
				AddMember(ManifestStrings.ResolveString(-42053815), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(GetLoadStatus), null), PropertyFlags.DontEnum | PropertyFlags.DontDelete | PropertyFlags.ReadOnlyFlag);
				AddMember(ManifestStrings.ResolveString(-42053798), new Evaluator.PairEvaluator(realm, function, new FunctionObject.AccessorFunction(GetXmlDeclaration), new FunctionObject.AccessorFunction(SetXmlDeclaration)), PropertyFlags.DontEnum | PropertyFlags.DontDelete);
				AddMember(ManifestStrings.ResolveString(-42053804), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(CreateElement), 1), PropertyFlags.DontEnum | PropertyFlags.DontDelete | PropertyFlags.ReadOnlyFlag);
				AddMember(ManifestStrings.ResolveString(-42053704), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(CreateTextNode), 1), PropertyFlags.DontEnum | PropertyFlags.DontDelete | PropertyFlags.ReadOnlyFlag);
				AddMember(ManifestStrings.ResolveString(-42044936), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(GetBytesTotal), 0), PropertyFlags.DontEnum | PropertyFlags.DontDelete | PropertyFlags.ReadOnlyFlag);
				AddMember(ManifestStrings.ResolveString(-42045036), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(GetBytesLoaded), 0), PropertyFlags.DontEnum | PropertyFlags.DontDelete | PropertyFlags.ReadOnlyFlag);
				AddMember(ManifestStrings.ResolveString(-42053747), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(LoadRemote), 1), PropertyFlags.DontEnum | PropertyFlags.DontDelete | PropertyFlags.ReadOnlyFlag);
				AddMember(ManifestStrings.ResolveString(-42053736), new FunctionObject.CallDef(realm, function, new FunctionObject.AccessorFunction(ParseXml), 1), PropertyFlags.DontEnum | PropertyFlags.DontDelete | PropertyFlags.ReadOnlyFlag);
			}
			/// <summary>
			/// Returns null when the target resolves to no DocumentValue. The node-creating methods
			/// treat that as an error.
			/// </summary>
			private static XmlDocument GetXmlDocument(ScriptObject target) {
				DocumentValue owner = GetDocument(target);
				if (owner != null) {
					return owner.document;
				}
				return null;
			}
			private Expression2 GetDocType(Evaluator2 evaluator, ref CallArgs args) {
				DocumentValue owner = GetDocument(args.GetTarget());
				if (owner == null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42053653), ManifestStrings.ResolveString(-42053864));
				}
				// A parsed DOCTYPE node takes priority over stored text. With neither, the getter
				// returns null.
				XmlDocumentType docType = owner.document.DocumentType;
				if (docType != null) {
					return evaluator.PushString(docType.OuterXml);
				}
				if (owner.docTypeText != null) {
					return evaluator.PushString(owner.docTypeText);
				}
				return evaluator.PushNull();
			}
			private Expression2 SetDocType(Evaluator2 evaluator, ref CallArgs args) {
				Expression2 error;
				DocumentValue owner = GetDocument(args.GetTarget());
				if (owner == null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42053653), ManifestStrings.ResolveString(-42053864));
				}
				string text = null;
				// A missing or Undefined argument leaves text null, which clears the stored
				// doctype.
				if (args.GetArgumentCount() > 0u) {
					Expression2 value;
					error = args.GetArgument(evaluator, 0u, out value);
					if (error != null) {
						return evaluator.NullToUndefined(error);
					}
					if (!ReferenceEquals(value, Undefined.Instance)) {
						error = value.ToText(evaluator, out text);
						if (error != null) {
							return evaluator.NullToUndefined(error);
						}
					}
				}
				// Any parsed DOCTYPE node is removed, so the getter returns the newly stored text
				// from now on.
				XmlDocumentType docType = owner.document.DocumentType;
				if (docType != null) {
					owner.document.RemoveChild(docType);
				}
				owner.docTypeText = text;
				return evaluator.PushNull();
			}
			private Expression2 GetPreserveWhitespace(Evaluator2 evaluator, ref CallArgs args) {
				DocumentValue owner = GetDocument(args.GetTarget());
				if (owner == null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42053653), ManifestStrings.ResolveString(-42053778));
				}
				return evaluator.PushBool(owner.preserveWhitespace);
			}
			private Expression2 SetPreserveWhitespace(Evaluator2 evaluator, ref CallArgs args) {
				DocumentValue owner = GetDocument(args.GetTarget());
				if (owner == null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42053653), ManifestStrings.ResolveString(-42053778));
				}
				if (args.GetArgumentCount() <= 0u) {
					// With no argument, the flag takes Undefined's boolean value.
					owner.preserveWhitespace = Undefined.Instance.ToBool();
				} else {
					Expression2 value;
					Expression2 error = args.GetArgument(evaluator, 0u, out value);
					if (error != null) {
						return evaluator.NullToUndefined(error);
					}
					owner.preserveWhitespace = value.ToBool();
				}
				return evaluator.PushNull();
			}
			private Expression2 GetLoaded(Evaluator2 evaluator, ref CallArgs args) {
				DocumentValue owner = GetDocument(args.GetTarget());
				if (owner == null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42053653), ManifestStrings.ResolveString(-42053764));
				}
				return evaluator.PushBool(owner.loaded);
			}
			private Expression2 GetLoadStatus(Evaluator2 evaluator, ref CallArgs args) {
				DocumentValue owner = GetDocument(args.GetTarget());
				if (owner == null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42053653), ManifestStrings.ResolveString(-42053764));
				}
				return evaluator.PushInt((int)owner.loadStatus);
			}
			private Expression2 GetXmlDeclaration(Evaluator2 evaluator, ref CallArgs args) {
				DocumentValue owner = GetDocument(args.GetTarget());
				if (owner == null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42053653), ManifestStrings.ResolveString(-42053798));
				}
				// Only a declaration that is the document's first child is found. Otherwise the
				// stored text or null is returned.
				XmlDeclaration declaration = owner.document.FirstChild as XmlDeclaration;
				if (declaration != null) {
					return evaluator.PushString(declaration.OuterXml);
				}
				if (owner.declarationText != null) {
					return evaluator.PushString(owner.declarationText);
				}
				return evaluator.PushNull();
			}
			private Expression2 SetXmlDeclaration(Evaluator2 evaluator, ref CallArgs args) {
				Expression2 error;
				DocumentValue owner = GetDocument(args.GetTarget());
				if (owner == null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42053653), ManifestStrings.ResolveString(-42053798));
				}
				string text = null;
				if (args.GetArgumentCount() > 0u) {
					Expression2 value;
					error = args.GetArgument(evaluator, 0u, out value);
					if (error != null) {
						return evaluator.NullToUndefined(error);
					}
					if (!ReferenceEquals(value, Undefined.Instance)) {
						error = value.ToText(evaluator, out text);
						if (error != null) {
							return evaluator.NullToUndefined(error);
						}
					}
				}
				// The parsed declaration node is removed so the stored text replaces it, and a
				// missing or Undefined argument stores null.
				XmlDeclaration declaration = owner.document.FirstChild as XmlDeclaration;
				if (declaration != null) {
					owner.document.RemoveChild(declaration);
				}
				owner.declarationText = text;
				return evaluator.PushNull();
			}
			private Expression2 CreateElement(Evaluator2 evaluator, ref CallArgs args) {
				XmlDocument xml = GetXmlDocument(args.GetTarget());
				if (xml == null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42053653), ManifestStrings.ResolveString(-42053804));
				}
				string name;
				if (args.GetArgumentCount() <= 0u) {
					// With no argument, Undefined's text is used as the element name.
					name = Undefined.Instance.GetText(evaluator.GetEnvironment());
				} else {
					name = null;
					Expression2 value;
					Expression2 error = args.GetArgument(evaluator, 0u, out value) ?? value.ToText(evaluator, out name);
					if (error != null) {
						return evaluator.NullToUndefined(error);
					}
				}
				XmlElement element;
				// XmlDocument.CreateElement throws for a name that is not a valid XML name. The
				// catch reports that as a script error instead.
				try {
					element = xml.CreateElement(name);
				} catch {
					return evaluator.CreateNamedPairError(true, ManifestStrings.ResolveString(-42053653), ManifestStrings.ResolveString(-42053804));
				}
				// The new node is wrapped but not attached. It stays outside the document tree
				// until something inserts it.
				return evaluator.PushOrNull(new XmlAttributeHost(evaluator.GetEnvironment(), element));
			}
			private Expression2 CreateTextNode(Evaluator2 evaluator, ref CallArgs args) {
				XmlDocument xml = GetXmlDocument(args.GetTarget());
				if (xml == null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42053653), ManifestStrings.ResolveString(-42053704));
				}
				string text;
				if (args.GetArgumentCount() <= 0u) {
					// With no argument, Undefined's text becomes the node's content.
					text = Undefined.Instance.GetText(evaluator.GetEnvironment());
				} else {
					text = null;
					Expression2 value;
					Expression2 error = args.GetArgument(evaluator, 0u, out value) ?? value.ToText(evaluator, out text);
					if (error != null) {
						return evaluator.NullToUndefined(error);
					}
				}
				XmlText node;
				try {
					node = xml.CreateTextNode(text);
				} catch {
					return evaluator.CreateNamedPairError(true, ManifestStrings.ResolveString(-42053653), ManifestStrings.ResolveString(-42053704));
				}
				// The text node is wrapped unattached, just like elements.
				return evaluator.PushOrNull(new XmlAttributeHost(evaluator.GetEnvironment(), node));
			}
			/// <summary>
			/// This getter and GetBytesLoaded both return byteLength, so the two always report the
			/// same number.
			/// </summary>
			private Expression2 GetBytesTotal(Evaluator2 evaluator, ref CallArgs args) {
				DocumentValue owner = GetDocument(args.GetTarget());
				if (owner == null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42053653), ManifestStrings.ResolveString(-42044936));
				}
				return evaluator.PushInt(owner.byteLength);
			}
			private Expression2 GetBytesLoaded(Evaluator2 evaluator, ref CallArgs args) {
				DocumentValue owner = GetDocument(args.GetTarget());
				if (owner == null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42053653), ManifestStrings.ResolveString(-42045036));
				}
				return evaluator.PushInt(owner.byteLength);
			}
			/// <summary>
			/// Sets a new empty XmlDocument and records Failed with zero bytes. A missing argument
			/// records the same status. It then marks the object loaded and calls the handler
			/// property with false, just as Load does.
			/// </summary>
			private Expression2 LoadRemote(Evaluator2 evaluator, ref CallArgs args) {
				DocumentValue owner = GetDocument(args.GetTarget());
				if (owner == null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42053653), ManifestStrings.ResolveString(-42053736));
				}
				Expression2 value, error;
				ScriptObject holder;
				if (args.GetArgumentCount() <= 0u) {
					owner.loadStatus = LoadStatus.Failed;
					owner.byteLength = 0;
				} else {
					error = args.GetArgument(evaluator, 0u, out value);
					if (error != null) {
						return error;
					}
					string source;
					error = value.ToText(evaluator, out source);
					if (error != null) {
						return error;
					}
					owner.document = new XmlDocument();
					owner.loadStatus = LoadStatus.Failed;
					owner.byteLength = 0;
				}
				owner.loaded = true;
				error = owner.GetValue(evaluator, owner, ManifestStrings.ResolveString(-42053634), out value, out holder);
				if (error != null) {
					return error;
				}
				FunctionObject handler = value as FunctionObject;
				if (handler == null) {
					return evaluator.PushNull();
				}
				// The handler sees loadStatus as set above, so it receives true only if loadStatus
				// is Ok.
				CallArgs callArgs = new CallArgs(new ArgumentBinding(holder.Parent, owner), new ArgumentList(new Expression2[] { BooleanValue2.FromBool(owner.loadStatus == LoadStatus.Ok) }, 0u));
				error = handler.Invoke(evaluator, ref callArgs);
				if (!evaluator.IsNullValue(error)) {
					return error;
				}
				// DiscardValue drops the handler's return value, and then null is pushed as this
				// method's result.
				error = evaluator.DiscardValue() ?? error;
				if (error != null) {
					return evaluator.NullToUndefined(error);
				}
				return evaluator.PushNull();
			}
			/// <summary>
			/// Calls Load with optional set to false. A missing argument therefore still records
			/// Failed and runs the handler, and a parse failure shows up only in the status.
			/// </summary>
			private Expression2 ParseXml(Evaluator2 evaluator, ref CallArgs args) {
				DocumentValue owner = GetDocument(args.GetTarget());
				if (owner == null) {
					return evaluator.CreateQuotedPairError(true, ManifestStrings.ResolveString(-42053653), ManifestStrings.ResolveString(-42053736));
				}
				Expression2 error = owner.Load(evaluator, ref args, false);
				if (error != null) {
					return evaluator.NullToUndefined(error);
				}
				return evaluator.PushNull();
			}
		}
	}
}
