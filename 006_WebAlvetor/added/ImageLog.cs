internal sealed partial class ImageLog
{
    public System.Guid Identifier = System.Guid.NewGuid();
    public System.DateTime CreatedAt = System.DateTime.Now;
    public int Revision = 1;

    public System.Guid Id { get { return Identifier; } }

    public int Sequence { get { return Revision; } set { Revision = value; } }
}
