/*
 * Keeps a container's named children in an ordinal dictionary and mirrors each one as a member of
 * its script context. It maps the blend mode of an owning ObjectRecord to and from display
 * strings, and combines hit testing over the child set. Each Add*Child method creates a child and
 * wraps it in a DiffSet node built from the buffer's current _painter index. That node then
 * becomes the buffer's _painter, and the child is registered when a name is given. RebuildRange
 * walks the editor's source blocks from a start index, collects alias targets, prunes some of
 * them, and then disables those left past the valid end.
 */
using System;
using System.Collections.Generic;

internal abstract partial class NamedChildContainer : ElementBinding
{
	/// <summary>
	/// Names are matched case-sensitively. RegisterChild and RemoveChild keep this map and the
	/// Context members in step.
	/// </summary>
	protected Dictionary<string, ElementBinding> Children;

	public abstract bool TryAttach(Evaluator2 editor, AtomBase editBuffer);

	public abstract DiffSet GetChildSet();

	public NamedChildContainer(AtomBase definitionBuffer, NamedChildContainer parent, Expression2.ScriptObject src)
		: base(definitionBuffer, parent, src)
	{
		Children = new Dictionary<string, ElementBinding>(StringComparer.Ordinal);
	}

	public override bool AcceptsChildren()
	{
		return true;
	}

	public override bool IsEditable()
	{
		return true;
	}

	public override void Locked(bool isVisibleInhibited)
	{
	}

	public override bool IsConvertible()
	{
		return true;
	}

	public override double GetSpacing()
	{
		return 0.0;
	}

	/// <summary>
	/// Spacing is always reported as 0.0, so any value given here is dropped.
	/// </summary>
	public override void Spacing(double value)
	{
	}

	public override bool IsInteractive()
	{
		return true;
	}

	public override string KindName()
	{
		// An owner that is not an ObjectRecord gets the same string as the default case, which is
		// the string the setter maps to FilterMode.Normal.
		ObjectRecord? d = Owner as ObjectRecord;
		if (d == null)
		{
			return ManifestStrings.ResolveString(-42044289);
		}

		// Any mode not listed here, FilterMode.Normal included, falls through to the default
		// string.
		switch (d.Parent)
		{
			case FilterMode.Layer: return ManifestStrings.ResolveString(-42057227);
			case FilterMode.Multiply: return ManifestStrings.ResolveString(-42057279);
			case FilterMode.Screen: return ManifestStrings.ResolveString(-42057264);
			case FilterMode.Lighten: return ManifestStrings.ResolveString(-42056147);
			case FilterMode.Darken: return ManifestStrings.ResolveString(-42056129);
			case FilterMode.Difference: return ManifestStrings.ResolveString(-42056184);
			case FilterMode.Add: return ManifestStrings.ResolveString(-42041376);
			case FilterMode.Subtract: return ManifestStrings.ResolveString(-42041388);
			case FilterMode.Invert: return ManifestStrings.ResolveString(-42041540);
			case FilterMode.Alpha: return ManifestStrings.ResolveString(-42043026);
			case FilterMode.Erase: return ManifestStrings.ResolveString(-42056167);
			case FilterMode.Overlay: return ManifestStrings.ResolveString(-42056171);
			case FilterMode.HardLight: return ManifestStrings.ResolveString(-42056089);
			default: return ManifestStrings.ResolveString(-42044289);
		}
	}

	public override void KindName(string? value)
	{
		// A null value, or an owner that is not an ObjectRecord, leaves the mode as it is.
		if (value == null)
		{
			return;
		}

		ObjectRecord? d = this.Owner as ObjectRecord;
		if (d == null)
		{
			return;
		}

		// The first pass compares the value as given with each mode string. On a miss, one more
		// pass runs with the value lowercased.
		bool isRetried = false;

		while (true)
		{
			if (value == ManifestStrings.ResolveString(-42044289))
			{
				d.Parent = FilterMode.Normal;
				return;
			}

			if (value == ManifestStrings.ResolveString(-42057227))
			{
				d.Parent = FilterMode.Layer;
				return;
			}

			if (value == ManifestStrings.ResolveString(-42057279))
			{
				d.Parent = FilterMode.Multiply;
				return;
			}

			if (value == ManifestStrings.ResolveString(-42057264))
			{
				d.Parent = FilterMode.Screen;
				return;
			}

			if (value == ManifestStrings.ResolveString(-42056147))
			{
				d.Parent = FilterMode.Lighten;
				return;
			}

			if (value == ManifestStrings.ResolveString(-42056129))
			{
				d.Parent = FilterMode.Darken;
				return;
			}

			if (value == ManifestStrings.ResolveString(-42056184))
			{
				d.Parent = FilterMode.Difference;
				return;
			}

			if (value == ManifestStrings.ResolveString(-42041376))
			{
				d.Parent = FilterMode.Add;
				return;
			}

			if (value == ManifestStrings.ResolveString(-42041388))
			{
				d.Parent = FilterMode.Subtract;
				return;
			}

			if (value == ManifestStrings.ResolveString(-42041540))
			{
				d.Parent = FilterMode.Invert;
				return;
			}

			if (value == ManifestStrings.ResolveString(-42043026))
			{
				d.Parent = FilterMode.Alpha;
				return;
			}

			if (value == ManifestStrings.ResolveString(-42056167))
			{
				d.Parent = FilterMode.Erase;
				return;
			}

			if (value == ManifestStrings.ResolveString(-42056171))
			{
				d.Parent = FilterMode.Overlay;
				return;
			}

			if (value == ManifestStrings.ResolveString(-42056089))
			{
				d.Parent = FilterMode.HardLight;
				return;
			}

			// Stops after the lowercased pass, or at once when the value is longer than 10
			// characters. An unmatched value leaves Parent unchanged and raises no error.
			if (isRetried || value.Length > 10)
			{
				return;
			}

			isRetried = true;
			value = value.ToLowerInvariant();
		}
	}

	public override bool IsFilterable()
	{
		return true;
	}

	public override bool HasFilterData()
	{
		return this.Owner is ObjectRecord;
	}

	/// <summary>
	/// Returns the record's own Items array, not a copy, so changes a caller makes to its elements
	/// go straight to the record.
	/// </summary>
	public override IDocumentHolder[]? GetFilters()
	{
		ObjectRecord? d = Owner as ObjectRecord;
		if (d != null)
		{
			return d.Items;
		}

		return null;
	}

	/// <summary>
	/// A null array is ignored and never clears the filters; any other array is stored by
	/// reference.
	/// </summary>
	public override void Filters(IDocumentHolder[]? value)
	{
		if (value == null)
		{
			return;
		}

		ObjectRecord? d = Owner as ObjectRecord;
		if (d == null)
		{
			return;
		}

		d.Items = value;
	}

	/// <summary>
	/// The new node is built from the current _painter's Index before it replaces _painter, so
	/// consecutive Add*Child calls chain. An unnamed child is still linked into the buffer but
	/// cannot be found by FindChild.
	/// </summary>
	internal DiffSet.ElementNode AddBitmapChild(AtomBase buffer, string? name, TileSource model, Expression2.ScriptObject src)
	{
		SequenceNode result = new SequenceNode(buffer, this, src, model);
		DiffSet.ElementNode resultingContext = new DiffSet.ElementNode(buffer._painter.Index, result);
		buffer._painter = resultingContext;

		if (name != null)
		{
			RegisterChild(name, result);
		}

		return resultingContext;
	}

	internal DiffSet.LineNode AddPathChild(AtomBase buffer, string? name, LayerSet model, Expression2.ScriptObject src)
	{
		StatefulNode z = new StatefulNode(buffer, this, src, model);
		DiffSet.LineNode resultingContext = new DiffSet.LineNode(buffer._painter.Index, z);
		buffer._painter = resultingContext;

		if (name != null)
		{
			RegisterChild(name, z);
		}

		return resultingContext;
	}

	internal DiffSet.GroupNode AddScriptChild(Evaluator2 editor, AtomBase buffer, string? name, FieldBinding model, Expression2.ScriptObject src)
	{
		RichTextElement result = new RichTextElement(buffer, this, src, model);
		DiffSet.GroupNode resultingContext = new DiffSet.GroupNode(buffer._painter.Index, result);
		buffer._painter = resultingContext;

		if (name != null)
		{
			RegisterChild(name, result);
		}

		// When the model has both a variable name and initial text, SetVariableAction assigns that
		// text to the variable inside RunBlockRange. It uses the current node's wrapper and scopes
		// when one exists and the editor's own context and scopes otherwise; a non-null result
		// goes to HandleValue.
		if (!string.IsNullOrEmpty(model.VariableName) && model.InitialText != null)
		{
			SequenceNode imageDatum = resultingContext.GetNode().GetCurrentNode();

			Expression2 definition = editor.RunBlockRange(imageDatum == null ? editor.GetContext() : new TileWrapper(imageDatum), imageDatum == null ? editor.GetScopes() : editor.GetScopes().WithWrapper(imageDatum.GetContext()), null, 0, 0, new Evaluator2.EvaluateHandler(delegate () { return SetVariableAction.ResolveQualified(editor, model.VariableName, new Expression2.StringValue(model.InitialText)); }));

			if (!editor.IsNullValue(definition))
			{
				editor.HandleValue(definition);
			}
		}

		return resultingContext;
	}

	internal bool RemoveChild(string name, ElementBinding definition)
	{
		ElementBinding alias;
		// Removes the name only when it is bound to this exact instance, so a name that has since
		// been re-registered to another binding is left in place.
		if (Children.TryGetValue(name, out alias) && ReferenceEquals(definition, alias))
		{
			// The context member is removed only if it still points at this binding's context,
			// which keeps a member assigned through some other path intact.
			if (ReferenceEquals(Context.GetMember(name), definition.GetContext()))
			{
				Context.RemoveOwn(name);
			}

			return Children.Remove(name);
		}

		return false;
	}

	internal ElementBinding? FindChild(string name)
	{
		ElementBinding definition;
		// Registered children are checked before the two special names, so a child registered
		// under one of those names hides the parent or self lookup.
		if (Children.TryGetValue(name, out definition))
		{
			return definition;
		}
		else if (name == ManifestStrings.ResolveString(-42046543))
		{
			return this.Parent;
		}
		else if (name == ManifestStrings.ResolveString(-42046708))
		{
			return this;
		}

		return null;
	}

	internal void RegisterChild(string name, ElementBinding definition)
	{
		// Replaces any existing child of the same name in both the dictionary and the context; the
		// member carries DontEnum and DontDelete, and RemoveChild clears it through RemoveOwn.
		this.Children[name] = definition;
		Context.SetMember(name, definition.GetContext(), Expression2.ScriptObject.PropertyFlags.DontEnum | Expression2.ScriptObject.PropertyFlags.DontDelete);
	}

	public override Rectangle2 GetHitResult(Evaluator2 editor, AffineMatrix3 clip)
	{
		// Stays null when no child intersects. Otherwise the first non-null child result becomes
		// the accumulator, and each later result is merged into it through ExpandToInclude.
		Rectangle2 result = null;
		foreach (IClipRegion child in this.GetChildSet().GetValues())
		{
			Rectangle2 childResult = child.Intersect(editor, clip);
			if (childResult != null)
			{
				if (result == null)
				{
					result = childResult;
				}
				else
				{
					result.ExpandToInclude(childResult);
				}
			}
		}

		return result;
	}

	public override bool HitTest(Evaluator2 editor, double x, double y)
	{
		// Stops at the first child that contains the point; an empty child set gives false. The
		// rectangle overload below works the same way.
		foreach (IClipRegion child in this.GetChildSet().GetValues())
		{
			if (child.Contains(editor, x, y))
			{
				return true;
			}
		}

		return false;
	}

	public override bool HitTest(Evaluator2 editor, Rectangle2 clipArea)
	{
		foreach (IClipRegion child in this.GetChildSet().GetValues())
		{
			if (child.Contains(editor, clipArea))
			{
				return true;
			}
		}

		return false;
	}

	public static void Rebuild(Evaluator2 editor, int invalidBeginChild)
	{
		// Uses the alias list's current count as the valid end, so only aliases appended during
		// this walk can be disabled at the end.
		RebuildRange(editor, false, invalidBeginChild, editor.GetResources().Count);
	}

	/// <summary>
	/// When isAliased is true, expression entries are only resolved: nothing is collected, no alias
	/// is removed and none is disabled.
	/// </summary>
	protected static void RebuildRange(Evaluator2 editor, bool isAliased, int invalidBeginChild, int validEndChild)
	{
		List<SessionBase> childContexts = editor.GetSourceBlocks();
		ParallelKeyValueList<ElementBinding, ProcessingState> childAliases = editor.GetResources();

		int count = childContexts.Count;
		for (int i = invalidBeginChild; i < count; ++i)
		{
			ExpressionWrapper? childEntry;
			if ((childEntry = childContexts[i] as ExpressionWrapper) != null)
			{
				DiffSet.TargetedNode? child = ScriptDocument.ResolveValue(editor, childEntry);
				if (!isAliased && child != null)
				{
					CollectTargets(childEntry.Atom, childAliases);
				}
			}
			else if (!isAliased)
			{
				ChainedScope? childReference;
				if ((childReference = childContexts[i] as ChainedScope) != null)
				{
					// The search starts at validEndChild, so only aliases appended during this
					// walk can be removed; entries below the valid end are kept.
					int childReferenceIndex = childAliases.IndexOfKey(childReference.Binding, validEndChild);
					if (childReferenceIndex >= validEndChild)
					{
						childAliases.RemoveAt(childReferenceIndex);
					}
				}
			}
		}

		if (isAliased)
		{
			return;
		}
		else
		{
			// The count is read again because CollectTargets appends entries and RemoveAt removes
			// them. For example, with validEndChild 3, three appended and one removed, indices 3
			// and 4 are disabled.
			int n = childAliases.Count;
			for (int i = validEndChild; i < n; ++i)
			{
				childAliases.KeyRef(i).Disable(editor);
			}
		}
	}

	/// <summary>
	/// Checks the runtime type in the order BaseOperand, ChainedEntry, AtomBase, and the first
	/// match returns. Only a BaseOperand or a chain head passes its own Format; every other target
	/// gets ProcessingState.CreateEmpty(). A painter that is not a TargetedNode adds nothing.
	/// </summary>
	protected static void CollectTargets(IClipRegion model, ParallelKeyValueList<ElementBinding, ProcessingState> aliases)
	{
		BaseOperand? modelInGroup = model as BaseOperand;
		if (modelInGroup != null)
		{
			DiffSet.TargetedNode? modelReferringTarget = modelInGroup._painter as DiffSet.TargetedNode;
			if (modelReferringTarget != null)
			{
				aliases.Append(modelReferringTarget.GetNode(), modelInGroup.Format);
			}

			return;
		}

		DiffSet.ChainedEntry? modelChain = model as DiffSet.ChainedEntry;
		if (modelChain != null)
		{
			if (modelChain.Head != null)
			{
				DiffSet.TargetedNode? headTarget = modelChain.Head._painter as DiffSet.TargetedNode;
				if (headTarget != null)
				{
					aliases.Append(headTarget.GetNode(), modelChain.Head.Format);
				}
			}

			// Entries in the tail of the chain always get an empty state; only the head carries
			// its Format.
			List<CloneableEntry> rest = modelChain.Rest;
			int restCount = rest.Count;
			for (int i = 0; i < restCount; i++)
			{
				DiffSet.TargetedNode? restTarget = rest[i]._painter as DiffSet.TargetedNode;
				if (restTarget != null)
				{
					aliases.Append(restTarget.GetNode(), ProcessingState.CreateEmpty());
				}
			}

			return;
		}

		AtomBase? modelSizable = model as AtomBase;
		if (modelSizable != null)
		{
			DiffSet.TargetedNode? modelReferringTarget = modelSizable._painter as DiffSet.TargetedNode;
			if (modelReferringTarget != null)
			{
				aliases.Append(modelReferringTarget.GetNode(), ProcessingState.CreateEmpty());
			}
		}
	}
}
