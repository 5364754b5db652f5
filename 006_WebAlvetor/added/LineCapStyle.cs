internal enum LineCapStyle
{

}
