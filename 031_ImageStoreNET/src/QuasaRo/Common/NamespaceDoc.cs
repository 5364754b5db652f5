namespace QuasaRo.Common
{
    /// <summary>
    /// Shared QuasaRo helpers (the plug-in names the namespace, uses none of them).
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
