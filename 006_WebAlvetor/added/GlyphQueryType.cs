internal enum GlyphQueryType
{

}
