internal enum SmoothingKind
{

}
