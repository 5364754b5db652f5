using System;
[global::System.AttributeUsage(global::System.AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
[global::aje]
internal sealed class ModuleMarkerAttribute : global::System.Attribute
{
    public readonly int Version;
    public ModuleMarkerAttribute(int version)
    {
        Version = version;
    }
}
