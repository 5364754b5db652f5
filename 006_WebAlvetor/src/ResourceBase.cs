/// <summary>
/// Has no members. It only serves as a common base type.
/// </summary>
internal abstract partial class ResourceBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    protected ResourceBase()
    {
    }
}
