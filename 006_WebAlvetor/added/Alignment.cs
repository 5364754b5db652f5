internal enum Alignment
{

}
