internal enum SmoothingKind2
{

}
