internal partial class Descriptor
{
}
