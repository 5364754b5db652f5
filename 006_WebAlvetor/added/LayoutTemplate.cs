internal partial class LayoutTemplate
{
}
