namespace ImageStoreNET.Classes.Login
{
    /// <summary>
    /// Sign-in helpers of the image store (the plug-in names the namespace, uses none of them).
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
