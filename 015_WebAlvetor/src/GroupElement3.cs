/*
 * Models a group node that is valid only where algo() yields an AtomDictionary and that refers to
 * an owner of its own type, child elements, start and end PageElements, a label and
 * ContentElement7 items, alongside a name kept under a string key. GetPropertyType types each key
 * after the base class has had its say. WriteTo emits every key in a fixed order and recurses into
 * each non-null reference, so an owner chain is written depth-first.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

	internal sealed partial class GroupElement3 : Element {		
		#region data		
		
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected GroupElement3 Owner;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> Children;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected PageElement Start;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected PageElement End;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element Label;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<ContentElement7> Items;
		#endregion
		
		#region types
    private static class ChildDescriptors {
      public static Element.ElementDefault ChildDescriptor;
      public static Element.ElementDefault ItemDescriptor;
    }
		#endregion
				
		#region construction
		public GroupElement3() { algc(true); }
		public GroupElement3(Atom atom, ParseContext context) : this() { if (!IsValidFor(atom, context)) throw new ArgumentException(StringTable.adwg(1990498551)); }
		public GroupElement3(ParseContext context) : this() { if (!__nd9102399f31803ef01d79549(context)) throw new ArgumentException(StringTable.adwg(1990500139)); }
		/// <summary>
		/// this() has already called algc(true). InitMode.m repeats it, InitMode.n overrides it
		/// with algc(false), and the default InitMode.p keeps it; only after that is the source's
		/// algm() result applied.
		/// </summary>
		public GroupElement3(Element source, InitMode mode = InitMode.p) : this() { if (mode == InitMode.m) algc(true); if (mode == InitMode.n) algc(false); __ne206b58d82add01ce440cdd3(source.algm()); }
		#endregion

    #region validation
		public override bool IsValidFor(Atom atom, ParseContext context) {
			// The && short-circuits, so algo() is checked only once the base accepts the atom, and
			// anything other than an AtomDictionary fails.
			return base.IsValidFor(atom, context) && algo() is AtomDictionary;
		}			
		#endregion    
    
    #region xmlreader
    internal override void CollectPropertyNames(List<string> names) { 
			base.CollectPropertyNames(names);
			names.AddRange(new string[] {StringTable.adwg(1990485719), StringTable.adwg(1990485732), StringTable.adwg(1990485737), StringTable.adwg(1990506895)});
		}
    public override ElementFlags GetPropertyType(string name) {
			ElementFlags flags = base.GetPropertyType(name);
			// A nonzero base result wins, so a key the base already knows cannot be retyped here;
			// a name that matches no branch returns 0.
			if (flags != 0) return flags;
			if (name == StringTable.adwg(1990524616)) flags = ElementFlags.e;
			else if (name == StringTable.adwg(1990485719)) flags = ElementFlags.e;
			else if (name == StringTable.adwg(1990485732)) flags = ElementFlags.e; 
			else if (name == StringTable.adwg(1990485737)) flags = ElementFlags.e;
			else if (name == StringTable.adwg(1990506895)) flags = ElementFlags.e;
			else if (name == StringTable.adwg(1990485757)) flags = ElementFlags.e;
			else if (name == StringTable.adwg(1990499703)) flags = ElementFlags.e;
			return flags;
		}		
    #endregion 
    
	  #region xmlwriter
    #pragma warning disable CS0219
    public override void WriteTo(ElementWriter writer) {		
      try {
        // When this returns false nothing is written, but the finally below still runs algk(null)
        // and __nc727bfa483894b81e42e2a03(this), as it does on every exit path.
        if (!writer.__n44b977c5a62e178b77d1971d(this)) return;
        base.WriteTo(writer);
        algk(writer);


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));		
        string name = GetName();
        // A null name makes no call at all, unlike a null owner below. A name equal to the
        // StringTable.adwg(1990485255) string is skipped too, and any other value goes to
        // __nb37deacc37298ade0c624e89.
        if (name != StringTable.adwg(1990485255) && name != null) writer.__nb37deacc37298ade0c624e89(name);
 				

		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990485719));
        GroupElement3 owner = tkb();
        if (owner == null) writer.__n939bf9a9f8b22deef6899a7c();              
        if (owner != null) {
          // When the owner's algn() is null and algj() is set, __ne3881a5bc3975940b2d1c5f9 runs on
          // algj() first. Start and end get the same guard; the label does not.
          if (owner.algn()  == null && algj() != null) algj().__ne3881a5bc3975940b2d1c5f9();
          owner.WriteTo(writer);
        }


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990485732));
        ArrayElement<Element> children = tkd();
        if (children != null) {          
          // The count is read once and null entries are skipped. The finally resets Children.algk
          // to null even when a child's WriteTo throws, and the items loop below follows the same
          // pattern.
          int childCount = children.Count;
          try {
            this.Children.algk(algj());
            for (int childIndex = 0; childIndex < childCount; childIndex++) {
              Element child = children[childIndex];
              if (child != null) child.WriteTo(writer);      
            }
          } finally {this.Children.algk(null); }
         }


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990485737));
        PageElement start = tkf();
        if (start != null) {
          if (start.algn()  == null && algj() != null) algj().__ne3881a5bc3975940b2d1c5f9();
          start.WriteTo(writer);
         }


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990506895));
        PageElement end = tkh();
        if (end != null) {
          if (end.algn()  == null && algj() != null) algj().__ne3881a5bc3975940b2d1c5f9();
          end.WriteTo(writer);
         }


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990485757));
        Element label = tkj();
        if (label != null) label.WriteTo(writer);       


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499703));
        ArrayElement<ContentElement7> items = tkl();
        if (items != null) {          
          int itemCount = items.Count;
          try {
            this.Items.algk(algj());
            for (int itemIndex = 0; itemIndex < itemCount; itemIndex++) {
              ContentElement7 item = items[itemIndex];
              if (item != null) item.WriteTo(writer);      
            }
          } finally {this.Items.algk(null); }
         }
        return;        
      } catch (Exception e) {
        // Exceptions are handed to the writer along with this element and are not rethrown, so the
        // keys after the failing one are not written.
        writer.__n5af374e949600c2c55db5594(this, e);
        return;
      } finally {
        algk(null); 
        writer.__nc727bfa483894b81e42e2a03(this); 
      }
    }
	  #pragma warning restore CS0219    
    #endregion


    #region clonereader
    #endregion

      
    #region properties	
    /// <summary>
    /// This key matches the one used by WriteTo and GetPropertyType, so renaming it means changing
    /// it in all three places.
    /// </summary>
    public string GetName() { return (string)alhb(StringTable.adwg(1990524616)); }		
		public void SetName(string value) { alhc(StringTable.adwg(1990524616), value);}
    #endregion 

    #region methods 
    public override void ClearReferences() {
		  base.ClearReferences();
		  Owner = null;
		  Children = null;
		  Start = null;
		  End = null;
		  Label = null;
		  Items = null;
    }    
		#endregion    
  }
