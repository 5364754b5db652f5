/*
 * Binds call arguments into a function template's named parameters and an arguments object, and
 * builds the global scope of the expression runtime together with its native helper callbacks.
 * BindRowValues copies positional values either into register slots chosen through a register map
 * or into members on the template. It then evaluates sparse entries from an argument range and its
 * parent scopes for positions that the dense element array does not cover. The ConversionContext
 * constructor creates a realm, a root scope and a function factory first, because every prototype
 * and constructor after them takes those as inputs. It then registers constructors, nested package
 * objects, constants and native callbacks under read-only, non-enumerable, non-deletable flags.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

internal abstract partial class Expression2 : RegisterOperandBase
{
	internal sealed partial class FunctionTemplate : Expression2.ScriptObject
	{
		/// <summary>
		/// Parameters stored as members on the template are hidden from enumeration and cannot be
		/// deleted, but stay writable, unlike BuiltinFlags further down, which also adds
		/// ReadOnlyFlag.
		/// </summary>
		private const Expression2.ScriptObject.PropertyFlags ArgumentFlags = Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete;

		/// <summary>
		/// Returns null on success with argumentsObject set, or the first error from evaluating a
		/// range entry or setting a member, with argumentsObject null. Parameter i goes to
		/// registers[registerMap[i]] only when the map is not null and its entry lies in
		/// 1..registers.Length-1. A map entry of 0 or one out of range falls back to a member named
		/// columnNames[i]. A non-null registerMap must hold at least columnNames.Length entries.
		/// </summary>
		private Expression2 BindRowValues(Evaluator2 evaluator, Expression2.ArgumentList arguments, Expression2.FunctionObject callee, Expression2.FunctionObject caller, out Expression2.ArgumentsObject argumentsObject, Expression2[] registers, byte[] registerMap)
		{
			uint inheritedIndex;
			uint ownIndex;
			uint offset;
			uint namedCount;
			uint index;
			uint slotCount;
			Expression2[] slots;
			Expression2 ownError;
			Expression2 inheritedError;
			uint available;
			int nameIndex;
			uint remaining;
			// The arguments object is built before any branch so that even the empty-call path
			// below returns one.
			Expression2.ArgumentsObject result = new Expression2.ArgumentsObject(evaluator.GetEnvironment(), this, callee, caller);
			uint argumentCount;
			// With no argument list, or a zero count, the result is an empty arguments object and
			// every named parameter is reset to Undefined.
			if ((arguments == null) || ((argumentCount = arguments.Count()) <= 0u))
			{
				for (nameIndex = 0; nameIndex < this.columnNames.Length; nameIndex++)
				{
					if ((registerMap == null) || (registerMap[nameIndex] <= 0) || (registerMap[nameIndex] >= registers.Length))
					{
						this.SetMember(this.columnNames[nameIndex], Expression2.Undefined.Instance, ArgumentFlags);
					}
					else
					{
						registers[registerMap[nameIndex]] = Expression2.Undefined.Instance;
					}
				}
				// Records zero total arguments, zero named ones and an empty slot array.
				result.SetArgumentValues(0u, 0u, new Expression2[(int)0u]);
				argumentsObject = result;
				return null;
			}
			// Offset is where this call's values begin inside the shared element array; every
			// position below is relative to it.
			offset = arguments.GetOffset();
			// Named parameters that can receive a value, e.g. 5 arguments and 3 names give 3,
			// while 2 arguments and 3 names give 2.
			namedCount = Math.Min(argumentCount, (uint)(this.columnNames.Length));
			Expression2[] elements = arguments.GetElements();
			List<uint> assigned;
			uint extraIndex;
			Expression2.ArrayObject2 range;
			uint fillIndex;
			uint namedFill;
			uint tailIndex;
			NumberFormatInfo invariant;
			Expression2.ScriptObject scope;
			int sortedCount;
			Expression2 ownValue;
			Expression2 inheritedValue;
			// With no dense elements from offset on, every value must come from the range lookup
			// further down.
			if ((elements == null) || (offset >= (uint)(elements.Length)))
			{
				// Zero available marks every position 0..argumentCount-1 as sparse for the range
				// pass.
				available = 0u;
				for (nameIndex = 0; nameIndex < this.columnNames.Length; nameIndex++)
				{
					if ((registerMap == null) || (registerMap[nameIndex] <= 0) || (registerMap[nameIndex] >= registers.Length))
					{
						this.SetMember(this.columnNames[nameIndex], Expression2.Undefined.Instance, ArgumentFlags);
					}
					else
					{
						registers[registerMap[nameIndex]] = Expression2.Undefined.Instance;
					}
				}
				// Here the slots are Undefined placeholders for the named positions only; later
				// sparse positions at or past namedCount go through result.SetValue.
				slotCount = namedCount;
				slots = new Expression2[(int)slotCount];
				for (fillIndex = 0u; fillIndex < slotCount; fillIndex++)
				{
					slots[(int)fillIndex] = Expression2.Undefined.Instance;
				}
			}
			else
			{
				// Dense elements left from offset to the end of the array; this can exceed
				// argumentCount, so copies are capped below.
				available = (uint)(elements.Length) - offset;
				uint copyCount = Math.Min(namedCount, available);
				for (index = 0u; index < copyCount; index++)
				{
					if ((registerMap == null) || (registerMap[(int)index] <= 0) || (registerMap[(int)index] >= registers.Length))
					{
						// A null element, a hole, is stored as Undefined.
						this.SetMember(this.columnNames[(int)index], ((elements[(int)(offset + index)]) ?? (Expression2.Undefined.Instance)), ArgumentFlags);
					}
					else
					{
						registers[registerMap[(int)index]] = ((elements[(int)(offset + index)]) ?? (Expression2.Undefined.Instance));
					}
				}
				// Parameters with no dense value are overwritten with Undefined, so every
				// parameter is written on each call.
				for (remaining = copyCount; remaining < (uint)(this.columnNames.Length); remaining++)
				{
					if ((registerMap == null) || (registerMap[(int)remaining] <= 0) || (registerMap[(int)remaining] >= registers.Length))
					{
						this.SetMember(this.columnNames[(int)remaining], Expression2.Undefined.Instance, ArgumentFlags);
					}
					else
					{
						registers[registerMap[(int)remaining]] = Expression2.Undefined.Instance;
					}
				}
				// Slot array size, e.g. 6 arguments, 2 names, 4 available: namedCount 2, slotCount
				// max(2, min(6,4)) = 4. Slots 0..1 become placeholders, 2..3 take elements, and
				// positions 4..5 are left to the range pass.
				slotCount = Math.Max(namedCount, Math.Min(argumentCount, available));
				slots = new Expression2[(int)slotCount];
				// Named positions in slots stay Undefined; their real values live in registers or
				// template members.
				for (namedFill = 0u; namedFill < namedCount; namedFill++)
				{
					slots[(int)namedFill] = Expression2.Undefined.Instance;
				}
				// Extra positions that actually have a dense element, capped by both the slot
				// count and the available elements.
				uint filledCount = Math.Min(slotCount, available);
				for (extraIndex = namedCount; extraIndex < filledCount; extraIndex++)
				{
					slots[(int)extraIndex] = ((elements[(int)(offset + extraIndex)]) ?? (Expression2.Undefined.Instance));
				}
				for (tailIndex = Math.Max(namedCount, filledCount); tailIndex < slotCount; tailIndex++)
				{
					slots[(int)tailIndex] = Expression2.Undefined.Instance;
				}
			}
			// Stores the total count, the named count and the slot array on the arguments object.
			result.SetArgumentValues(argumentCount, namedCount, slots);
			// Positions from available up to argumentCount-1 have no dense element and are looked
			// up in the range's entries.
			if (argumentCount > available)
			{
				range = arguments.GetRange();
				if ((range != null))
				{
					// Keys are parsed with the invariant culture so the same key yields the same
					// position under any current culture.
					invariant = NumberFormatInfo.InvariantInfo;
					// Positions bound so far; a position found in the range itself is not bound
					// again from a parent scope, so nearer entries win.
					assigned = new List<uint>();
					foreach (KeyValuePair<string, ContextPair> entry in range.GetEntries())
					{
						// Only keys that parse as a uint at or after offset count; any other key
						// is skipped.
						if (uint.TryParse(entry.Key, NumberStyles.AllowLeadingSign, invariant, out ownIndex) && (ownIndex >= offset))
						{
							// Rebased to the call, e.g. offset 2 and key "5" give position 3.
							ownIndex -= offset;
							// Only sparse positions inside this call's argument count are
							// evaluated; dense positions were already bound.
							if ((ownIndex < argumentCount) && (ownIndex >= available))
							{
								// The binding pairs the entry context's parent with the range and
								// is passed by reference into Evaluate.
								Expression2.ArgumentBinding ownBinding = new Expression2.ArgumentBinding(entry.Value.Context.Parent, range);
								ownError = entry.Value.Binding.Evaluate(evaluator, ref ownBinding, out ownValue);
								if (ownError != null)
								{
									argumentsObject = null;
									return ownError;
								}
								assigned.Add(ownIndex);
								// Three destinations: a named parameter (register or member), a
								// slot in the array, or a property on the arguments object past
								// the slots.
								if (ownIndex < namedCount)
								{
									if ((registerMap != null) && (registerMap[(int)ownIndex] > 0) && (registerMap[(int)ownIndex] < registers.Length))
									{
										registers[registerMap[(int)ownIndex]] = ownValue;
									}
									else
									{
										ownError = this.SetValue(evaluator, this.columnNames[(int)ownIndex], ownValue);
										if (ownError != null)
										{
											argumentsObject = null;
											return ownError;
										}
									}
								}
								else if (ownIndex < slotCount)
								{
									slots[(int)ownIndex] = ownValue;
								}
								else
								{
									// With offset 0 the key already equals the position and is
									// reused; otherwise the rebased position is formatted with the
									// invariant culture.
									ownError = result.SetValue(evaluator, ownIndex, ((offset == 0u) ? entry.Key : ownIndex.ToString(invariant)), ownValue);
									if (ownError != null)
									{
										argumentsObject = null;
										return ownError;
									}
								}
							}
						}
					}
					// sortedCount is the length of the sorted prefix of assigned, and the binary
					// search looks only inside that prefix. The list is re-sorted at the start of
					// a scope only if it grew, so positions added while walking one scope become
					// searchable from the next scope on.
					sortedCount = 0;
					Comparer<uint> comparer = Comparer<uint>.Default;
					// Walks the range's parents outward; the first scope that supplies a position
					// keeps it.
					for (scope = range.Parent; scope != null; scope = scope.Parent)
					{
						if (assigned.Count > sortedCount)
						{
							assigned.Sort();
							sortedCount = assigned.Count;
						}
						foreach (KeyValuePair<string, ContextPair> inheritedEntry in scope.GetEntries())
						{
							if (uint.TryParse(inheritedEntry.Key, NumberStyles.AllowLeadingSign, invariant, out inheritedIndex) && (inheritedIndex >= offset))
							{
								inheritedIndex -= offset;
								// Same range test as for own entries, plus the requirement that no
								// nearer scope has bound this position.
								if ((inheritedIndex < argumentCount) && (inheritedIndex >= available) && (assigned.BinarySearch(0, sortedCount, inheritedIndex, comparer) < 0))
								{
									// As with own entries, the binding uses the original range,
									// not the parent scope where the entry was found.
									Expression2.ArgumentBinding inheritedBinding = new Expression2.ArgumentBinding(inheritedEntry.Value.Context.Parent, range);
									inheritedError = inheritedEntry.Value.Binding.Evaluate(evaluator, ref inheritedBinding, out inheritedValue);
									if (inheritedError != null)
									{
										argumentsObject = null;
										return inheritedError;
									}
									assigned.Add(inheritedIndex);
									if (inheritedIndex < namedCount)
									{
										if ((registerMap != null) && (registerMap[(int)inheritedIndex] > 0) && (registerMap[(int)inheritedIndex] < registers.Length))
										{
											registers[registerMap[(int)inheritedIndex]] = inheritedValue;
										}
										else
										{
											inheritedError = this.SetValue(evaluator, this.columnNames[(int)inheritedIndex], inheritedValue);
											if (inheritedError != null)
											{
												argumentsObject = null;
												return inheritedError;
											}
										}
									}
									else if (inheritedIndex < slotCount)
									{
										slots[(int)inheritedIndex] = inheritedValue;
									}
									else
									{
										inheritedError = result.SetValue(evaluator, inheritedIndex, ((offset == 0u) ? inheritedEntry.Key : inheritedIndex.ToString(invariant)), inheritedValue);
										if (inheritedError != null)
										{
											argumentsObject = null;
											return inheritedError;
										}
									}
								}
							}
						}
					}
				}
			}
			// Success: every sparse position was evaluated and stored without error.
			argumentsObject = result;
			return null;
		}
		/// <summary>
		/// Reads the parameter at a position by its column name through GetOwnValue; index must be
		/// below columnNames.Length or the array access throws.
		/// </summary>
		internal Expression2 ResolveField(Evaluator2 evaluator, uint index, out bool found, out Expression2 value)
		{
			return this.GetOwnValue(evaluator, this, this.columnNames[(int)index], out found, out value);
		}
		/// <summary>
		/// Same name lookup through GetValue, which also reports the object that holds the value.
		/// </summary>
		internal Expression2 ResolveFieldReference(Evaluator2 evaluator, uint index, out Expression2 value, out Expression2.ScriptObject owner)
		{
			return this.GetValue(evaluator, this, this.columnNames[(int)index], out value, out owner);
		}
		/// <summary>
		/// Finds the member named for this position and reports both objects FindMember returns.
		/// </summary>
		internal Evaluator GetFieldReferences(uint index, out Expression2.ScriptObject owner, out Expression2.ScriptObject holder)
		{
			return this.FindMember(this, this.columnNames[(int)index], out owner, out holder);
		}
		/// <summary>
		/// Writes a parameter by position through SetValue; values kept in registers are not
		/// touched by this path.
		/// </summary>
		internal Expression2 SetField(Evaluator2 evaluator, uint index, Expression2 value)
		{
			return this.SetValue(evaluator, this.columnNames[(int)index], value);
		}
	}

	/// <summary>
	/// Error value that keeps a local name and a scope name and exposes both as non-enumerable
	/// members under resource names.
	/// </summary>
	internal abstract class ErrorBase : Expression2.ReferenceValue
	{
		private string localName;
		private string scopeName;
		public ErrorBase(Expression2.ConversionContext context, string localName, string scopeName) : base(context)
		{
			this.localName = localName;
			this.scopeName = scopeName;
			this.AddMember(ManifestStrings.ResolveString(-42044596), new Expression2.StringValue(localName), Expression2.ScriptObject.PropertyFlags.DontEnum);
			this.AddMember(ManifestStrings.ResolveString(-42055422), new Expression2.StringValue(scopeName), Expression2.ScriptObject.PropertyFlags.DontEnum);
		}
		public override string ToString()
		{
			// The resource format string receives the scope name as argument 0 and the local name
			// as argument 1.
			return string.Format(ManifestStrings.ResolveString(-42054040), this.scopeName, this.localName);
		}
	}

	internal sealed partial class ConversionContext : Expression2.ScriptObject
	{
		/// <summary>
		/// Hidden, undeletable and read-only; ConfigureFilters also starts its clear mask from this
		/// set.
		/// </summary>
		private const Expression2.ScriptObject.PropertyFlags BuiltinFlags = Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete | Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag;

		/// <summary>
		/// Document settings read by CreateContext, GetLocale, GetTolerance and the IgnoreCase
		/// switch in the Create methods.
		/// </summary>
		private CompareOptions settings;
		/// <summary>
		/// Fallback result of the Create methods when no evaluator is given or its PushNull yields
		/// null.
		/// </summary>
		public readonly Expression2.ErrorValue blankValue;
		public readonly Expression2.ScriptObject rootScope;
		public readonly Expression2.FunctionObject nodeFactory;
		public readonly Expression2.ArrayObject2 comparisonOps;
		public readonly Expression2.BooleanValue concatenationOps;
		public readonly Expression2.Number logicalOps;
		public readonly Expression2.TextValue lookupOps;
		public readonly Expression2.DateValue textOps;
		public readonly Expression2.ReferenceValue dateOps;
		public readonly Expression2.ActionBuilder mathOps;
		public readonly Expression2.Reference statisticsOps;
		public readonly Expression2.DelegateNode financeOps;
		public readonly Expression2.DisplayObject engineeringOps;
		public readonly Expression2.ColorPropertyNode informationOps;
		public readonly Expression2.FontObject databaseOps;
		public readonly Expression2.XmlAttributeHost dateTimeOps;
		public readonly Expression2.DocumentValue matrixOps;
		public readonly Expression2.Vector2 trigOps;
		public readonly Expression2.RectValue errorOps;
		public readonly Expression2.Matrix2 cubeOps;
		public readonly Expression2.ColorTransform webOps;
		public readonly Expression2.ObjectWrapper referenceOps;
		public readonly Expression2.DateObject sumOps;
		public readonly Expression2.ArrayObject searchOps;
		public readonly Expression2.MarkerStyle boolOps;
		public readonly Expression2.DropShadow arrayOps;
		public readonly Expression2.Slot compatOps;
		public readonly Expression2.FunctionObject sumFunction;
		public readonly Expression2.FunctionObject countFunction;
		public readonly Expression2.FunctionObject averageFunction;
		public readonly Expression2.FunctionObject maxFunction;
		public readonly Expression2.FunctionObject minFunction;
		public readonly Expression2.FunctionObject productFunction;
		public readonly Expression2.FunctionObject roundFunction;
		public readonly Expression2.FunctionObject objectConstructor;
		public readonly Expression2.FunctionObject vlookupFunction;
		public readonly Expression2.FunctionObject hlookupFunction;
		public readonly Expression2.FunctionObject indexFunction;
		public readonly Expression2.FunctionObject textFunction;
		public readonly Expression2.FunctionObject notFunction;
		public readonly Expression2.FunctionObject powerFunction;
		public readonly Expression2.FunctionObject resultFunction;
		public readonly Expression2.FunctionObject sourceFunction;
		public readonly Expression2.FunctionObject subtotalFunction;
		public readonly Expression2.FunctionObject sumIfFunction;
		public readonly Expression2.FunctionObject countIfFunction;
		public readonly Expression2.FunctionObject averageIfFunction;
		public readonly Expression2.FunctionObject absFunction;
		public readonly Expression2.FunctionObject sqrtFunction;
		public readonly Expression2.FunctionObject logFunction;
		public readonly Expression2.FunctionObject expFunction;
		public readonly Expression2.FunctionObject modFunction;
		public readonly Expression2.FunctionObject randFunction;
		/// <summary>
		/// The base constructor gets its own realm from the settings comparer, while everything
		/// built inside uses a second realm from CreateContext. The root scope is created before
		/// the function factory and initialized with it afterwards, since each needs the other.
		/// Most prototypes take rootScope as parent; matrixOps takes dateTimeOps and four others
		/// take referenceOps, so those parents must be built first.
		/// </summary>
		public ConversionContext(ScriptDocument document) : base(new Expression2.Realm((document.GetSettings()).Comparer))
		{
			this.settings = document.GetSettings();
			this.blankValue = new Expression2.ErrorValue(this);
			Expression2.Realm realm = this.CreateContext();
			this.rootScope = Expression2.ScriptObject.CreateRoot(realm);
			this.nodeFactory = Expression2.FunctionObject.Create(realm, this.rootScope);
			// Completes the root scope once the factory that was created with it exists.
			this.rootScope.Initialize(realm, this.nodeFactory);
			this.comparisonOps = Expression2.ArrayObject2.CreatePrototype(realm, this.nodeFactory, this.rootScope);
			this.concatenationOps = Expression2.BooleanValue.CreateFunctions(realm, this.nodeFactory, this.rootScope);
			this.logicalOps = Expression2.Number.Create(realm, this.nodeFactory, this.rootScope);
			this.lookupOps = Expression2.TextValue.Create(realm, this.nodeFactory, this.rootScope);
			this.textOps = Expression2.DateValue.Create(realm, this.nodeFactory, this.rootScope);
			this.dateOps = Expression2.ReferenceValue.Create(realm, this.nodeFactory, this.rootScope);
			this.mathOps = Expression2.ActionBuilder.CreateCursor(realm, this.nodeFactory, this.rootScope);
			this.statisticsOps = Expression2.Reference.Create(realm, this.nodeFactory, this.rootScope);
			this.financeOps = Expression2.DelegateNode.Create(realm, this.nodeFactory, this.rootScope);
			this.engineeringOps = Expression2.DisplayObject.Create(realm, this.nodeFactory, this.rootScope);
			this.informationOps = Expression2.ColorPropertyNode.Create(realm, this.nodeFactory, this.rootScope);
			this.databaseOps = Expression2.FontObject.CreateStyle(realm, this.nodeFactory, this.rootScope);
			this.dateTimeOps = Expression2.XmlAttributeHost.CreateFunctions(realm, this.nodeFactory, this.rootScope);
			// Parent is dateTimeOps, not the root scope.
			this.matrixOps = Expression2.DocumentValue.Create(realm, this.nodeFactory, this.dateTimeOps);
			this.trigOps = Expression2.Vector2.Create(realm, this.nodeFactory, this.rootScope);
			this.errorOps = Expression2.RectValue.Create(realm, this.nodeFactory, this.rootScope);
			this.cubeOps = Expression2.Matrix2.Create(realm, this.nodeFactory, this.rootScope);
			this.webOps = Expression2.ColorTransform.Create(realm, this.nodeFactory, this.rootScope);
			this.referenceOps = Expression2.ObjectWrapper.Create(realm, this.nodeFactory, this.rootScope);
			// This and the next three prototypes hang under referenceOps.
			this.sumOps = Expression2.DateObject.CreateSpacing(realm, this.nodeFactory, this.referenceOps);
			this.searchOps = Expression2.ArrayObject.Create(realm, this.nodeFactory, this.referenceOps);
			this.boolOps = Expression2.MarkerStyle.Create(realm, this.nodeFactory, this.referenceOps);
			this.arrayOps = Expression2.DropShadow.Create(realm, this.nodeFactory, this.referenceOps);
			this.compatOps = Expression2.Slot.CreateSlot(realm, this.nodeFactory, this.rootScope);
			// Each constructor is stored in a field and registered on the global under a resource
			// name; the assignment inside the call keeps a direct reference for native code.
			this.AddMember(ManifestStrings.ResolveString(-42041916), this.countFunction = new Expression2.ConversionContext.IdentityFunction(realm, this.nodeFactory), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42044517), this.sumFunction = new Expression2.ConversionContext.RegistryFunction(realm, this.nodeFactory, this.rootScope), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42047718), this.averageFunction = new Expression2.ConversionContext.FlagsFunction(realm, this.nodeFactory, this.comparisonOps), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42047675), this.maxFunction = new Expression2.ConversionContext.NotFunction(realm, this.nodeFactory, this.concatenationOps), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42044524), this.minFunction = new Expression2.ConversionContext.NumberFunction(realm, this.nodeFactory, this.logicalOps), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42044447), this.productFunction = new Expression2.ConversionContext.StringFunction(realm, this.nodeFactory, this.lookupOps), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42042809), this.roundFunction = new Expression2.ConversionContext.DateFunction(realm, this.nodeFactory, this.textOps), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42044430), this.objectConstructor = new Expression2.ConversionContext.ObjectConstructor(realm, this.nodeFactory, this.dateOps), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42044466), this.vlookupFunction = new Expression2.ConversionContext.PointConstructor(realm, this.nodeFactory, this.mathOps), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42044450), this.hlookupFunction = new Expression2.ConversionContext.BoxConstructor(realm, this.nodeFactory, this.statisticsOps), BuiltinFlags);
			// Not registered on its own; it is passed into the constructor built on the next line.
			this.indexFunction = new Expression2.ConversionContext.EmptyConstructor(realm, this.nodeFactory, this.financeOps);
			this.AddMember(ManifestStrings.ResolveString(-42045397), this.textFunction = new Expression2.ConversionContext.ContainerFunction(realm, this.nodeFactory, this.engineeringOps, this.indexFunction), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42048983), this.notFunction = new Expression2.ConversionContext.ReferenceFunction(realm, this.nodeFactory, this.informationOps), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42045381), this.powerFunction = new Expression2.ConversionContext.StatefulFunction(realm, this.nodeFactory, this.databaseOps), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42044588), this.resultFunction = new Expression2.ConversionContext.UnsupportedFunction(realm, this.nodeFactory, this.dateTimeOps), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42044578), this.sourceFunction = new Expression2.ConversionContext.SizeConstructor(realm, this.nodeFactory, this.matrixOps), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42045432), new Expression2.MathModule(this), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42045433), this.viewportNode = new Expression2.ViewportNode(this, document), BuiltinFlags);
			// Receives the document's version value along with this context.
			this.AddMember(ManifestStrings.ResolveString(-42045421), new Expression2.CompatibilityFlags(this, document.GetVersion()), BuiltinFlags);
			Expression2.ScriptObject filterPackage;
			Expression2.ScriptObject geometryPackage;
			// A plain object holding three child package objects that each hold constructors, so
			// these are reached through two member lookups from the global.
			Expression2.ScriptObject packageRoot = new Expression2.ScriptObject(this);
			this.AddMember(ManifestStrings.ResolveString(-42045332), packageRoot, BuiltinFlags);
			geometryPackage = new Expression2.ScriptObject(this);
			packageRoot.AddMember(ManifestStrings.ResolveString(-42045320), geometryPackage, BuiltinFlags);
			geometryPackage.AddMember(ManifestStrings.ResolveString(-42045321), this.subtotalFunction = new Expression2.ConversionContext.VectorFunctions(realm, this.nodeFactory, this.trigOps), BuiltinFlags);
			geometryPackage.AddMember(ManifestStrings.ResolveString(-42045373), this.sumIfFunction = new Expression2.ConversionContext.RectangleConstructor(realm, this.nodeFactory, this.errorOps), BuiltinFlags);
			geometryPackage.AddMember(ManifestStrings.ResolveString(-42045357), this.countIfFunction = new Expression2.ConversionContext.ColorMatrixConstructor(realm, this.nodeFactory, this.cubeOps), BuiltinFlags);
			geometryPackage.AddMember(ManifestStrings.ResolveString(-42045268), this.averageIfFunction = new Expression2.ConversionContext.MatrixFunction(realm, this.nodeFactory, this.webOps), BuiltinFlags);
			filterPackage = new Expression2.ScriptObject(this);
			packageRoot.AddMember(ManifestStrings.ResolveString(-42042449), filterPackage, BuiltinFlags);
			filterPackage.AddMember(ManifestStrings.ResolveString(-42045263), this.absFunction = new Expression2.ConversionContext.ParserFunction(realm, this.nodeFactory, this.referenceOps), BuiltinFlags);
			filterPackage.AddMember(ManifestStrings.ResolveString(-42044764), this.sqrtFunction = new Expression2.ConversionContext.BoundsConstructor(realm, this.nodeFactory, this.sumOps), BuiltinFlags);
			filterPackage.AddMember(ManifestStrings.ResolveString(-42044747), this.logFunction = new Expression2.ConversionContext.StyleConstructor(realm, this.nodeFactory, this.searchOps), BuiltinFlags);
			filterPackage.AddMember(ManifestStrings.ResolveString(-42044772), this.expFunction = new Expression2.ConversionContext.TransformConstructor(realm, this.nodeFactory, this.boolOps), BuiltinFlags);
			filterPackage.AddMember(ManifestStrings.ResolveString(-42044842), this.modFunction = new Expression2.ConversionContext.FontConstructor(realm, this.nodeFactory, this.arrayOps), BuiltinFlags);
			Expression2.ScriptObject displayPackage = new Expression2.ScriptObject(this);
			packageRoot.AddMember(ManifestStrings.ResolveString(-42045308), displayPackage, BuiltinFlags);
			displayPackage.AddMember(ManifestStrings.ResolveString(-42045290), this.randFunction = new Expression2.ConversionContext.FrameConstructor(realm, this.nodeFactory, this.compatOps), BuiltinFlags);
			// The global registers itself as a member, letting scripts reach it by name.
			this.AddMember(ManifestStrings.ResolveString(-42045209), this, BuiltinFlags);
			// Numeric, undefined, boolean and null constants, all read-only.
			this.AddMember(ManifestStrings.ResolveString(-42044625), Expression2.NumberValue.NaN, BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42045199), Expression2.NumberValue.PositiveInfinity, BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42045248), Expression2.NumberValue.NegativeInfinity, BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42045232), Expression2.Undefined.Instance, BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42045799), Expression2.BooleanValue2.FromBool(false), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42045803), Expression2.BooleanValue2.FromBool(true), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42045152), Expression2.NullValue.Empty, BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42045121), new Expression2.StringValue(ManifestStrings.ResolveString(-42045175)), BuiltinFlags);
			// Accessor pair whose first callback is ResolveSelfReference and whose second is null.
			this.AddMember(ManifestStrings.ResolveString(-42045183), new Evaluator.PairEvaluator(realm, this.nodeFactory, new Expression2.FunctionObject.AccessorFunction(this.ResolveSelfReference), null), BuiltinFlags);
			// The integer after each callback matches the most arguments that callback reads, e.g.
			// 4 for ConfigureFilters, 3 for the column callbacks, 1 for the row callbacks.
			this.AddMember(ManifestStrings.ResolveString(-42045155), new Expression2.FunctionObject.CallDef(realm, this.nodeFactory, new Expression2.FunctionObject.AccessorFunction(this.NullValueFunction), 0), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42045086), new Expression2.FunctionObject.CallDef(realm, this.nodeFactory, new Expression2.FunctionObject.AccessorFunction(this.ConfigureFilters), 4), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42045065), new Expression2.FunctionObject.CallDef(realm, this.nodeFactory, new Expression2.FunctionObject.AccessorFunction(this.NoOperation), 0), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42045090), new Expression2.FunctionObject.CallDef(realm, this.nodeFactory, new Expression2.FunctionObject.AccessorFunction(this.ShowRows), 1), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42045022), new Expression2.FunctionObject.CallDef(realm, this.nodeFactory, new Expression2.FunctionObject.AccessorFunction(this.HideRows), 1), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42045007), new Expression2.FunctionObject.CallDef(realm, this.nodeFactory, new Expression2.FunctionObject.AccessorFunction(this.ShowColumns), 3), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42045049), new Expression2.FunctionObject.CallDef(realm, this.nodeFactory, new Expression2.FunctionObject.AccessorFunction(this.HideColumns), 3), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42045036), new Expression2.FunctionObject.CallDef(realm, this.nodeFactory, new Expression2.FunctionObject.AccessorFunction(this.GetCellTable), 0), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42044936), new Expression2.FunctionObject.CallDef(realm, this.nodeFactory, new Expression2.FunctionObject.AccessorFunction(this.GetCellTableAlias), 0), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42044979), new Expression2.FunctionObject.CallDef(realm, this.nodeFactory, new Expression2.FunctionObject.AccessorFunction(this.IsFinite), 1), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42044964), new Expression2.FunctionObject.CallDef(realm, this.nodeFactory, new Expression2.FunctionObject.AccessorFunction(this.IsNotANumber), 1), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42043864), new Expression2.FunctionObject.CallDef(realm, this.nodeFactory, new Expression2.FunctionObject.AccessorFunction(this.ParseInt), 2), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42043845), new Expression2.FunctionObject.CallDef(realm, this.nodeFactory, new Expression2.FunctionObject.AccessorFunction(this.ParseFloat), 1), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42043896), new Expression2.FunctionObject.CallDef(realm, this.nodeFactory, new Expression2.FunctionObject.AccessorFunction(this.EncodeUriComponent), 1), BuiltinFlags);
			this.AddMember(ManifestStrings.ResolveString(-42043899), new Expression2.FunctionObject.CallDef(realm, this.nodeFactory, new Expression2.FunctionObject.AccessorFunction(this.DecodeUriComponent), 1), BuiltinFlags);
		}
		/// <summary>
		/// A new realm on each call, built from the settings comparer.
		/// </summary>
		public Expression2.Realm CreateContext()
		{
			return new Expression2.Realm((this.settings).Comparer);
		}
		public string GetLocale()
		{
			return this.settings.Prefix;
		}
		public double GetTolerance()
		{
			return this.settings.Tolerance;
		}
		/// <summary>
		/// When IgnoreCase is set, builds a node carrying this context and the name; otherwise
		/// returns what evaluator.PushNull gives, or blankValue when the evaluator is null or
		/// PushNull returns null. The other Create methods below follow the same shape and differ
		/// only in the node type.
		/// </summary>
		public Expression2 CreateReference(Evaluator2 evaluator, string name)
		{
			if (this.settings.IgnoreCase)
			{
				return new Expression2.NamedFunctionItem(this, name);
			}
			return ((evaluator != null) ? (evaluator.PushNull() ?? this.blankValue) : this.blankValue);
		}
		public Expression2 CreateArray(Evaluator2 evaluator, string name)
		{
			if (this.settings.IgnoreCase)
			{
				return new Expression2.LabeledNode(this, name);
			}
			return ((evaluator != null) ? (evaluator.PushNull() ?? this.blankValue) : this.blankValue);
		}
		public Expression2 CreateConstant(Evaluator2 evaluator, string name)
		{
			if (this.settings.IgnoreCase)
			{
				return new Expression2.InvalidValue(this, name);
			}
			return ((evaluator != null) ? (evaluator.PushNull() ?? this.blankValue) : this.blankValue);
		}
		public Expression2 CreateName(Evaluator2 evaluator, string name)
		{
			if (this.settings.IgnoreCase)
			{
				return new Expression2.ErrorObject2(this, name);
			}
			return ((evaluator != null) ? (evaluator.PushNull() ?? this.blankValue) : this.blankValue);
		}
		public Expression2 CreateText(Evaluator2 evaluator, Operation operation)
		{
			// The name passed on is the string form of operation.Kind().
			return this.CreateTextValue(evaluator, (operation.Kind()).ToString());
		}
		private Expression2 CreateTextValue(Evaluator2 evaluator, string name)
		{
			if (this.settings.IgnoreCase)
			{
				return new Expression2.ErrorObject(this, name);
			}
			return ((evaluator != null) ? (evaluator.PushNull() ?? this.blankValue) : this.blankValue);
		}
		public Expression2 CreateBoolean(Evaluator2 evaluator, string name)
		{
			if (this.settings.IgnoreCase)
			{
				return new Expression2.NotFoundValue(this, name);
			}
			return ((evaluator != null) ? (evaluator.PushNull() ?? this.blankValue) : this.blankValue);
		}
		/// <summary>
		/// Pushes the root object's context, or null when there is no root or it has no context.
		/// </summary>
		private Expression2 ResolveSelfReference(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			SequenceNode root = evaluator.GetRootObject();
			Expression2.ScriptObject context = (root == null) ? null : root.GetContext();
			return ((context != null) ? (evaluator.PushOrNull(context)) : (evaluator.PushNull()));
		}
		/// <summary>
		/// Pushes a string value from StringValue.Create.
		/// </summary>
		private Expression2 NullValueFunction(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			return evaluator.PushOrNull(Expression2.StringValue.Create());
		}
		/// <summary>
		/// Arguments: target object, comma-separated names or NullValue.Empty, set bits, optional
		/// clear bits. Bits 1, 2 and 4 stand for DontEnum, DontDelete and ReadOnlyFlag. With fewer
		/// than three arguments, or a target that is not a ScriptObject, nothing is changed.
		/// </summary>
		private Expression2 ConfigureFilters(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			Expression2.ScriptObject.PropertyFlags clearMask;
			int bits;
			Expression2.ScriptObject.PropertyFlags setFlags;
			Expression2 value;
			uint count = args.GetArgumentCount();
			if (count < 3u)
			{
				return evaluator.PushNull();
			}
			Expression2 error = args.GetArgument(evaluator, 0u, out value);
			if (error != null)
			{
				return evaluator.NullToUndefined(error);
			}
			Expression2.ScriptObject target = value as Expression2.ScriptObject;
			if (target == null)
			{
				return evaluator.PushNull();
			}
			error = args.GetArgument(evaluator, 1u, out value);
			if (error != null)
			{
				return evaluator.NullToUndefined(error);
			}
			string[] names = null;
			// Compared by reference with NullValue.Empty; in that case names stays null when
			// passed to ApplyAttributes.
			if (value != NullValue.Empty)
			{
				string list;
				error = value.ToText(evaluator, out list);
				if (error != null)
				{
					return error;
				}
				// No trimming and empty entries kept, so "a, b" yields "a" and " b".
				names = list.Split(',', StringSplitOptions.None);
			}
			bits = 0;
			// ToInteger runs only when reading the argument produced no error.
			error = args.GetArgument(evaluator, 2u, out value) ?? value.ToInteger(evaluator, out bits);
			if (error != null)
			{
				return evaluator.NullToUndefined(error);
			}
			setFlags = 0;
			// E.g. bits 5 gives DontEnum plus ReadOnlyFlag.
			if ((bits & 1) != 0)
			{
				setFlags = Expression2.ScriptObject.PropertyFlags.DontEnum;
			}
			if ((bits & 2) != 0)
			{
				setFlags |= Expression2.ScriptObject.PropertyFlags.DontDelete;
			}
			if ((bits & 4) != 0)
			{
				setFlags |= Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag;
			}
			// With only three arguments the clear mask stays empty.
			clearMask = 0;
			if (count > 3u)
			{
				error = args.GetArgument(evaluator, 3u, out value) ?? value.ToInteger(evaluator, out bits);
				if (error != null)
				{
					return evaluator.NullToUndefined(error);
				}
				// Starts with all three flags, and each bit set in the fourth argument removes its
				// flag, e.g. 2 leaves DontEnum and ReadOnlyFlag.
				clearMask = BuiltinFlags;
				if ((bits & 1) != 0)
				{
					clearMask &= ~Expression2.ScriptObject.PropertyFlags.DontEnum;
				}
				if ((bits & 2) != 0)
				{
					clearMask &= ~Expression2.ScriptObject.PropertyFlags.DontDelete;
				}
				if ((bits & 4) != 0)
				{
					clearMask &= ~Expression2.ScriptObject.PropertyFlags.ReadOnlyFlag;
				}
			}
			target.ApplyAttributes(names, setFlags, clearMask);
			return evaluator.PushNull();
		}
		private Expression2 NoOperation(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			return evaluator.PushNull();
		}
		/// <summary>
		/// These four callbacks forward to the two helpers below, passing false or true as the
		/// repeat flag.
		/// </summary>
		private Expression2 ShowRows(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			return this.SetRowVisibility(false, evaluator, ref args);
		}
		private Expression2 HideRows(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			return this.SetRowVisibility(true, evaluator, ref args);
		}
		private Expression2 ShowColumns(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			return this.SetColumnVisibility(false, evaluator, ref args);
		}
		private Expression2 HideColumns(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			return this.SetColumnVisibility(true, evaluator, ref args);
		}
		/// <summary>
		/// Reads argument 0 as an integer id and calls the document's ClearTimer with it and the
		/// repeat flag; with no arguments nothing is called.
		/// </summary>
		private Expression2 SetRowVisibility(bool repeat, Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			if (args.GetArgumentCount() <= 0u)
			{
				return evaluator.PushNull();
			}
			int id = 0;
			Expression2 value;
			Expression2 error = args.GetArgument(evaluator, 0u, out value) ?? value.ToInteger(evaluator, out id);
			if (error != null)
			{
				return evaluator.NullToUndefined(error);
			}
			evaluator.GetDocument().ClearTimer(id, repeat);
			return evaluator.PushNull();
		}
		/// <summary>
		/// Two call forms, chosen by argument 1: (function, delay, extra...) or (object, method
		/// name, delay, extra...). Both call the document's SetTimer and push the integer it
		/// returns; extra arguments are passed on as a list that starts two or three places past
		/// this call's offset.
		/// </summary>
		private Expression2 SetColumnVisibility(bool repeat, Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			Expression2 value;
			double number;
			uint delay;
			uint count = args.GetArgumentCount();
			if (count < 2u)
			{
				return evaluator.PushNull();
			}
			Expression2 error = args.GetArgument(evaluator, 1u, out value);
			if (error != null)
			{
				return evaluator.NullToUndefined(error);
			}
			string methodName = null;
			// With exactly two arguments, or a Literal or Number in argument 1, it is the delay.
			// NaN and values outside 0..4294967295 fail the check and push null; 1500.7 becomes
			// 1500 through the cast.
			if ((count <= 2u) || (value is Expression2.Literal) || (value is Expression2.Number))
			{
				error = value.ToNumber(evaluator, out number);
				if (error != null)
				{
					return evaluator.NullToUndefined(error);
				}
				else if (!(number >= 0) || !(number <= 4.294967295E+09))
				{
					return evaluator.PushNull();
				}
				delay = (uint)number;
			}
			else if ((value is Expression2.StringValue) || (value is Expression2.TextValue))
			{
				error = value.ToText(evaluator, out methodName);
				if (error != null)
				{
					return evaluator.NullToUndefined(error);
				}
				delay = 0u;
			}
			else
			{
				error = value.ToNumber(evaluator, out number);
				if (error == null)
				{
					if (!(number >= 0) || !(number <= 4.294967295E+09))
					{
						return evaluator.PushNull();
					}
					delay = (uint)number;
				}
				else
				{
					error = value.ToText(evaluator, out methodName);
					if (error != null)
					{
						return evaluator.NullToUndefined(error);
					}
					delay = 0u;
				}
			}
			// Argument 0 is read after argument 1 has decided the call form.
			error = args.GetArgument(evaluator, 0u, out value);
			if (error != null)
			{
				return evaluator.NullToUndefined(error);
			}
			else if (methodName == null)
			{
				// Function form: argument 0 must be a FunctionObject, else null is pushed.
				return (value is Expression2.FunctionObject function) ? (evaluator.PushInt(evaluator.GetDocument().SetTimer(repeat, evaluator.GetGlobalObject(), function, delay, new Expression2.ArgumentList(args.Arguments.GetElements(), args.Arguments.GetRange(), args.Arguments.GetOffset() + 2u)))) : (evaluator.PushNull());
			}
			// Method form: argument 0 must be a ScriptObject that owns the named method.
			if (!(value is Expression2.ScriptObject target))
			{
				return evaluator.PushNull();
			}
			number = 0;
			// A method name is set only when there are more than two arguments, so argument 2
			// exists here.
			error = args.GetArgument(evaluator, 2u, out value) ?? value.ToNumber(evaluator, out number);
			if (error != null)
			{
				return evaluator.NullToUndefined(error);
			}
			else if (!(number >= 0) || !(number <= 4.294967295E+09))
			{
				return evaluator.PushNull();
			}
			delay = (uint)number;
			return evaluator.PushInt(evaluator.GetDocument().SetTimer(repeat, evaluator.GetGlobalObject(), target, methodName, delay, new Expression2.ArgumentList(args.Arguments.GetElements(), args.Arguments.GetRange(), args.Arguments.GetOffset() + 3u)));
		}
		/// <summary>
		/// Reads a member named by a resource string from this object. If it is a ScriptObject
		/// whose Source2 is a SequenceNode, pushes that node's style length as an unsigned value;
		/// in any other case pushes null.
		/// </summary>
		private Expression2 GetCellTable(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			return (this.GetValue(evaluator, this, ManifestStrings.ResolveString(-42043884), out Expression2 value, out Expression2.ScriptObject owner) is Expression2 error) ? (evaluator.NullToUndefined(error)) : ((value is Expression2.ScriptObject target) ? ((target.Source2 is SequenceNode node) ? (evaluator.PushUnsigned(node.GetStyle().GetLength())) : (evaluator.PushNull())) : (evaluator.PushNull()));
		}
		private Expression2 GetCellTableAlias(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			return this.GetCellTable(evaluator, ref args);
		}
		/// <summary>
		/// A missing argument, or an ErrorValue from reading or converting it, falls back to
		/// Undefined's number; any other error is returned. NaN and both infinities fail the range
		/// test, so they give false.
		/// </summary>
		private Expression2 IsFinite(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			double number;
			if (args.GetArgumentCount() > 0u)
			{
				Expression2 error = args.GetArgument(evaluator, 0u, out Expression2 value);
				if (error != null)
				{
					if (!(error is Expression2.ErrorValue))
					{
						return error;
					}
					number = Expression2.Undefined.Instance.GetNumber(evaluator.GetEnvironment());
				}
				else
				{
					error = value.ToNumber(evaluator, out number);
					if (error != null)
					{
						if (!(error is Expression2.ErrorValue))
						{
							return error;
						}
						number = Expression2.Undefined.Instance.GetNumber(evaluator.GetEnvironment());
					}
				}
			}
			else
			{
				number = Expression2.Undefined.Instance.GetNumber(evaluator.GetEnvironment());
			}
			return evaluator.PushBool(((number >= double.MinValue) && (number <= double.MaxValue)) ? true : false);
		}
		private Expression2 IsNotANumber(Evaluator2 evaluator, ref Expression2.CallArgs args)
		{
			double number;
			if (args.GetArgumentCount() > 0u)
			{
				Expression2 error = args.GetArgument(evaluator, 0u, out Expression2 value);
				if (error != null)
				{
					if (!(error is Expression2.ErrorValue))
					{
						return error;
					}
					number = Expression2.Undefined.Instance.GetNumber(evaluator.GetEnvironment());
				}
				else
				{
					error = value.ToNumber(evaluator, out number);
					if (error != null)
					{
						if (!(error is Expression2.ErrorValue))
						{
							return error;
						}
						number = Expression2.Undefined.Instance.GetNumber(evaluator.GetEnvironment());
					}
				}
			}
			else
			{
				number = Expression2.Undefined.Instance.GetNumber(evaluator.GetEnvironment());
			}
			// number == number is false only for NaN, so this pushes true exactly for NaN,
			// including the Undefined fallback.
			return evaluator.PushBool((!(number == number)) ? true : false);
		}
	}
}
