internal enum FontWritingMode
{

}
