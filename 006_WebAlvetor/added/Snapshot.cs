internal partial class Snapshot
{
}
