// Restored for the build: missing from every copy; its members follow from the callers. Every subclass
// overrides the abstract members below (the second under the name two of them keep; each subclass has one of
// that signature besides AppendDeclarations).
internal abstract partial class ShaderCodeWriter
{
    public abstract void AppendDeclarations(System.Text.StringBuilder builder, in Indenter indenter);
    public abstract void __n86b856af0fedd97d827a37d7(System.Text.StringBuilder builder, in Indenter indenter);
}
