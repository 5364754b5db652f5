// Restored for the build: the renderer defaults' key comparers, set by the RendererDefaults constructor
// (TypeKey/SlotKey/MethodKey/MemberKey.CreateComparer()) and handed to the emit context's caches and to ResolutionScope's
// adapter cache (SortedDictionary<AssemblyEmitContext.MemberKey, ProviderAdapter>); declared nowhere.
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
