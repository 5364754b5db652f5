internal abstract partial class Expression2
{
    internal partial class ScriptObject
    {
        [System.Flags]
        internal enum PropertyFlags
        {
            None = 0,
            ReadOnlyFlag = 1 << 0,
            ReadOnly = ReadOnlyFlag,
            DontEnum = 1 << 1,
            DontDelete = 1 << 2,
            Permanent = DontDelete,
            Locked = ReadOnlyFlag | DontDelete,
            Method = 1 << 3,
            Accessor = 1 << 4,
        }
    }
}
