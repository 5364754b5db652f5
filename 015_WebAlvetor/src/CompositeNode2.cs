/*
 * Element that owns a list of child elements and an optional attribute map, and tracks progress in
 * a CompositeState whose childStates array holds one cursor per child. ReadAttributes fills the
 * map and the children. Each advance registers the map, advances the base and every child, then
 * resets the context. SetTarget replays the stored child cursors onto the children, and Apply
 * writes nothing.
 */
using System.Collections.Generic;

    ///<summary>
    /// Private
    ///</summary>
    //======================================================================================
    internal sealed class CompositeNode2 : ElementBase2 {
        //----------------------------------------------------------------------------------
        private XmlAttributeMap attributeMap;
        private List<ElementBase2> children = new List<ElementBase2>();
        
        public CompositeNode2(ElementBase2 a) : base(a, new CompositeState())
        {
            ReadAttributes();
            acsd = false;
        }
        
        public override void ReadAttributes() {
            // The jvv call on waj() here is paired with jvx at the end, and the children are read
            // by wal in between.
            attributeMap = acrw.waj().jvv(acrv);
            base.ReadAttributes();
            acrw.wal(StringTable.adwg(1990303161), this, children);
            acrw.waj().jvx();
        }
        
        protected override void __n1748bf201d0502ae761add1d (
            ParseContext2    a,
            ElementBase2.Cursor b
        ) {
            if (attributeMap != null)
            {
                // Register and the Reset below share the same null check, so a node without a map
                // never resets the context.
                a.Register(attributeMap);
            }
            base.__n1748bf201d0502ae761add1d(a, b);
            CompositeState    e = (CompositeState)b;
            // Only the first advance stores the children's cursors. Later advances still advance
            // every child but drop the returned cursors, so childStates keeps the first ones.
            if (e.childStates == null) {
                e.childStates = new Cursor[children.Count];
                for (int g = 0; g < children.Count; g++) {
                    e.childStates[g] = children[g].Advance(a.GetStore());
                }
            } else {
                for (int i = 0; i < children.Count; i++) {
                    children[i].Advance(a.GetStore());
                }
            }
            if (attributeMap != null)
            {
                a.Reset();
            }
        }
        
        public override void SetTarget(Cursor a) {
            // Returning early when a is already acsh avoids pushing the same cursors down to the
            // children again.
            if (a == acsh) {
                return;
            }
            base.SetTarget(a);
            CompositeState    b = (CompositeState)a;
            if (b.childStates != null) {
                for (int e = 0; e < children.Count; e++) {
                    // If the children outnumber the stored cursors, the extra children keep their
                    // current target.
                    if (e < b.childStates.Length) {
                        children[e].SetTarget(b.childStates[e]);
                    }
                }
            }
        }
        
        public sealed override void Apply (
            ContentStreamWriter    a,
            PageState    b,
            DrawArgs     e
        ) {
        }
        ///<summary>
        /// Private
        ///</summary>
        public sealed class CompositeState : ElementBase2.Cursor {
            //--
            public Cursor[] childStates;
            //--
            public override Cursor __ne206b58d82add01ce440cdd3() {
                // Returns a new state with childStates null, so its first advance builds the child
                // cursors afresh.
                return new CompositeNode2.CompositeState();
            }
        }
    }
    //======================================================================================
