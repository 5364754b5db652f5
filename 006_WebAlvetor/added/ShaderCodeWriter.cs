internal abstract partial class ShaderCodeWriter
{
    public abstract void AppendDeclarations(System.Text.StringBuilder builder, in Indenter indenter);
    public abstract void AppendFragmentSource(System.Text.StringBuilder builder, in Indenter indenter);
}
