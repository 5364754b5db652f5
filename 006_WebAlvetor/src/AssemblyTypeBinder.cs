/// <summary>
/// Writes types with no assembly name and resolves them only against this assembly.
/// </summary>
internal sealed class AssemblyTypeBinder : System.Runtime.Serialization.SerializationBinder
{
    private readonly System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
    public AssemblyTypeBinder()
    {
    }
    public override void BindToName(System.Type serializedType, out string assemblyName, out string typeName)
    {
        assemblyName = string.Empty;
        typeName = serializedType.FullName;
    }
    public override System.Type BindToType(string assemblyName, string typeName)
    {
        // Names that do not match a type in this assembly come back as null from Assembly.GetType.
        return assembly.GetType(typeName);
    }
}
