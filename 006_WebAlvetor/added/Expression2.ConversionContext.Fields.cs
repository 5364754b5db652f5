// Restored for the build: two members of the global object the code reads. `viewportNode`: the constructor stores the
// ViewportNode it registers as a global (`this.viewportNode = new ViewportNode(this, document)`); the field is
// declared nowhere. `referenceFunction`: every host object is built on a prototype of the context and the function
// the context constructs on that same prototype (ObjectWrapper: referenceOps + absFunction = ParserFunction on
// referenceOps; RectValue: errorOps + sumIfFunction = RectangleConstructor on errorOps, and so for all 26);
// ReferenceValue is built on dateOps, whose function is objectConstructor (ObjectConstructor on dateOps).
internal abstract partial class Expression2
{
	internal sealed partial class ConversionContext
	{
		public readonly Expression2.ViewportNode viewportNode;

		public Expression2.FunctionObject referenceFunction => objectConstructor;
	}
}
