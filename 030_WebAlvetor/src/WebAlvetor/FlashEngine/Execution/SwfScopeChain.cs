using System;

namespace WebAlvetor.FlashEngine.Execution
{
	// Represent a part of the action script environment.
	internal sealed class SwfEnvironment
	{
		private SwfSprite _sprite;

		// Constructs a new SwfEnvironment object that represents a part of the
		// action script environment.
		public SwfEnvironment(
			SwfSprite sprite
		)
		{
			_sprite = sprite;
		}

		// Gets the root object in the Flash movie.
		public SwfSprite RootSprite
		{
			get {return _sprite.RootSprite;}
		}

		// Gets the object on this object's timeline.
		public SwfSprite Sprite
		{
			get {return _sprite;}
		}
	}

	// A nested scope chain used in Flash action scripts.
	internal abstract class SwfScopeChain
	{
		private SwfScopeChain _parentChain;
		private SwfData.Object _scope;

		// Assigns the specified value to the variable name.
		public abstract SwfData DefineLocalVariable(
			SwfContext context, string variableName, SwfData v
		);

		// For internal use only.
		private SwfScopeChain(
			SwfScopeChain parentChain,
			SwfData.Object scope
		)
		{
			_parentChain = parentChain;
			_scope = scope;
		}

		// Create a new global scope chain.
		public static SwfScopeChain NewGlobalScopeChain(
			SwfData.GlobalObject scope
		)
		{
			return new LocalScopeChain(null, scope);
		}

		// Create a new "with" scope chain.
		public SwfScopeChain NewWithScopeChain(
			SwfData.Object scope
		)
		{
			return new WithScopeChain(this, scope);
		}

		// Create a new function local scope chain.
		internal SwfScopeChain.FunctionScopeChain NewFunctionScopeChain(
			SwfData.Activation scope, int registerCount
		)
		{
			return new FunctionScopeChain(this, scope, registerCount);
		}

		// Create a new local scope chain.
		internal LocalScopeChain NewLocalScopeChain(
			SwfData.Object scope
		)
		{
			return new LocalScopeChain(this, scope);
		}

		// Create a new function local scope chain.
		internal FunctionScopeChain NewFunctionScopeChain(
			SwfData.Activation scope,
			SwfData[] registerList
		)
		{
			return new FunctionScopeChain(this, scope, registerList);
		}

		// Create a new sprite scope chain.
		public SwfScopeChain NewSpriteScopeChain(
			SwfData.Object scope
		)
		{
			return new SpriteScopeChain(this, scope);
		}

		// Gets the parent scope chain of this scope chain.
		public SwfScopeChain ParentChain
		{
			get {return _parentChain;}
		}

		// Get a Flash variable in a Flash object.
		// If no object has the key, null is returned.
		// If successful, the value will be loaded into outV.
		// outWithScope will be set to any "with" scoped object found,
		// or null otherwise.
		public SwfData GetVariable(
			SwfContext context,
			string variableName,
			out SwfData outV,
			out SwfData.Object outWithScope
		)
		{
			// Track whether variableName is "this" or "_global" to see if we
			// should look in the variable's own object instead.
			// -1 is a dummy value, typically 0 means it is not, 1 means that
			// it is.
			int isThisOrGlobal = -1;

			// schain: The current scope chain being evaluated.
			// sprite: used internally to track nearest MovieClip scope.
			//         Used as a workaround to make special globals like "this"
			//         resolve properly. This only has an affect if there are
			//         nested sprites.
			SwfData.Object sprite = null;
			// note: traversal is usually this order:
			// this, local, local, global
			// SpriteScopeChain, LocalScopeChain, LocalScopeChain, GlobalScopeChain
			// (global is where all those funcs are)
			// sometimes there is an optional WithScopeChain
			SwfScopeChain schain = this;
			// The walk runs from this chain up to the root, whose parent is null, so every lookup
			// ends at the global scope when no nearer scope has the name.
			do
			{
				// check sprite
				if (sprite != null && (schain is SpriteScopeChain))
				{
					bool outHas;
					SwfData commonValue;
					commonValue = sprite.TryGet(context, sprite, variableName, out outHas, out outV);
					// A null result with outHas set still counts as a hit, so a variable that
					// exists but yields null stops the search here.
					if (commonValue != null || outHas)
					{
						outWithScope = null;
						return commonValue;
					}
				}
				else
				{
					// Regular check of this scope object
					bool isWithScopeChain = (schain is WithScopeChain);
					// Skip the first hierarchy level of a WithScopeChain for "this" or "_global"
					if (!isWithScopeChain || isThisOrGlobal != 1)
					{
						// Evaluate isThisOrGlobal.
						if (isWithScopeChain && isThisOrGlobal == -1)
							// At present we test for "this" and "_global" but not "_root" nor "_parent" nor "_level_".
							isThisOrGlobal = (variableName == "this" || variableName == "_global") ? 1 : 0;
						// For "this" or "_global" the with object is skipped, so those names
						// resolve from the enclosing scopes instead.
						if (!isWithScopeChain || isThisOrGlobal == 0)
						{
							bool outHas;
							SwfData commonValue;
							commonValue = schain._scope.TryGet(context, schain._scope, variableName, out outHas, out outV);
							if (commonValue != null || outHas)
							{
								// outWithScope is set only when the hit came from a with object;
								// the caller can then tell that the value belongs to it.
								outWithScope = (isWithScopeChain ? schain._scope : null);
								return commonValue;
							}
						}
					}
				}
				// track sprite
				if (sprite == null && (schain is LocalScopeChain))
				{
					SwfData.Activation local = schain._scope as SwfData.Activation;
					if (local != null)
					{
						SwfData.Object thisObj = local.ThisObject;
						// The ThisObject of an activation is dereferenced without a null check, so
						// every activation reached here must have one.
						if ((thisObj is SwfData.MovieClip) || (thisObj.NativeSuperObject is SwfData.MovieClip))
							sprite = thisObj;
					}
				}
				schain = schain._parentChain;
			}
			while (schain != null);

			// not found
			outV = null;
			outWithScope = null;
			return null;
		}

		// Set a variable in one of the objects in the scope chain.
		public SwfData SetVariable(
			SwfContext context,
			string variableName,
			SwfData v
		)
		{
			// this ordering workaround for LocalScopeChain/SpriteScopeChain
			SwfData.Object sprite = null;
			SwfScopeChain schain = this;
			while (true)
			{
				// A sprite chain always takes the assignment, whether or not the name exists
				// there, so a set never goes past the nearest sprite.
				if (schain is SpriteScopeChain)
				{
					if (sprite != null)
						return sprite.Put(context, variableName, v);
					return schain._scope.Put(context, variableName, v);
				}
				// With no sprite chain on the way, the value goes to the first scope that already
				// has the name, or else to the root scope.
				if (schain._parentChain == null ||
					 schain._scope.HasProperty(variableName))
					return schain._scope.Put(context, variableName, v);
				// track sprite
				if (sprite == null && (schain is LocalScopeChain))
				{
					SwfData.Activation local = schain._scope as SwfData.Activation;
					if (local != null)
					{
						SwfData.Object thisObj = local.ThisObject;
						if (thisObj is SwfData.MovieClip || thisObj.NativeSuperObject is SwfData.MovieClip)
							sprite=thisObj;
					}
				}
				schain = schain._parentChain;
			}
		}

		// Delete a variable in one of the objects in the scope chain.
		public bool DeleteVariable(string variableName)
		{
			// this ordering workaround for LocalScopeChain/SpriteScopeChain
			SwfData.Object sprite = null;
			SwfScopeChain schain = this;
			while (true)
			{
				// Only when no sprite object has been found does a sprite chain fall into the else
				// branch and delete from its own scope.
				if (sprite != null && (schain is SpriteScopeChain))
				{
					// At the root the delete is always tried, so the loop always ends there with
					// the result of Delete.
					if (schain._parentChain == null || sprite.HasProperty(variableName))
						return sprite.Delete(variableName);
				}
				else if (schain._parentChain == null ||
					 schain._scope.HasProperty(variableName))
					return schain._scope.Delete(variableName);
				// track sprite
				if (sprite == null && (schain is LocalScopeChain))
				{
					SwfData.Activation local = schain._scope as SwfData.Activation;
					if (local != null)
					{
						SwfData.Object thisObj = local.ThisObject;
						if (thisObj is SwfData.MovieClip || thisObj.NativeSuperObject is SwfData.MovieClip)
							sprite=thisObj;
					}
				}
				schain = schain._parentChain;
			}
		}
		#region Named Functions
		// Traverse to the nearest scope chain that should be used for a function definiton.
		internal virtual LocalScopeChain GetScopeChainForFunctionDefinition()
		{
			// Returns null only when no LocalScopeChain lies on the chain; a chain built by
			// NewGlobalScopeChain never leaves it null.
			SwfScopeChain schain = this;
			do
			{
				LocalScopeChain local = schain as LocalScopeChain;
				if (local != null)
					return local;
				schain = schain._parentChain;
			}
			while (schain != null);
			return null;
		}
		#endregion
		#region FunctionScopeChain
		// A scope chain for function's local scope.
		internal sealed class FunctionScopeChain : LocalScopeChain
		{
			private SwfData[] _registerList;

			// For internal use only.
			public FunctionScopeChain(
				SwfScopeChain parentChain,
				SwfData.Object scope,
				SwfData[] registerList
			) : base(parentChain, scope)
			{
				_registerList = registerList;
			}

			// For internal use only.
			public FunctionScopeChain(
				SwfScopeChain parentChain,
				SwfData.Object scope,
				int registerCount
			) : base(parentChain, scope)
			{
				// Every register starts as Undefined rather than null, so reading one before it is
				// set gives an undefined value.
				_registerList = new SwfData[registerCount];
				for (int i = 0; i < registerCount; ++i)
					_registerList[i] = SwfData.Undefined.Instance;
			}

			// Gets the registers for the function's local scope.
			public SwfData[] Registers
			{
				get {return _registerList;}
			}
		}
		#endregion
		#region LocalScopeChain
		// A scope chain for a local scope like the global object.
		internal class LocalScopeChain : SwfScopeChain
		{
			private KeyValueList<SwfAction, SwfData.Function.ScopeFunction> _funcList;

			// For internal use only.
			public LocalScopeChain(
				SwfScopeChain parentChain,
				SwfData.Object scope
			) : base(parentChain, scope)
			{
			}

			// Assigns the specified value to the variable name.
			public override SwfData DefineLocalVariable(
				SwfContext context, string variableName, SwfData v
			)
			{
				return _scope.DefineLocalVariable(context, variableName, v);
			}

			#region Methods added for Image Glue
			// Traverse to the nearest scope chain that should be used for a function definiton.
			internal override LocalScopeChain GetScopeChainForFunctionDefinition()
			{
				return this;
			}
			#endregion
			// Find a function created by an action.
			public SwfData.Function.ScopeFunction FindFunction(
				SwfAction action
			)
			{
				// The list is made on the first AddFunction, so a scope that defined no functions
				// costs no allocation.
				if (_funcList == null) return null;
				int index = _funcList.IndexOfKey(action);
				if (index < 0) return null;
				return _funcList.Values[index];
			}

			// Add a function created by an action.
			public void AddFunction(
				SwfAction action,
				SwfData.Function.ScopeFunction func
			)
			{
				if (_funcList == null)
					_funcList = new KeyValueList<SwfAction,SwfData.Function.ScopeFunction>();
				// FindFunction returns the match that IndexOfKey finds, so adding a second
				// function for the same action may leave one of them unreachable.
				_funcList.Add(action, func);
			}
		}
		#endregion
		#region SpriteScopeChain
		// A scope chain for a sprite's local scope.
		private sealed class SpriteScopeChain : LocalScopeChain
		{
			public SpriteScopeChain(
				SwfScopeChain parentChain,
				SwfData.Object scope
			) : base(parentChain, scope)
			{
			}
		}
		#endregion
		#region WithScopeChain
		// A scope chain for a "with" object.
		private sealed class WithScopeChain : SwfScopeChain
		{
			public WithScopeChain(
				SwfScopeChain parentChain,
				SwfData.Object scope
			) : base(parentChain, scope)
			{
			}

			// Assigns the specified value to the variable name.
			public override SwfData DefineLocalVariable(
				SwfContext context, string variableName, SwfData v
			)
			{
				// this ordering workaround for LocalScopeChain/SpriteScopeChain

				// This function was changed in May 2006 to be compatible with the FP9 function.
				// The effect is that the value
				// will be assigned to an object to which the variable already belongs.

				// For example:
				//
				// On clip _root.child1:
				//
				// _root.child0.foo = 3;
				// _root.child1.foo = undefined;
				//
				// With this function revision,
				// _root.child0.foo will be changed to undefined.
				//
				// Note that this reversal means that a "var" declaration can actually
				// assign to a pre-existing object.
				// "Local variables are implicitly declared at the beginning of each function body"

				SwfScopeChain schain = this;
				SwfData.Object sprite = null;
				while (true)
				{
					if (sprite != null && (schain is SpriteScopeChain))
						return sprite.DefineLocalVariable(context, variableName, v);
					// The first local or root scope gets the declaration, so a with object never
					// holds a declared variable unless it is the root.
					if (schain._parentChain == null || (schain is LocalScopeChain))
						return schain._scope.DefineLocalVariable(context, variableName, v);
					// If a with object already has the name, the value is put there; v is then
					// cleared, so later scopes declare the name without a value.
					if (v != null && schain._scope.HasProperty(variableName))
					{
						SwfData commonValue = schain._scope.Put(context, variableName, v);
						// A non-null result from Put ends the walk and is returned as is.
						if (commonValue != null)
							return commonValue;
						v = null;
					}
					if (sprite == null && (schain is LocalScopeChain))
					{
						SwfData.Activation local = schain._scope as SwfData.Activation;
						if (local != null)
						{
							SwfData.Object thisObj = local.ThisObject;
							if (thisObj is SwfData.MovieClip || thisObj.NativeSuperObject is SwfData.MovieClip)
								sprite=thisObj;
						}
					}
					schain = schain._parentChain;
				}
			}
		}
		#endregion
	}
}
