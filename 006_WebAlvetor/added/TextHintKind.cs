internal enum TextHintKind
{

}
