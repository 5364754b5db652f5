internal enum Justification
{

}
