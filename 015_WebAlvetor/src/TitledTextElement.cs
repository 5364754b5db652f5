/*
 * Extends FontElement with a kind string, a ContentElement7 body, and title and text strings kept
 * under string keys. GetPropertyCode types the first three keys as ElementFlags.d and the text key
 * as ElementFlags.k, after the base class. Serialize visits the keys in that order once the base
 * has serialized, and Reset clears the body reference after the base reset.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

	internal sealed partial class TitledTextElement : FontElement {		
		#region data		
		
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ContentElement7 Body;
		#endregion
		
		#region types
    private static class DescriptorCache {
      public static Element.ElementDefault Descriptor;
    }
		#endregion
				
		#region construction
		public TitledTextElement() { algc(true); }
		public TitledTextElement(Atom atom, ParseContext context) : this() { if (!IsValidFor(atom, context)) throw new ArgumentException(StringTable.adwg(1990498551)); }
		public TitledTextElement(ParseContext context) : this() { if (!__nd9102399f31803ef01d79549(context)) throw new ArgumentException(StringTable.adwg(1990500139)); }
		/// <summary>
		/// this() already called algc(true). InitMode.m repeats it, InitMode.n switches it to
		/// algc(false) and InitMode.p keeps it; only then is the source's algm() result applied.
		/// </summary>
		public TitledTextElement(Element source, InitMode mode = InitMode.p) : this() { if (mode == InitMode.m) algc(true); if (mode == InitMode.n) algc(false); __ne206b58d82add01ce440cdd3(source.algm()); }
		#endregion

    #region xmlreader
    internal override void CollectPropertyNames(List<string> names) { 
			base.CollectPropertyNames(names);
			names.AddRange(new string[] {StringTable.adwg(1990499613), StringTable.adwg(1990480179)});
		}
    public override ElementFlags GetPropertyCode(string name) {
			ElementFlags flags = base.GetPropertyCode(name);
			if (flags != 0) return flags;
			if (name == StringTable.adwg(1990499613)) flags = ElementFlags.d;
      else if (name == StringTable.adwg(1990480179)) flags = ElementFlags.d;
      else if (name == StringTable.adwg(1990487697)) flags = ElementFlags.d; 
      else if (name == StringTable.adwg(1990496586)) flags = ElementFlags.k;
			return flags;
		}
		
    #endregion 
    
	  #region xmlwriter
    #pragma warning disable CS0219
    public override void Serialize(ElementWriter writer) {		
      try {
        // On false the finally still runs algk(null) and __nc727bfa483894b81e42e2a03(this), and
        // the same holds after a caught exception.
        if (!writer.__n44b977c5a62e178b77d1971d(this)) return;
        base.Serialize(writer);
        algk(writer);


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));		
        string kind = GetKind();
        if (kind == null) writer.__n939bf9a9f8b22deef6899a7c();
        // There are three cases: null calls __n939bf9a9f8b22deef6899a7c, a value equal to the
        // StringTable.adwg(1990483936) string makes no call, and any other kind is passed to
        // __nb37deacc37298ade0c624e89.
        if (kind != StringTable.adwg(1990483936) && kind != null) writer.__nb37deacc37298ade0c624e89(kind);
				

		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990480179));
        ContentElement7 body = tjo();
        if (body == null) writer.__n939bf9a9f8b22deef6899a7c();	
        if (body != null) body.WriteTo(writer);       


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487697));		
        GetTitle();
				
		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496586));		
        GetText();

        return;        
      } catch (Exception e) {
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
    /// The title uses the same key as Serialize and GetPropertyCode, so changing it in one place
    /// breaks the match with the other two.
    /// </summary>
    public string GetTitle() { return (string)alhb(StringTable.adwg(1990487697)); }		
		public void SetTitle(string value) { alhc(StringTable.adwg(1990487697), value);}
		
    #region inputwrapper   
    /// <summary>
    /// SpecialName marks this getter and the setter below as special-name members in metadata. Both
    /// share one key, which GetPropertyCode maps to ElementFlags.k rather than d.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]  
		public override string GetText() { return (string)alhb(StringTable.adwg(1990496586)); }		
		[System.Runtime.CompilerServices.SpecialName]  
		public override void __n048c5489ecde02f6902d19f0(string value) { alhc(StringTable.adwg(1990496586), value);}
		#endregion

    #endregion 

    #region methods
    /// <summary>
    /// This override clears only Body, after base.Reset() has run.
    /// </summary>
    public override void Reset() {
		  base.Reset();
      Body = null;
    }    
		#endregion    
  }
