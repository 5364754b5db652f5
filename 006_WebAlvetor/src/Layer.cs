/*
 * Abstract container node holding child ElementNode2 objects in contained. Its bounds are the
 * union of its visible children's bounds. Its pending state is a LayerOptions whose parms array
 * holds one child state per position in contained, filled on the first advance and handed back to
 * the children by SetPending.
 */
using System.Collections.Generic;

abstract partial class Layer : ElementNode2
{
    public Layer( ElementNode2 baseContent, LayerOptions parameters ) : base( baseContent, parameters )
    {
    }

	public Layer( XmlSceneLoader documentBase, LayerOptions parameters ) : base( documentBase, parameters )
	{
	}

    /// <summary>
    /// Null and hidden children are skipped; when nothing is included the result is null rather
    /// than an empty rectangle.
    /// </summary>
    public override XRect2 GetResources()
    {
        BoundsTracker all = new BoundsTracker();
        for (int i = 0; i < contained.Count; i++)
        {
            ElementNode2 content = contained[i];
            if (content != null && content.IsVisible()) {
				XRect2 rect = content.GetResources();
				all.IncludeBox(rect);
			}
        }
        if (!all.IsEmpty())
            return all.GetBounds();
        return null;
    }

    public sealed class LayerOptions : ElementNode2.PendingState
    {
        /// <summary>
        /// Entry i belongs to contained[i]; null until the first OnAdvance run with copyConvert.
        /// </summary>
        public ElementNode2.PendingState[] parms;

        public override ElementNode2.PendingState CreateEmpty()
        {
            return new Layer.LayerOptions();
        }
    }

    protected override void OnAdvance( SessionState builder, ElementNode2.PendingState parameters )
    {
		OnAdvance( builder, parameters, true );
    }
	
	/// <summary>
	/// parameters must be a LayerOptions or the cast throws. Only the first advance records child
	/// states; later ones still advance each child but drop the returned states, so parms keeps the
	/// first snapshot.
	/// </summary>
	protected void OnAdvance( SessionState builder, ElementNode2.PendingState parameters, bool copyConvert )
	{
		base.OnAdvance( builder, parameters );
		if (copyConvert) {
            Layer.LayerOptions local = (Layer.LayerOptions)parameters;
			if (local.parms == null) {
				local.parms = new ElementNode2.PendingState[contained.Count];
				for (int i = 0; i < contained.Count; i++) {
					local.parms[i] = contained[i].AdvanceState( builder.GetContext() );
				}
				return;
			} else {
				for (int i = 0; i < contained.Count; i++) {
					contained[i].AdvanceState( builder.GetContext() );
				}
			}
		}
	}

    public override void SetPending( ElementNode2.PendingState parameters )
    {
        SetPending( parameters, true );
    }

    protected void SetPending( ElementNode2.PendingState parameters, bool copyConvert )
    {
        // The same-object check stops a state already in place from being applied again to this
        // node and its children.
        if (parameters == Pending)
            return;
        base.SetPending( parameters );
        if (copyConvert) {
            Layer.LayerOptions local = (Layer.LayerOptions)parameters;
            if (local.parms != null) {
                // Children beyond the end of parms, such as ones added after it was filled, keep
                // their own state.
                for (int i = 0; i < contained.Count; i++) {
                    if (i < local.parms.Length)
					    contained[i].SetPending( local.parms[i] );
                }
            }
        }
    }
	
	/// <summary>
	/// List order defines the index pairing with LayerOptions.parms.
	/// </summary>
	protected List<ElementNode2> contained = new List<ElementNode2>();

}
