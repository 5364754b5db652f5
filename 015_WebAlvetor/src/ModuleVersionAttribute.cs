/*
 * Attribute placed at most once on a module, carrying a single integer Version.
 */
using System;

[AttributeUsage(AttributeTargets.Module, AllowMultiple=false, Inherited=false)]
[Tag]
internal sealed class ModuleVersionAttribute:Attribute {
	
	public readonly int Version;

	public ModuleVersionAttribute(int val) {
		Version = val;
	}
}
