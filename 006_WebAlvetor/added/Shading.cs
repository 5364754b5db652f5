internal partial class Shading
{
}
