partial class ActionResolver
{
	partial struct DecoderContext
	{
		public NativeCallDispatcher.DispatchCallback Callback => graphicsState;

		public ResolverBase.AtomResolveDelegate RenderOptions => colorState;
	}
}
