// Restored for the build: ActionResolver's pass reads its decoder context's two callbacks as Callback and
// RenderOptions. Callback is handed where the native document takes its dispatch callback (NativeHandle5
// GetInteger/GetString/ReadFromData, ObjectCollection.GetCrossReference), the place where the other parts hand
// Context.graphicsState (Catalog.ReadString, the soup lookup in Resolve), the context's one DispatchCallback;
// RenderOptions is handed to CreateRenderer(ResolverBase.AtomResolveDelegate), the context's one AtomResolveDelegate
// (colorState, built from the owner's ResolveFinal).
partial class ActionResolver
{
	partial struct DecoderContext
	{
		public NativeCallDispatcher.DispatchCallback Callback => graphicsState;

		public ResolverBase.AtomResolveDelegate RenderOptions => colorState;
	}
}
