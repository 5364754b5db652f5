/*
 * Extends DoubleArrayElement2 with a length, two double sequences and an optional limit.
 * GetPropertyType types all four keys as ElementFlags.d after the base class, and WriteTo visits
 * them in that order, bracketing each sequence loop with an algk call on the matching
 * AtomicArrayElement<double> field. GetLimit and SetLimit store the limit through alhf and alhg
 * under the same key the writer uses.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

	internal sealed partial class NumericArrayElement : DoubleArrayElement2 {		
		#region data	
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> FirstValues2;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> SecondValues2;
		#endregion
		
		#region types
		#endregion
				
		#region construction
		/// <summary>
		/// Unlike GroupElement3's parameterless constructor, this one makes no algc call, so the
		/// InitMode.p path of the source constructor leaves that state untouched.
		/// </summary>
		public NumericArrayElement() { }
		public NumericArrayElement(Atom atom, ParseContext context) : this() { if (!CanAdopt(atom, context)) throw new ArgumentException(StringTable.adwg(1990498551)); }
		public NumericArrayElement(ParseContext context) : this() { if (!__nd9102399f31803ef01d79549(context)) throw new ArgumentException(StringTable.adwg(1990500139)); }
		public NumericArrayElement(Element source, InitMode mode = InitMode.p) : this() { if (mode == InitMode.m) algc(true); if (mode == InitMode.n) algc(false); __ne206b58d82add01ce440cdd3(source.algm()); }

		#endregion

    #region xmlreader
    internal override void CollectPropertyNames(List<string> names) { 
			base.CollectPropertyNames(names);
			names.AddRange(new string[] {StringTable.adwg(1990483611), StringTable.adwg(1990503333)});
		}
    public override ElementFlags GetPropertyType(string name) {
			ElementFlags flags = base.GetPropertyType(name);
			if (flags != 0) return flags;
			if (name == StringTable.adwg(1990483611)) flags = ElementFlags.d;
			else if (name == StringTable.adwg(1990503307)) flags = ElementFlags.d;
      else if (name == StringTable.adwg(1990503324)) flags = ElementFlags.d; 
      else if (name == StringTable.adwg(1990503333)) flags = ElementFlags.d;
			return flags;
		}		
    #endregion 
    
	  #region xmlwriter
    #pragma warning disable CS0219
    public override void WriteTo(ElementWriter writer) {		
      try {
        if (!writer.__n44b977c5a62e178b77d1971d(this)) return;
        base.WriteTo(writer);
        algk(writer);


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990483611));		
        int firstIndex, secondIndex;
        int? length = GetLength();
        if (length == null) writer.__n939bf9a9f8b22deef6899a7c();
        // There are three cases: null calls __n939bf9a9f8b22deef6899a7c, a length of 2 makes no
        // call, and any other value, say 5, is passed on as the text "5".
        if (length != null && length != 2) writer.__nb37deacc37298ade0c624e89(length.ToString());


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990503307));		
        IList<double> firstValues = tlz();
        if (firstValues != null) {          
          int firstCount = firstValues.Count;
          try {
            // Each value is read by index while FirstValues2.algk holds algj(). The finally resets
            // it to null even when an index read throws, and the second sequence repeats the
            // pattern.
            this.FirstValues2.algk(algj());
            for (firstIndex = 0; firstIndex < firstCount; firstIndex++) {
              double firstValue = firstValues[firstIndex]; 
            }
          } finally {this.FirstValues2.algk(null); }
         }


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990503324));		
        IList<double> secondValues = tmb();
        if (secondValues != null) {          
          int secondCount = secondValues.Count;
          try {
            this.SecondValues2.algk(algj());
            for (secondIndex = 0; secondIndex < secondCount; secondIndex++) {
              double secondValue = secondValues[secondIndex]; 
            }
          } finally {this.SecondValues2.algk(null); }
         }


		    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990503333));		
        double? limit = GetLimit();
        // A null limit calls __n939bf9a9f8b22deef6899a7c, the same call used for a null length
        // above.
        if (limit == null) writer.__n939bf9a9f8b22deef6899a7c();
        return;        
      } catch (Exception e) {
        // Exceptions go to the writer with this element and are swallowed. The finally then resets
        // algk and calls __nc727bfa483894b81e42e2a03.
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
    public double? GetLimit() { return alhf(StringTable.adwg(1990503333)); }		
		public void SetLimit(double? value) { alhg(StringTable.adwg(1990503333), value);}
    #endregion 

    #region methods  
    public override void ClearReferences() {
		  base.ClearReferences();
      // Only the two sequence fields declared in this class are nulled, after the base has run its
      // own clearing.
      FirstValues2 = null;
      SecondValues2 = null;
    }    
		#endregion    
  }
