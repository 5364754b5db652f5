internal enum Quadding
{

}
