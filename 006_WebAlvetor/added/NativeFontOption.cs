internal enum NativeFontOption
{

}
