internal enum PageBreakMode
{

}
