/*
 * Builds a form element on a document whose qkx() part receives a RectangleElement made from the
 * bounds, a RangeCheckElement, a one-value double array and the prefix; the key-and-resolver
 * constructor passes straight to the base.
 */
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

	internal sealed class ShadedLayerElement : FormElementBase {
		#region construction 
		public ShadedLayerElement(Document3 document, Rectangle2 bounds, string prefix) : base(document) {
			qkx().spw(new RectangleElement(AtomList.jxz(bounds), this));
			qkx().vfw(new RangeCheckElement(this));
			qkx().vfv().adcp(new double[] {0.752930});
			qkx().vfv().SetPrefix(prefix);  
		}		
		internal ShadedLayerElement(ElementContextKey key, AtomResolver2 resolver) : base(key, resolver) {}
		#endregion construction
	}
