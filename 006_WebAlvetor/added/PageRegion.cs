// The digit substitution RenderState keeps beside its language.
internal enum PageRegion
{
}
