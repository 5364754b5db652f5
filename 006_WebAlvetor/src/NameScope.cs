internal abstract partial class NameScope {
	/// <summary>
	/// Next scope outward; a null parent marks the root, where the walks below stop or fall back.
	/// </summary>
	private NameScope parent;
	/// <summary>
	/// Object holding this scope's names; lookups, assignments, declarations and deletions end in a
	/// call on it or on an ActionBuilder scope found along the chain.
	/// </summary>
	private Expression2.ScriptObject scopeObject;
	/// <summary>
	/// Declares name; CachedScope declares on its own object, while FallbackScope first walks
	/// outward.
	/// </summary>
	public abstract Expression2 PutValue(Evaluator2 evaluator, string name, Expression2 value);
	/// <summary>
	/// Private, so only the nested scope classes can derive from NameScope.
	/// </summary>
	private NameScope(NameScope next, Expression2.ScriptObject o) { parent = next; scopeObject = o; }

	/// <summary>
	/// Starts a chain with a parentless CachedScope, which acts as the root for every walk.
	/// </summary>
	public static NameScope ForRoot(Expression2.ConversionContext o) {
		return new CachedScope(null, o);
	}
	/// <summary>
	/// Each With and Create method pushes one new scope whose parent is this one; the receiver
	/// itself is unchanged.
	/// </summary>
	public NameScope WithFallback(Expression2.ScriptObject o) {
		return new FallbackScope(this, o);
	}
	internal NameScope.ArrayScope CreateArrayScope(Expression2.FunctionTemplate o, int c) {
		return new ArrayScope(this, o, c);
	}

	internal NameScope.CachedScope CreateCachedScope(Expression2.ScriptObject o) {
		return new CachedScope(this, o);
	}

	internal NameScope.ArrayScope CreateArrayScope(Expression2.FunctionTemplate o, Expression2[] a) {
		return new ArrayScope(this, o, a);
	}

	public NameScope WithWrapper(Expression2.ScriptObject o) {
		return new WrapperScope(this, o);
	}

	public NameScope GetParent() {
		return parent;
	}

	/// <summary>
	/// Walks outward and returns the first value a scope object reports as its own, counting a hit
	/// when the result is non-null or the needed flag is set. outer is that scope object only when
	/// the hit came from a FallbackScope. If no scope matches, it returns null with receiver and
	/// outer set to null.
	/// </summary>
	public Expression2 ResolveWithSource(Evaluator2 evaluator, string name, out Expression2 receiver, out Expression2.ScriptObject outer) {
		// Stays -1 until the first FallbackScope. It then becomes 1 when name equals either
		// resolved string, which skips every fallback scope, or 0, which lets fallback scopes be
		// searched.
		int restricted = -1;
		// Set once the walk passes a CachedScope whose object is a FunctionTemplate with an
		// ActionBuilder scope or outer. From then on, each WrapperScope is answered by this object
		// instead of its own.
		Expression2.ScriptObject external = null;
		NameScope current = this;
		do {
			if (external == null || !(current is WrapperScope)) {
				bool isFallback = current is FallbackScope;
				if (!isFallback || restricted != 1) {
					if (isFallback && restricted == -1) {
						if (name == ManifestStrings.ResolveString(-42046485) || name == ManifestStrings.ResolveString(-42046490)) {
							restricted = 1;
						} else {
							restricted = 0;
						}
					}
					if (!isFallback || restricted == 0) {
						bool needed;
						Expression2 result = current.scopeObject.GetOwnValue(evaluator, current.scopeObject, name, out needed, out receiver);
						if (result != null || needed) {
							outer = isFallback ? current.scopeObject : null;
							return result;
						}
					}
				}
			} else if (external != null) {
				// A WrapperScope reached after an ActionBuilder scope was found: the name is
				// looked up in that scope instead.
				bool externalNeeded;
				Expression2 externalResult = external.GetOwnValue(evaluator, external, name, out externalNeeded, out receiver);
				if (externalResult != null || externalNeeded) {
					outer = null;
					return externalResult;
				}
			}
			// Checked after the current scope has been searched, so the external object affects
			// only scopes further out; once set, it is never replaced.
			if (external == null && current is CachedScope) {
				Expression2.FunctionTemplate template = current.scopeObject as Expression2.FunctionTemplate;
				if (template != null) {
					Expression2.ScriptObject scope = template.Scope;
					if (scope is Expression2.ActionBuilder || scope.Outer is Expression2.ActionBuilder) {
						external = scope;
					}
				}
			}
			current = current.parent;
		} while (current != null);
		receiver = null;
		outer = null;
		return null;
	}

	/// <summary>
	/// Assigns value in the nearest non-wrapper scope that already has the property, or at the root
	/// if none does. The first WrapperScope reached always ends the walk: the value goes to the
	/// external ActionBuilder scope if one was found, otherwise to the wrapper's own object. It
	/// returns whatever SetValue returns.
	/// </summary>
	public Expression2 ResolveExact(Evaluator2 evaluator, string name, Expression2 value) {
		Expression2.ScriptObject external = null;
		NameScope current = this;
		while (true) {
			if (!(current is WrapperScope)) {
				if (current.parent == null || current.scopeObject.HasProperty(name)) {
					return current.scopeObject.SetValue(evaluator, name, value);
				}
			} else {
				if (external != null) {
					return external.SetValue(evaluator, name, value);
				}
				return current.scopeObject.SetValue(evaluator, name, value);
			}
			if (external == null && current is CachedScope) {
				Expression2.FunctionTemplate template = current.scopeObject as Expression2.FunctionTemplate;
				if (template != null) {
					Expression2.ScriptObject scope = template.Scope;
					if (scope is Expression2.ActionBuilder || scope.Outer is Expression2.ActionBuilder) {
						external = scope;
					}
				}
			}
			current = current.parent;
		}
	}

	/// <summary>
	/// Deletes name from the nearest scope that has it, or from the root if none does, and returns
	/// the result of Delete. A WrapperScope reached after an ActionBuilder scope was found is
	/// bypassed in favour of that scope, which is deleted from when it has the property.
	/// </summary>
	public bool HasName(string name) {
		Expression2.ScriptObject external = null;
		NameScope current = this;
		while (true) {
			if (external == null || !(current is WrapperScope)) {
				if (current.parent == null || current.scopeObject.HasProperty(name)) {
					return current.scopeObject.Delete(name);
				}
			} else {
				if (external != null) {
					if (current.parent == null || external.HasProperty(name)) {
						return external.Delete(name);
					}
				}
				if (current.parent == null) {
					return current.scopeObject.Delete(name);
				}
			}
			if (external == null && current is CachedScope) {
				Expression2.FunctionTemplate template = current.scopeObject as Expression2.FunctionTemplate;
				if (template != null) {
					Expression2.ScriptObject scope = template.Scope;
					if (scope is Expression2.ActionBuilder || scope.Outer is Expression2.ActionBuilder) {
						external = scope;
					}
				}
			}
			current = current.parent;
		}
	}

	/// <summary>
	/// Returns the nearest CachedScope on the chain, or null if there is none; WrapperScope and
	/// ArrayScope count because they derive from it, and CachedScope overrides this to return
	/// itself at once.
	/// </summary>
	internal virtual NameScope.CachedScope GetCachedScope() {
		NameScope current = this;
		do {
			CachedScope cached = current as CachedScope;
			if (cached != null) {
				return cached;
			}
			current = current.parent;
		} while (current != null);
		return null;
	}

	/// <summary>
	/// As a CachedScope, a wrapper takes declarations in FallbackScope.PutValue and can set the
	/// external ActionBuilder scope during the walks.
	/// </summary>
	private sealed class WrapperScope : NameScope.CachedScope {
		public WrapperScope(NameScope next, Expression2.ScriptObject o) : base(next, o) {
		}
	}

	private sealed class FallbackScope : NameScope {
		public FallbackScope(NameScope next, Expression2.ScriptObject o) : base(next, o) {
		}
		/// <summary>
		/// Walks outward. A non-null value is first assigned in any non-cached scope that already
		/// has the property. Otherwise the first CachedScope (wrappers included) or the root
		/// receives the declaration. A WrapperScope met after an ActionBuilder scope was found
		/// sends the declaration to that scope.
		/// </summary>
		public override Expression2 PutValue(Evaluator2 evaluator, string name, Expression2 value) {
			NameScope current;
			Expression2.ScriptObject external = null;
			current = this;
			while (true) {
				Expression2.ScriptObject scope;
				if (external == null || !(current is WrapperScope)) {
					if (current.parent == null || current is CachedScope) {
						return current.scopeObject.Declare(evaluator, name, value);
					}
					if (value != null && current.scopeObject.HasProperty(name)) {
						Expression2 result = current.scopeObject.SetValue(evaluator, name, value);
						if (result != null) {
							return result;
						}
						// SetValue returned null. From here the declaration further out receives
						// null instead of the value, and no later scope gets a SetValue attempt.
						value = null;
					}
				} else {
					if (external != null) {
						return external.Declare(evaluator, name, value);
					}
					if (current.parent == null) {
						return current.scopeObject.Declare(evaluator, name, value);
					}
				}
				if (external == null && current is CachedScope) {
					Expression2.FunctionTemplate template = current.scopeObject as Expression2.FunctionTemplate;
					if (template != null) {
						scope = template.Scope;
						if (scope is Expression2.ActionBuilder || scope.Outer is Expression2.ActionBuilder) {
							external = scope;
						}
					}
				}
				current = current.parent;
			}
		}
	}

	internal class CachedScope : NameScope {
		/// <summary>
		/// Cache from Operation to BoundFunction, created lazily and null until the first SetEntry.
		/// </summary>
		private ParallelKeyValueList<Operation, Expression2.FunctionObject.BoundFunction> entries;
		public CachedScope(NameScope next, Expression2.ScriptObject o) : base(next, o) {
		}
		public override Expression2 PutValue(Evaluator2 evaluator, string name, Expression2 value) {
			return scopeObject.Declare(evaluator, name, value);
		}
		internal override NameScope.CachedScope GetCachedScope() {
			return this;
		}
		/// <summary>
		/// Returns null both when nothing was ever cached and when this operation has no entry.
		/// </summary>
		public Expression2.FunctionObject.BoundFunction GetEntry(Operation operation) {
			if (entries == null) {
				return null;
			}
			int index;
			index = entries.IndexOfKey(operation);
			if (index < 0) {
				return null;
			}
			return entries.ValueRef(index);
		}
		/// <summary>
		/// Appends without looking up the operation first; what happens with a repeated key depends
		/// on ParallelKeyValueList.Append.
		/// </summary>
		public void SetEntry(Operation operation, Expression2.FunctionObject.BoundFunction function) {
			if (entries == null) {
				entries = new ParallelKeyValueList<Operation, Expression2.FunctionObject.BoundFunction>();
			}
			entries.Append(operation, function);
		}

	}

	/// <summary>
	/// A CachedScope that also carries an array of values.
	/// </summary>
	internal sealed class ArrayScope : NameScope.CachedScope {
		private Expression2[] values;
		/// <summary>
		/// Keeps the caller's array itself, so GetValues returns that same array and writes through
		/// either reference are shared.
		/// </summary>
		public ArrayScope(NameScope next, Expression2.ScriptObject o, Expression2[] a) : base(next, o) {
			values = a;
		}
		/// <summary>
		/// Allocates c slots, each starting as Undefined.Instance rather than null; a c of zero
		/// gives an empty array.
		/// </summary>
		public ArrayScope(NameScope next, Expression2.ScriptObject o, int c) : base(next, o) {
			values = new Expression2[c];
			for (int i = 0; i < c; i++) {
				values[i] = Expression2.Undefined.Instance;
			}
		}

		public Expression2[] GetValues() {
			return values;
		}
	}
}
