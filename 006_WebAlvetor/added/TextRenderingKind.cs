internal enum TextRenderingKind
{

}
