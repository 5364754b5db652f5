/*
 * A layer that writes only the first of its children whose attributes all match. Each
 * comma-separated id entry must be in SupportedFormats, each title entry must be in
 * SupportedExtensions, and the alt text must list the current culture's two-letter language code.
 * Load, OnAdvance and Write each bracket their work with scopeReader. Load pushes it onto the load
 * context and pops it after the children are read. OnAdvance applies it to the session state and
 * then resets it. Write pushes it onto the ScopeStack and pops it at the end.
 */
using System;
using System.Threading;

internal sealed class ExtendedPage : Layer
{
	private static readonly string[] SupportedFormats = new string[19]
	{
		ManifestStrings.ResolveString(-42218170),
		ManifestStrings.ResolveString(-42218104),
		ManifestStrings.ResolveString(-42217995),
		ManifestStrings.ResolveString(-42221003),
		ManifestStrings.ResolveString(-42220943),
		ManifestStrings.ResolveString(-42220919),
		ManifestStrings.ResolveString(-42220834),
		ManifestStrings.ResolveString(-42220794),
		ManifestStrings.ResolveString(-42220722),
		ManifestStrings.ResolveString(-42220623),
		ManifestStrings.ResolveString(-42220554),
		ManifestStrings.ResolveString(-42221515),
		ManifestStrings.ResolveString(-42221495),
		ManifestStrings.ResolveString(-42221388),
		ManifestStrings.ResolveString(-42221327),
		ManifestStrings.ResolveString(-42221258),
		ManifestStrings.ResolveString(-42221221),
		ManifestStrings.ResolveString(-42221182),
		ManifestStrings.ResolveString(-42221107)
	};

	private static readonly string[] SupportedExtensions = new string[0];

	private AttributeReader2 scopeReader;

	public ExtendedPage(ElementNode2 node)
		: base(node, new Layer.LayerOptions())
	{
		Load();
	}

	public sealed override void Load()
	{
		// The scope is read before base.Load so that the base data and the children both load
		// inside it; the PopScope at the end must stay paired with this call.
		scopeReader = Context.GetLoadContext().ReadScope(Reader);
		base.Load();
		Context.ReadChildren(ManifestStrings.ResolveString(-42220019), this, Children);
		Context.GetLoadContext().PopScope();
	}

	protected sealed override void OnAdvance(SessionState state, ElementNode2.PendingState pending)
	{
		if (scopeReader != null)
		{
			state.Apply(scopeReader);
		}
		OnAdvance(state, pending, false);
		if (scopeReader != null)
		{
			// Reset undoes the Apply above, so the scope's settings do not outlast this layer's
			// advance.
			state.Reset();
		}
	}

	public sealed override void SetPending(ElementNode2.PendingState pending)
	{
		SetPending(pending, false);
	}

	/// <summary>
	/// A missing attribute passes, and a present one must pass its check, so a child with no id,
	/// title or alt text always qualifies. For example, an id of "x,y" passes only if both "x" and
	/// "y" are in SupportedFormats.
	/// </summary>
	private bool IsRenderable(ElementNode2 node)
	{
		if (node.GetId() != null)
		{
			string[] array = node.GetId().Split(',');
			for (int i = 0; i < array.Length; i++)
			{
				if (Array.IndexOf(SupportedFormats, array[i]) == -1)
				{
					return false;
				}
			}
		}
		if (node.GetTitle() != null)
		{
			string[] array2 = node.GetTitle().Split(',');
			for (int j = 0; j < array2.Length && array2.Length != 0; j++)
			{
				if (Array.IndexOf(SupportedExtensions, array2[j]) == -1)
				{
					return false;
				}
			}
		}
		if (node.GetAltText() != null)
		{
			string[] array3 = node.GetAltText().Split(',');
			bool flag = false;
			string twoLetterISOLanguageName = Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName;
			for (int k = 0; k < array3.Length; k++)
			{
				if (Array.IndexOf(array3, twoLetterISOLanguageName) >= 0)
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				return false;
			}
		}
		return true;
	}

	public sealed override void Write(ContentWriter writer, ContextHolder context, ScopeStack scopes)
	{
		if (scopes != null && scopeReader != null)
		{
			scopes.PushScope(scopeReader);
		}
		// Pending state is captured only when scopes is given, and it is restored through
		// SetPending after the child is written.
		ElementNode2.PendingState pending = ((scopes != null) ? AdvanceState(scopes) : null);
		writer.Concatenate();
		if (LocalTransform != null)
		{
			writer.AppendMatrix(LocalTransform);
		}
		for (int i = 0; i < Children.Count; i++)
		{
			ElementNode2 child = Children[i];
			if (IsRenderable(child))
			{
				child.Write(writer, context, scopes);
				// Only the first qualifying child is written; later children are skipped even if
				// they also match.
				break;
			}
		}
		writer.ResetMatrix();
		if (pending != null)
		{
			SetPending(pending);
		}
		if (scopes != null && scopeReader != null)
		{
			scopes.PopScope();
		}
	}
}
