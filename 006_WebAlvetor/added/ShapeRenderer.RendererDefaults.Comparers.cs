using System.Collections.Generic;

partial class ShapeRenderer
{
	partial class RendererDefaults
	{
		public IComparer<AssemblyEmitContext.TypeKey> TypeComparer;
		public IComparer<AssemblyEmitContext.SlotKey> SlotComparer;
		public IComparer<AssemblyEmitContext.MethodKey> MethodComparer;
		public IComparer<AssemblyEmitContext.MemberKey> MemberComparer;
	}
}
