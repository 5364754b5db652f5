internal abstract partial class ShaderCodeWriter
{
    public abstract void AppendDeclarations(System.Text.StringBuilder builder, in Indenter indenter);
    public abstract void __n86b856af0fedd97d827a37d7(System.Text.StringBuilder builder, in Indenter indenter);
}
