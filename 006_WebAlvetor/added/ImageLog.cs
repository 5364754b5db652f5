// Restored for the build: the image's log session, missing from every copy; it is ImageGlue8's SessionInfo
// (a fresh identifier, creation time, revision from 1), reachable under both sets of names the callers use.
internal sealed partial class ImageLog
{
    public System.Guid Identifier = System.Guid.NewGuid();
    public System.DateTime CreatedAt = System.DateTime.Now;
    public int Revision = 1;

    public System.Guid Id { get { return Identifier; } }

    public int Sequence { get { return Revision; } set { Revision = value; } }
}
